/*
 * A payload-free hub message that passes a new object as its sender, so publishers supply no
 * arguments.
 */
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Core.Messaging
{
    public class BolusAdviceHistoryResetMessage : TinyMessageBase
    {
        public BolusAdviceHistoryResetMessage()
            : base(new object())
        {
        }
    }
}
