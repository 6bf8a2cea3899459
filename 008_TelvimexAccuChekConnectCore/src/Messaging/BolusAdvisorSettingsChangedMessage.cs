/*
 * A payload-free hub message whose sender is a fixed string, so publishers supply no arguments.
 */
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Core.Messaging
{
    public class BolusAdvisorSettingsChangedMessage : TinyMessageBase
    {
        public BolusAdvisorSettingsChangedMessage()
            : base("unnecessary")
        {
        }
    }
}
