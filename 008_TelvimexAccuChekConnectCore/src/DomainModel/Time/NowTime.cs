namespace Telvimex.AccuChekConnect.Core.DomainModel.Time
{
    /// <summary>
    /// The time keeper's view of now: the GMT time from the trusted source carried forward to the
    /// current elapsed time, and how far the phone clock is off from it (PhoneDelta, milliseconds).
    /// Not valid while there is no trusted source yet.
    /// </summary>
    public class NowTime : GmtTimeReference
    {
        public NowTime(bool isValidTimeSource, long gmtTime, long timeReference, long phoneDelta)
            : base(gmtTime, timeReference)
        {
            IsValidTimeSource = isValidTimeSource;
            PhoneDelta = phoneDelta;
        }

        public bool IsValidTimeSource { get; private set; }

        public long PhoneDelta { get; private set; }

        /// <summary>
        /// Now, in milliseconds since 1970 (GMT).
        /// </summary>
        public long Now
        {
            get { return GmtTime.Value; }
        }

        public override string ToString()
        {
            return "[NowTime valid " + IsValidTimeSource + " GMT " + GmtTime + " ET " + TimeReference + " delta " + PhoneDelta + "]";
        }
    }
}
