/*
 * Formats DateTimeWrapper values for display by applying the DateFormats patterns to their
 * wall-clock DateTime under the current culture. The time and date-time methods pick a 24-hour
 * pattern when SystemTime.Is24HourFormat reports it. The time-zone variants first move the value
 * into the given zone with ToTimeZone and add the zone name from GetFormattedTimeZone. The class
 * also supplies month names and date-format strings for JavaScript.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Localization.DateFormats;
using Telvimex.PclSupport;

namespace Telvimex.AccuChekConnect.Core
{
	public static class UIDateTimeFormatter
	{
        public static bool IsCurrentTimeZone (TimeZoneId timeZone)
        {
            return TimeZoneId.Local.Equals( timeZone);
        }

        public static string DateTimeWrapperToUnifiedStringWithTimeZone(DateTimeWrapper calendar, TimeZoneId tz)
		{
            // The instant stays the same; only the wall clock shown changes to that of tz.
            DateTimeWrapper localCalendar = calendar.ToTimeZone(tz);
            if( SystemTime.Is24HourFormat() ) {
                return localCalendar.ZonedDateTime.ToString(DateFormats.DateTime24HourFormat, CultureInfo.CurrentCulture) +
                        " " + GetFormattedTimeZone(calendar, tz);
            }
			return localCalendar.ZonedDateTime.ToString(DateFormats.DateTimeFormat, CultureInfo.CurrentCulture) +
				   " " + GetFormattedTimeZone(calendar, tz);
		}
        
        public static string DateTimeWrapperToUnifiedString(DateTimeWrapper calendar)
        {
            if( SystemTime.Is24HourFormat() ) {
                return calendar.ZonedDateTime.ToString(DateFormats.DateTime24HourFormat, CultureInfo.CurrentCulture);
            }
            return calendar.ZonedDateTime.ToString(DateFormats.DateTimeFormat, CultureInfo.CurrentCulture);
        }
   
        public static string DateTimeWrapperToTimezonedTimeString(DateTimeWrapper calendar, TimeZoneId tz)
		{
            DateTimeWrapper localCalendar = calendar.ToTimeZone(tz);
            if( SystemTime.Is24HourFormat() ) {
                return localCalendar.ZonedDateTime.ToString(DateFormats.Time24HourFormat, CultureInfo.CurrentCulture);
            }
            return localCalendar.ZonedDateTime.ToString(DateFormats.TimeFormat, CultureInfo.CurrentCulture);
		}
        
        public static string DateTimeWrapperToTimeString(this DateTimeWrapper calendar)
        {
            if( SystemTime.Is24HourFormat() ) {
                return calendar.ZonedDateTime.ToString(DateFormats.Time24HourFormat, CultureInfo.CurrentCulture);
            }
            return calendar.ZonedDateTime.ToString(DateFormats.TimeFormat, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The time is placed on today's local date, so an hour skipped by today's daylight-saving
        /// change is adjusted by the wrapper before it is formatted.
        /// </summary>
        public static string TimeToTimeString(this Time time)
        {
            return DateTimeWrapperToTimeString(DateTimeWrapper.Now.Date.Mutate(hour: time.Hours, minute: time.Minutes));
        }
        
        public static string DateTimeWrapperToDateString(this DateTimeWrapper calendar)
		{
			return calendar.ZonedDateTime.ToString(DateFormats.DateFormat, CultureInfo.CurrentCulture);
		}

        public static string DateTimeWrapperToShortDateString(DateTimeWrapper calendar)
        {
            return calendar.ZonedDateTime.ToString(DateFormats.ShortDateFormat, CultureInfo.CurrentCulture);
        }

        public static string DateTimeWrapperToDate(DateTimeWrapper calendar)
		{
			return calendar.ZonedDateTime.ToString(DateFormats.NumericDateFormat, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Splits a minute count into hours and minutes, e.g. 90 gives 1 and 30. A count of 1440 or
		/// more, or a negative one, yields an hour or minute outside DateTime's range and throws.
		/// </summary>
		public static string ConvertMinutesToUserTime(int minutes)
		{
			var hours = minutes / 60;
			var min = minutes % 60;
			return DateTimeWrapperToTimeString(DateTimeWrapper.Now.Mutate(hour: hours, minute: min));
		}

        public static string DateTimeWrapperToLogbookDateWithDifferentTimezone(DateTimeWrapper calendar, TimeZoneId tz)
        {
            var localCalendar = calendar.ToTimeZone(tz);
            var timezoneName = GetFormattedTimeZone(localCalendar, tz);
            // This ToString overload takes no provider, so it also uses the current culture.
            return String.Format("({0} - {1})", localCalendar.ZonedDateTime.ToString(DateFormats.UnpaddedDateFormat), timezoneName);
        }

        public static string GetFormattedTimeZone (DateTimeWrapper timestamp, TimeZoneId tz, bool surroundIfTooLong = false)
        {
            // The name shown depends on whether the timestamp's wall clock falls in daylight time
            // in tz. With surroundIfTooLong, names longer than five characters are wrapped in
            // parentheses, so a six-letter name becomes eight characters.
            var tzName = tz.IsDaylightSavingTime(timestamp.ZonedDateTime) ? tz.DaylightName : tz.StandardName;
            if (surroundIfTooLong && tzName.Length > 5)
                return "(" + tzName + ")";
            return tzName;
        }

        public static IEnumerable<string> AbbreviatedMonthNames
        {
            get { return CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedMonthNames; }
        }

        /// <summary>
        /// Strftime-style patterns for a JavaScript date formatter, where %e is the day of the
        /// month and %b the abbreviated month name, each ending in an HTML line break. The Asian
        /// and Korean variants add a day suffix.
        /// </summary>
        public static string DayFirstJavascriptDateFormat
        {
            get { return "%e %b<br/>"; }
        }

        public static string MonthFirstJavascriptDateFormat
        {
            get { return "%b %e<br/>"; }
        }

        public static string AsianJavascriptDateFormat
        {
            get { return "%b %e日<br/>"; }
        }

        public static string KoreanJavascriptDateFormat
        {
            get { return "%b %e일<br/>"; }
        }
    }
}
