/*
 * Converts between strings and DateTimeWrapper using the invariant culture, so results do not
 * depend on the device's regional settings. Both Try methods first attempt a pattern with seconds,
 * log the FormatException, then retry without seconds. Only when both fail do they return false,
 * with a null result. ConvertMinutesToInvariantTimeString goes the other way, turning a count of
 * minutes into a time-of-day string.
 */
using System;
using System.Globalization;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Time;
using Telvimex.Logging;
using Telvimex.PclSupport;

namespace Telvimex.AccuChekConnect.Core.Utilities
{
    public static class InvariantDateTimeUtilities
    {
        public static bool TryParseTwentyFourHourTimeToDateTimeWrapper(string timeString, TimeZoneId timeZone, out DateTimeWrapper result)
        {
            result = null;
            try
            {
                // The pattern has no date part, so ParseExact fills in the current date. Example:
                // "07:30" fails here and is accepted by the retry below.
                result = new DateTimeWrapper(DateTime.ParseExact(timeString, "HH:mm:ss", CultureInfo.InvariantCulture), timeZone);
                return true;
            }
            catch (FormatException fex)
            {
                Logger.Log(typeof(InvariantDateTimeUtilities), "TwentyFourHourTimeToDateTimeWrapper: Failed to parse with seconds - " + timeString, fex);
                try
                {
                    result = new DateTimeWrapper(DateTime.ParseExact(timeString, "HH:mm", CultureInfo.InvariantCulture), timeZone);
                    return true;
                }
                catch (FormatException exception)
                {
                    Logger.Log(typeof(InvariantDateTimeUtilities), "TwentyFourHourTimeToDateTimeWrapper: Failed to parse without seconds - " + timeString, exception);
                }
            }

            // Only FormatException is caught; other exceptions from ParseExact, such as the one
            // for a null string, reach the caller.
            return false;
        }

        public static bool TryParseDateTimeToDateTimeWrapper(string dateTimeString, TimeZoneId tz, out DateTimeWrapper result)
        {
            result = null;
            try
            {
                result = new DateTimeWrapper(DateTime.ParseExact(dateTimeString, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), tz);
                return true;
            }
            catch (FormatException fex)
            {
                Logger.Log(typeof(InvariantDateTimeUtilities), "DateTimeToDateTimeWrapper: failed to parse with seconds - " + dateTimeString, fex);
                try
                {
                    result = new DateTimeWrapper(DateTime.ParseExact(dateTimeString, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture), tz);
                    return true;
                }
                catch (FormatException exception)
                {
                    Logger.Log(typeof(InvariantDateTimeUtilities), "DateTimeToDateTimeWrapper: failed to parse without seconds - " + dateTimeString, exception);
                }
            }

            return false;
        }

        public static string ConvertMinutesToInvariantTimeString(int minutes)
        {
            TimeSpan offset = TimeSpan.FromMinutes(minutes);

            // Exactly 1440 minutes passes this check; its Hours and Minutes are both 0, so it
            // formats as midnight.
            if (offset > TimeSpan.FromDays(1))
            {
                throw new ArgumentOutOfRangeException("minutes", "Cannot represent a time greater than one day - " + minutes);
            }

            DateTimeWrapper timeAt = DateTimeWrapper.Now.Mutate(hour: offset.Hours, minute: offset.Minutes);
            // The invariant short-time pattern is 24-hour hours and minutes, so 90 minutes gives
            // 01:30.
            return timeAt.ZonedDateTime.ToString("t", CultureInfo.InvariantCulture);
        }
    }
}
