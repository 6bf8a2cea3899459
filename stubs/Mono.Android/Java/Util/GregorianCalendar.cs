// Stand-in for java.util.GregorianCalendar: the Gregorian calendar of Java.Util.Calendar (now, in a zone, by default).
using Android.Runtime;

namespace Java.Util
{
    [Register("java/util/GregorianCalendar")]
    public class GregorianCalendar : Calendar
    {
        public GregorianCalendar()
            : base(TimeZone.Default)
        {
        }

        public GregorianCalendar(TimeZone zone)
            : base(zone)
        {
        }

        /// <summary>Months count from 0, as in Java; the time is taken in the default zone.</summary>
        public GregorianCalendar(int year, int month, int dayOfMonth, int hourOfDay, int minute, int second)
            : base(TimeZone.Default)
        {
            Set(year, month, dayOfMonth, hourOfDay, minute, second);
            Set(CalendarField.Millisecond, 0);
        }
    }
}
