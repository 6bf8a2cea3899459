using Telvimex.AccuChekConnect.Core.DomainModel.Time;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Core.Messaging
{
    /// <summary>
    /// A network time was received: the GMT time and the phone's elapsed time when it arrived.
    /// </summary>
    public class NistTimeUpdatedMessage : TinyMessageBase
    {
        public NistTimeUpdatedMessage(object sender, GmtTimeReference nistTimeReference) : base(sender)
        {
            NistTimeReference = nistTimeReference;
        }

        public GmtTimeReference NistTimeReference { get; private set; }
    }
}
