namespace Telvimex.AccuChekConnect.Core.DomainModel.Time
{
    /// <summary>
    /// A reference time from one source, keyed by that source: a meter's MAC address, "nist"
    /// for the network time, or the bypass key.
    /// </summary>
    public class TimeSourceUpdate : GmtTimeReference
    {
        public const string NistKey = "nist";

        /// <summary>
        /// A network time update; its key is always "nist".
        /// </summary>
        public TimeSourceUpdate(long gmtTime, long timeReference, TimeSource source)
            : this(gmtTime, timeReference, source, source == TimeSource.Nist ? NistKey : null)
        {
        }

        public TimeSourceUpdate(long? gmtTime, long? timeReference, TimeSource source, string key)
            : base(gmtTime, timeReference)
        {
            Source = source;
            Key = key;
        }

        /// <summary>
        /// Rebuilds a stored snapshot, where only the key tells the source.
        /// </summary>
        public TimeSourceUpdate(long? gmtTime, long? timeReference, string key)
            : this(gmtTime, timeReference, SourceForKey(key), key)
        {
        }

        public TimeSourceUpdate(TimeSourceUpdate other)
            : this(other.GmtTime, other.TimeReference, other.Source, other.Key)
        {
        }

        public TimeSource Source { get; private set; }

        public string Key { get; private set; }

        private static TimeSource SourceForKey(string key)
        {
            if (key == NistKey)
                return TimeSource.Nist;
            if (key == "bypass_time")
                return TimeSource.Bypass;
            return TimeSource.Meter;
        }

        public override string ToString()
        {
            return "[TimeSourceUpdate " + Source + " key " + Key + " GMT " + GmtTime + " ET " + TimeReference + "]";
        }
    }
}
