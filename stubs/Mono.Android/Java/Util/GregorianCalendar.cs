// Stand-in for java.util.GregorianCalendar: the current time in a zone, read field by field.
using System;

namespace Java.Util
{
    public enum CalendarField
    {
        Year = 1,
        Month = 2,
        DayOfMonth = 5,
        HourOfDay = 11,
        Minute = 12,
        Second = 13,
        Millisecond = 14,
    }

    public class GregorianCalendar : Java.Lang.Object
    {
        readonly DateTime time;

        public GregorianCalendar(TimeZone zone)
        {
            time = TimeZoneInfo.ConvertTime(DateTime.UtcNow, zone.Info);
        }

        /// <summary>Months count from 0, as in Java.</summary>
        public int Get(CalendarField field)
        {
            switch (field)
            {
                case CalendarField.Year: return time.Year;
                case CalendarField.Month: return time.Month - 1;
                case CalendarField.DayOfMonth: return time.Day;
                case CalendarField.HourOfDay: return time.Hour;
                case CalendarField.Minute: return time.Minute;
                case CalendarField.Second: return time.Second;
                case CalendarField.Millisecond: return time.Millisecond;
                default: throw new ArgumentOutOfRangeException(nameof(field));
            }
        }
    }
}
