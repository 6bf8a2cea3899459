// Stand-in for java.util.Calendar (Java.Util.Calendar): an instant read and changed field by field in a time zone.
using System;
using Android.Runtime;

namespace Java.Util
{
    public enum CalendarField
    {
        Era = 0,
        Year = 1,
        Month = 2,
        WeekOfYear = 3,
        DayOfMonth = 5,
        DayOfYear = 6,
        DayOfWeek = 7,
        AmPm = 9,
        Hour = 10,
        HourOfDay = 11,
        Minute = 12,
        Second = 13,
        Millisecond = 14,
        ZoneOffset = 15,
        DstOffset = 16,
    }

    [Register("java/util/Calendar")]
    public abstract class Calendar : Java.Lang.Object
    {
        TimeZone zone;
        long millis;

        protected Calendar(TimeZone zone)
        {
            this.zone = zone ?? TimeZone.Default;
            millis = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public static Calendar Instance
        {
            get { return new GregorianCalendar(TimeZone.Default); }
        }

        public static Calendar GetInstance(TimeZone zone)
        {
            return new GregorianCalendar(zone);
        }

        /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
        public long TimeInMillis
        {
            get { return millis; }
            set { millis = value; }
        }

        public Date Time
        {
            get { return new Date(millis); }
            set { millis = value.Time; }
        }

        public TimeZone TimeZone
        {
            get { return zone; }
            set { zone = value ?? TimeZone.Default; }
        }

        DateTime Local
        {
            get { return TimeZoneInfo.ConvertTime(DateTimeOffset.FromUnixTimeMilliseconds(millis), zone.Info).DateTime; }
            set
            {
                var local = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
                TimeSpan offset = zone.Info.IsInvalidTime(local) ? zone.Info.BaseUtcOffset : zone.Info.GetUtcOffset(local);
                millis = new DateTimeOffset(local, offset).ToUnixTimeMilliseconds();
            }
        }

        /// <summary>Months count from 0 and days of the week from 1 (Sunday), as in Java.</summary>
        public int Get(CalendarField field)
        {
            DateTime t = Local;
            switch (field)
            {
                case CalendarField.Era: return t.Year > 0 ? 1 : 0;
                case CalendarField.Year: return t.Year;
                case CalendarField.Month: return t.Month - 1;
                // Weeks are counted by ISO 8601 here (weeks start on Monday, and week 1 holds the
                // first Thursday), whereas Java counts them by the locale's first day of the week
                // and minimal days.
                case CalendarField.WeekOfYear: return System.Globalization.ISOWeek.GetWeekOfYear(t);
                case CalendarField.DayOfMonth: return t.Day;
                case CalendarField.DayOfYear: return t.DayOfYear;
                case CalendarField.DayOfWeek: return (int) t.DayOfWeek + 1;
                case CalendarField.AmPm: return t.Hour < 12 ? 0 : 1;
                case CalendarField.Hour: return t.Hour % 12;
                case CalendarField.HourOfDay: return t.Hour;
                case CalendarField.Minute: return t.Minute;
                case CalendarField.Second: return t.Second;
                case CalendarField.Millisecond: return t.Millisecond;
                case CalendarField.ZoneOffset: return (int) zone.Info.BaseUtcOffset.TotalMilliseconds;
                case CalendarField.DstOffset: return (int) (zone.Info.GetUtcOffset(DateTimeOffset.FromUnixTimeMilliseconds(millis)) - zone.Info.BaseUtcOffset).TotalMilliseconds;
                default: throw new ArgumentOutOfRangeException(nameof(field));
            }
        }

        public void Set(CalendarField field, int value)
        {
            DateTime t = Local;
            switch (field)
            {
                case CalendarField.Year: Local = t.AddYears(value - t.Year); break;
                // AddMonths clamps the day to the end of the month, so Jan 31 set to month 1 gives
                // Feb 28 or 29, where lenient Java rolls over to early March.
                case CalendarField.Month: Local = t.AddMonths(value - (t.Month - 1)); break;
                case CalendarField.DayOfMonth: Local = t.AddDays(value - t.Day); break;
                case CalendarField.DayOfYear: Local = t.AddDays(value - t.DayOfYear); break;
                case CalendarField.HourOfDay: Local = t.AddHours(value - t.Hour); break;
                case CalendarField.Minute: Local = t.AddMinutes(value - t.Minute); break;
                case CalendarField.Second: Local = t.AddSeconds(value - t.Second); break;
                case CalendarField.Millisecond: Local = t.AddMilliseconds(value - t.Millisecond); break;
                // Fields such as DayOfWeek, Hour and AmPm throw here, while Java's set accepts
                // every field.
                default: throw new ArgumentOutOfRangeException(nameof(field));
            }
        }

        public void Set(int year, int month, int day, int hourOfDay, int minute, int second)
        {
            // Milliseconds always become 0 here, where Java's set keeps the millisecond field; a
            // year outside 1..9999 throws.
            Local = new DateTime(year, 1, 1).AddMonths(month).AddDays(day - 1).AddHours(hourOfDay).AddMinutes(minute).AddSeconds(second);
        }

        public void Add(CalendarField field, int amount)
        {
            DateTime t = Local;
            switch (field)
            {
                case CalendarField.Year: Local = t.AddYears(amount); break;
                case CalendarField.Month: Local = t.AddMonths(amount); break;
                case CalendarField.WeekOfYear: Local = t.AddDays(7 * amount); break;
                case CalendarField.DayOfMonth:
                case CalendarField.DayOfYear:
                case CalendarField.DayOfWeek: Local = t.AddDays(amount); break;
                case CalendarField.HourOfDay:
                case CalendarField.Hour: millis += amount * 3600000L; break;
                case CalendarField.Minute: millis += amount * 60000L; break;
                case CalendarField.Second: millis += amount * 1000L; break;
                case CalendarField.Millisecond: millis += amount; break;
                default: throw new ArgumentOutOfRangeException(nameof(field));
            }
        }
    }
}
