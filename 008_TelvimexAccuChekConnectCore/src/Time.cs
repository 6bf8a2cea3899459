using System;
using System.Globalization;

namespace Telvimex.AccuChekConnect.Core
{
    /// <summary>
    /// A time of day in whole minutes (hours 0-23, minutes 0-59), without a date or a zone; meal
    /// times, time blocks and test event times are kept in it and stored as minutes since midnight.
    /// </summary>
    public class Time : IEquatable<Time>, IComparable<Time>
    {
        private const int MinutesPerDay = 24 * 60;

        public Time(int hours, int minutes)
        {
            // Values out of range wrap around the day, so 24:30 becomes 00:30.
            var total = ((hours * 60 + minutes) % MinutesPerDay + MinutesPerDay) % MinutesPerDay;
            Hours = total / 60;
            Minutes = total % 60;
        }

        public int Hours { get; private set; }

        public int Minutes { get; private set; }

        public static Time FromMinutes(int totalMinutes)
        {
            return new Time(0, totalMinutes);
        }

        public static Time FromDateTimeWrapper(DateTimeWrapper dateTime)
        {
            return new Time(dateTime.HourOfDay, dateTime.Minute);
        }

        /// <summary>
        /// Minutes since midnight, e.g. 07:30 gives 450.
        /// </summary>
        public int TotalMinutes()
        {
            return Hours * 60 + Minutes;
        }

        public int CompareTo(Time other)
        {
            if ((object) other == null)
                return 1;
            return TotalMinutes().CompareTo(other.TotalMinutes());
        }

        public static bool operator >(Time left, Time right) => left.CompareTo(right) > 0;
        public static bool operator <(Time left, Time right) => left.CompareTo(right) < 0;

        public bool Equals(Time other)
        {
            return (object) other != null && TotalMinutes() == other.TotalMinutes();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Time);
        }

        public override int GetHashCode()
        {
            return TotalMinutes();
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}", Hours, Minutes);
        }
    }
}
