/*
 * Converts DateTime values between time zones with NodaTime's TZDB data, using UTC as the
 * intermediate step, and offers lookups over the system's TimeZoneInfo list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NodaTime;

namespace Telvimex.PclSupport
{
    public static class TimeZoneHelper
    {
        public static DateTime ConvertTime(DateTime dateTime, TimeZoneId sourceTimeZone, TimeZoneId destinationTimeZone)
        {
            // Equal IDs return the input untouched, including its Kind.
            if (sourceTimeZone.Id == destinationTimeZone.Id)
                return dateTime;
            var utcTime = ConvertTimeToUtc(dateTime, sourceTimeZone);
            var result = ConvertTimeFromUtc(utcTime, destinationTimeZone);
            return result;
        }
        
        public static DateTime ConvertTimeToUtc(DateTime dateTime, TimeZoneId sourceTimeZone)
        {
            var sourceZone = DateTimeZoneProviders.Tzdb.GetZoneOrNull(sourceTimeZone.Id);
            // Lenient mapping moves a time in a spring-forward gap ahead by the gap (02:30 over a
            // one-hour gap becomes 03:30) and takes the earlier instant for an ambiguous time;
            // Kind is ignored.
            var localDateTime = LocalDateTime.FromDateTime(dateTime).InZoneLeniently(sourceZone);
            // The result has Kind Utc, which ConvertTimeFromUtc requires.
            return localDateTime.ToDateTimeUtc();
        }

        public static DateTime ConvertTimeFromUtc(DateTime utcDateTime, TimeZoneId destinationTimeZone)
        {
            var instantUtc = Instant.FromDateTimeUtc(utcDateTime);
            // The indexer throws for an unknown ID.
            var destinationZone = DateTimeZoneProviders.Tzdb[destinationTimeZone.Id];
            var localDateTime = instantUtc.InZone(destinationZone);
            return localDateTime.ToDateTimeUnspecified();
        }

        public static DateTime AdjustInvalidDateTime(DateTime dateTime, TimeZoneId timeZone)
        {
            // SingleOrDefault throws if more than one rule covers the date; the shift depends only
            // on the date lying inside a rule's range.
            var rule = timeZone.TimeZoneInfo.GetAdjustmentRules().SingleOrDefault(r => r.DateStart <= dateTime.Date && dateTime.Date <= r.DateEnd);
            return rule == null ? dateTime : dateTime.Add(rule.DaylightDelta);
        }

        public static IEnumerable<string> GetSystemTimeZoneIds()
        {
            // The local ID comes first and may appear again among the system IDs; the sequence is
            // evaluated lazily.
            return new[] { LocalTimeZoneProvider.GetLocalTimeZoneId() }.Concat(TimeZoneInfo.GetSystemTimeZones().Select(timeZone => timeZone.Id).Where(id => id != "Local"));
        }

        internal static TimeZoneInfo FindSystemTimeZoneById(string timeZoneId)
        {
            return TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
        }

        internal static bool HasSameRules(TimeZoneInfo source, TimeZoneInfo other)
        {
            return source.HasSameRules(other);
        }
    }
}
