// Stand-in for java.util.TimeZone: the default zone is the machine's local zone, by its IANA id.
using System;
using Android.Runtime;

namespace Java.Util
{
    [Register("java/util/TimeZone")]
    public class TimeZone : Java.Lang.Object
    {
        internal readonly TimeZoneInfo Info;

        TimeZone(TimeZoneInfo info)
        {
            Info = info;
        }

        public static TimeZone Default
        {
            get { return new TimeZone(TimeZoneInfo.Local); }
        }

        /// <summary>The zone of the id; GMT for an id the host does not know, as in Java.</summary>
        public static TimeZone GetTimeZone(string id)
        {
            if (id != null && TimeZoneInfo.TryFindSystemTimeZoneById(id, out var info))
                return new TimeZone(info);
            return new TimeZone(TimeZoneInfo.Utc);
        }

        public string ID
        {
            get { return TimeZoneInfo.TryConvertWindowsIdToIanaId(Info.Id, out var iana) ? iana : Info.Id; }
        }
    }
}
