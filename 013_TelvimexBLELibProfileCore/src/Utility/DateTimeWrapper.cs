using System;
using System.Runtime.Serialization;

namespace Telvimex.BLELib.Utility.Core
{
    /// <summary>
    /// A meter's wall-clock time as its records carry it (no zone): the fields the app reads to
    /// build its own zoned time.
    /// </summary>
    [DataContract]
    public class DateTimeWrapper
    {
        [DataMember] private DateTime mDateTime;

        // Default constructor for deserialization (a response crosses from the Bluetooth service as JSON)
        public DateTimeWrapper()
        {
        }

        public DateTimeWrapper(int year, int month, int day, int hour, int minute, int second)
        {
            mDateTime = new DateTime (year, month, day, hour, minute, second, DateTimeKind.Unspecified);
        }

        public int Year
        {
            get { return mDateTime.Year; }
        }

        public int Month
        {
            get { return mDateTime.Month; }
        }

        public int DayOfMonth
        {
            get { return mDateTime.Day; }
        }

        public int HourOfDay
        {
            get { return mDateTime.Hour; }
        }

        public int Minute
        {
            get { return mDateTime.Minute; }
        }

        public int Second
        {
            get { return mDateTime.Second; }
        }

        public int Millisecond
        {
            get { return mDateTime.Millisecond; }
        }
    }
}
