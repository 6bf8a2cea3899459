/*
 * A payload-free hub message; its only data is the sender given by the publisher.
 */
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Core.Messaging
{
    public class BgUnitsUpdatedMessage : TinyMessageBase
    {
        public BgUnitsUpdatedMessage(object sender) : base(sender)
        {
        }
    }
}
