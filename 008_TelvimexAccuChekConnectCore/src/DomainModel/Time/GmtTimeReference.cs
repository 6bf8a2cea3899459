namespace Telvimex.AccuChekConnect.Core.DomainModel.Time
{
    /// <summary>
    /// A GMT time in milliseconds since 1970 paired with the phone's elapsed time (the time
    /// reference, milliseconds since boot) at which it was taken. Either may be missing.
    /// </summary>
    public class GmtTimeReference
    {
        public GmtTimeReference(long? gmtTime, long? timeReference)
        {
            GmtTime = gmtTime;
            TimeReference = timeReference;
        }

        public long? GmtTime { get; private set; }

        public long? TimeReference { get; private set; }

        public override string ToString()
        {
            return "[GMT " + GmtTime + ", ET " + TimeReference + "]";
        }
    }
}
