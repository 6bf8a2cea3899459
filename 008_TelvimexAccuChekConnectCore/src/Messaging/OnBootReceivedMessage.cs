/*
 * A payload-free hub message with a fixed string sender; publishing it triggers OnBootMessageHub's
 * start-up steps.
 */
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Core.Messaging
{
    public class OnBootReceivedMessage : TinyMessageBase
    {
        public OnBootReceivedMessage()
            : base("unnecessary")
        {
        }
    }
}
