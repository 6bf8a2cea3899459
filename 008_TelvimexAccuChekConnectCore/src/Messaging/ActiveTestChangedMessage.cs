/*
 * A payload-free hub message; subscribers receive only the sender passed to the constructor.
 */
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Core.Messaging
{
    public class ActiveTestChangedMessage : TinyMessageBase
    {
        public ActiveTestChangedMessage(object sender) : base(sender)
        {
        }
    }
}
