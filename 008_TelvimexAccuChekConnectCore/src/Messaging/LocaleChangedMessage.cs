/*
 * A payload-free hub message with a fixed string sender; publishers pass no arguments.
 */
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Core.Messaging
{
    public class LocaleChangedMessage : TinyMessageBase
    {
        public LocaleChangedMessage()
            : base("unnecessary")
        {
        }
    }
}
