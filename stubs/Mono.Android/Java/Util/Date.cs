// Stand-in for java.util.Date (Java.Util.Date): an instant, in milliseconds since 1970-01-01 UTC.
using System;
using Android.Runtime;

namespace Java.Util
{
    [Register("java/util/Date")]
    public class Date : Java.Lang.Object, Java.Lang.IComparable
    {
        public Date()
            : this(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds())
        {
        }

        public Date(long date)
        {
            Time = date;
        }

        public long Time { get; set; }

        public bool After(Date when)
        {
            return Time > when.Time;
        }

        public bool Before(Date when)
        {
            return Time < when.Time;
        }

        public int CompareTo(Java.Lang.Object another)
        {
            return Time.CompareTo(((Date) another).Time);
        }

        public override bool Equals(object obj)
        {
            return obj is Date other && other.Time == Time;
        }

        public override int GetHashCode()
        {
            return Time.GetHashCode();
        }

        public override string ToString()
        {
            // The zone prints as a numeric offset such as +01:00, where Java prints a short zone
            // name such as CET.
            return DateTimeOffset.FromUnixTimeMilliseconds(Time).ToLocalTime().ToString("ddd MMM dd HH:mm:ss zzz yyyy", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
