// Stand-in for java.util.TimeZone: the default zone is the machine's local zone, by its IANA id.
using System;

namespace Java.Util
{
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

        public string ID
        {
            get { return TimeZoneInfo.TryConvertWindowsIdToIanaId(Info.Id, out var iana) ? iana : Info.Id; }
        }
    }
}
