/*
 * Static date and time helpers built on DateTimeWrapper: calendar-day comparisons, checks that a
 * millisecond gap or a timestamp falls in a window, time zone conversions, and picking whichever
 * of two times is nearer by time of day. The methods are independent of each other. IsToday and
 * TimestampWithin24Hours read DateTimeWrapper.Now, so their results depend on when they are
 * called.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Time;
using Telvimex.PclSupport;

namespace Telvimex.AccuChekConnect.Core.Utilities
{
    public static class DateTimeUtilities
    {
        public static bool IsToday(DateTimeWrapper date)
        {
            return IsSameDay(date, DateTimeWrapper.Now);
        }

        public static bool IsSameDay(DateTimeWrapper firstDate, DateTimeWrapper secondDate)
        {
            // Only year and day of year are compared, so 00:05 and 23:55 of one day match; the two
            // wrappers are not converted to a common zone first.
            return secondDate.Year == firstDate.Year && secondDate.DayOfYear == firstDate.DayOfYear;
        }

        public static bool IsInTimeRange(long earlier, long later, bool skipOneHourLimit)
        {
            var hourInMs = Convert.ToInt64(TimeSpan.FromHours(1).TotalMilliseconds);
            var hours3InMs = 3*hourInMs;

            if (skipOneHourLimit)
            {
                hourInMs = 0;
            }

            // Inclusive window on later minus earlier: normally 1 to 3 hours, or 0 to 3 hours when
            // skipOneHourLimit is set. Example: a 30 minute gap is false by default but true with
            // the flag; a negative gap is false either way.
            return later - earlier >= hourInMs && later - earlier <= hours3InMs;
        }

        public static bool TimestampWithin24Hours(DateTimeWrapper timestamp)
        {
            return TimestampWithinXHours(timestamp, 24);
        }

        /// <summary>
        /// Given an entry time object, determine whether the combined entryTime was within duration before or after now.
        /// </summary>
        /// <param name="entryTime">Some object representing an entry time</param>
        /// <param name="nowTime">Some object representing the time now</param>
        /// <param name="pastDuration">How far back in time you expect the entry to be affected by now</param>
        /// <param name="futureDuration">How far forwards in time you expect the entry to be affected by now</param>
        /// <returns>Whether the time of the entry is within the now interval or not</returns>
        public static bool IsEntryWithinTimeRange(EntryTime entryTime, NowTime nowTime, TimeSpan pastDuration, TimeSpan futureDuration)
        {
            if (entryTime == null || nowTime == null)
            {
                return false;
            }

            // Signed offset of the entry from now in milliseconds, negative when the entry lies in
            // the past.
            var combinedDuration = TimeSpan.FromMilliseconds(entryTime.GetCombinedTime() - nowTime.Now);

            // pastDuration may be passed positive or negative; a positive value is negated so it
            // acts as the lower bound. Example: an entry 30 minutes before now with pastDuration
            // of one hour gives -30 min >= -60 min, so it is in range for any non-negative
            // futureDuration.
            if (pastDuration.Ticks > 0)
            {
                pastDuration = new TimeSpan(-pastDuration.Ticks);
            }

            return combinedDuration >= pastDuration && combinedDuration <= futureDuration;
        }

        public static bool TimestampWithinXHours(DateTimeWrapper timestamp, int xHours)
        {
            var delta = TimeSpan.FromHours(xHours);
            var timeFrom = TimeSpan.FromMilliseconds(DateTimeWrapper.Now.TimeInMillisSinceJan1970 - timestamp.TimeInMillisSinceJan1970);

            // Strict bounds: a timestamp exactly now, in the future, or exactly xHours old gives
            // false.
            return timeFrom > TimeSpan.Zero && timeFrom < delta;
        }

        public static bool IsYesterday(DateTimeWrapper now, DateTimeWrapper yesterday)
        {
            // Adds one day to the candidate and compares calendar days, so year boundaries work:
            // December 31 plus one day is January 1, which matches a now on January 1 of the next
            // year.
            DateTimeWrapper isYesterday = yesterday.Add(TimeSpan.FromDays(1));

            return now.Year == isYesterday.Year && now.DayOfYear == isYesterday.DayOfYear;
        }

        public static DateTimeWrapper CopyCalendar(DateTimeWrapper calendarToCopy, DateTimeWrapper timeZoneSource)
        {
            if (calendarToCopy == null)
            {
                return null;
            }

            // Returns calendarToCopy converted into timeZoneSource's zone; the one-argument
            // overload passes the same wrapper twice, so it converts into its own zone.
            return calendarToCopy.ToTimeZone(timeZoneSource.TimeZone);
        }

        public static DateTimeWrapper CopyCalendar(DateTimeWrapper calendarToCopy)
        {
            return CopyCalendar(calendarToCopy, calendarToCopy);
        }

        public static DateTimeWrapper GetTime(int hours, int min)
        {
            return DateTimeWrapper.LocalEpoch.Mutate(null, null, null, hours, min);
        }

        public static DateTimeWrapper GetTime(Core.Time time)
        {
            return GetTime(time.Hours, time.Minutes);
        }

        public static DateTimeWrapper TimeCloserToComparable(DateTimeWrapper comparableTime, DateTimeWrapper time1, DateTimeWrapper time2)
        {
            var timeOne = GetMsFromStartOfDay(time1);
            var timeTwo = GetMsFromStartOfDay(time2);
            var comparable = GetMsFromStartOfDay(comparableTime);

            // Distances are measured within a single day and do not wrap past midnight. Example:
            // comparing 00:00 with 23:30 and 00:10 gives 23.5 hours and 10 minutes, so 00:10 wins;
            // a tie returns time1.
            var delta1 = System.Math.Abs(timeOne - comparable);
            var delta2 = System.Math.Abs(timeTwo - comparable);

            return delta1 <= delta2 ? time1 : time2;
        }

        private static long GetMsFromStartOfDay(DateTimeWrapper cal)
        {
            // A TimeSpan tick is 100 nanoseconds, so dividing by 10,000 gives milliseconds since
            // midnight of the zoned time.
            return cal.ZonedDateTime.TimeOfDay.Ticks/10000;
        }

        public static DateTimeWrapper ConvertToDesiredTimeZone(DateTimeWrapper source, TimeZoneId desired)
        {
            // A null source or zone yields the current time instead of an exception.
            if (source == null || desired == null)
                return DateTimeWrapper.Now;

            return source.ToTimeZone(desired);
        }
    }
}
