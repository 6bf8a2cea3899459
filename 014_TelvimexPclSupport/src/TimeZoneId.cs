using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Telvimex.PclSupport
{
    /**
     * TimeZoneId completes the functionality of TimeZoneInfo.
     * TimeZoneId provides an immutable time zone, which is
     * not the case when you use TimeZoneInfo.
     *
     * TimeZoneId also fills in for some missing features that
     * we get in .NET's TimeZoneInfo. You also need to use it to get
     * accurate offsets for local times. The base class
     * TimeZoneInfo, when used for TimeZoneInfo.Local can sometimes
     * be wrong, depending on the platform.
     *
     * The implementation of TimeZoneId(string id) crosses the PCL
     * boundary, through using LocalTimeZoneProvider within this
     * PCL. LocalTimeZoneProvider is implemented differently
     * for Android, iOS, Windows Store, etc, to use their platform
     * native APIs to get the actual local time zone information. 
     */
    public class TimeZoneId : IEquatable<TimeZoneId>
    {
        private readonly String _id;
        private readonly TimeZoneInfo _timeZone;

        /// <summary>
        /// Shared by every instance and never emptied, so each id is looked up at most once per
        /// process. Keys use the dictionary's default case-sensitive comparer, so "utc" and "UTC"
        /// are separate entries.
        /// </summary>
        private static readonly Dictionary<string, TimeZoneInfo>
            _cache = new Dictionary<string, TimeZoneInfo>();

        /// <summary>
        /// The TimeZone ID in the Olson format.
        /// 
        /// On Android and iOS, since every time zone change changes the TZ environment
        /// variable, .Local will not behave like IANA/Olson or Windows timezones. So,
        /// the Olson ID for Local is difficult to find. Instead, we'll return
        /// .Local as the Olson ID on Android and iOS. That will work since we're
        /// always comparing Olson ID's with Olson ID's.
        /// </summary>
        public String Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Returns whether this TimeZone really is `Utc' instead of merely
        /// having the same rules.
        /// </summary>
        public bool IsUtc
        {
            get { return _timeZone.Equals(TimeZoneInfo.Utc); }
        }

        public bool IsLocal
        {
            // Asks the provider for the current local id on every call, so the result can change
            // while the app runs.
            get { return _id == Local.Id; }
        }

        /// <summary>
        /// Returns the ID for the device's current time zone, which we try to match to
        /// an `Olson/Windows Id'.
        /// </summary>
        public static TimeZoneId Local
        {
            // A new instance is built on every read, so a change of device zone shows up on the
            // next read. The TimeZoneInfo behind it still comes from the cache.
            get { return new TimeZoneId(LocalTimeZoneProvider.GetLocalTimeZoneId()); }
        }

        /// <summary>
        /// Returns the TimeZone for UTC.
        /// </summary>
        public static TimeZoneId Utc
        {
            get { return new TimeZoneId("UTC"); } // TimeZoneInfo.Utc.Id is "UTC" on Android, not "Etc/UTC"
        }

        /// <summary>
        /// Returns the timezone's standard name. e.g. "PST".
        /// Not all platforms do this.
        /// </summary>
        ///
        public String StandardName
        {
            get { return _timeZone.StandardName; }
        }

        /// <summary>
        /// Returns the timezone's daylight saving name. e.g. "PDT".
        /// Not all platforms do this.
        /// </summary>
        public String DaylightName
        {
            get { return _timeZone.DaylightName; }
        }

        /// <summary>
        /// Returns display name. e.g. "(GMT-08:00) Pacific Time (US & Canada)".
        /// Not all platforms do this.
        /// </summary>
        ///
        public String DisplayName
        {
            get { return _timeZone.DisplayName; }
        }

        public TimeSpan BaseUtcOffset
        {
            get { return _timeZone.BaseUtcOffset; }
        }

        internal TimeZoneInfo TimeZoneInfo
        {
            get{ return _timeZone; }
        }

        public TimeZoneId(string id)
        {
            // Null, empty and whitespace ids are rejected here, so they never reach the lookup or
            // become cache keys.
            if (string.IsNullOrWhiteSpace(id))
            {
                throw new ArgumentException("Must provide a time zone id.", "id");
            }

            _id = id;
            _timeZone = FindSystemTimeZoneById(_id);
        }

        private static TimeZoneInfo FindSystemTimeZoneById(string timeZoneId)
        {
            if (_cache.ContainsKey(timeZoneId))
            {
                return _cache[timeZoneId];
            }

            TimeZoneInfo timeZoneInfo = TimeZoneHelper.FindSystemTimeZoneById(timeZoneId);
            // This runs only after the lookup returns. If the lookup throws, nothing is stored and
            // the same id is tried again next time.
            _cache[timeZoneId] = timeZoneInfo;

            return timeZoneInfo;
        }

        /// <summary>
        /// A DateTime whose Kind is Unspecified is taken as local time by TimeZoneInfo.ConvertTime.
        /// A null destination throws when its _timeZone is read.
        /// </summary>
        public static DateTime ConvertTime(DateTime dateTime, TimeZoneId destinationTimeZone)
        {
            return TimeZoneInfo.ConvertTime(dateTime, destinationTimeZone._timeZone);
        }

        public static DateTimeOffset ConvertTime(DateTimeOffset dateTimeOffset, TimeZoneId destinationTimeZone)
        {
            return TimeZoneInfo.ConvertTime(dateTimeOffset, destinationTimeZone._timeZone);
        }

        public TimeSpan GetUtcOffset(DateTimeOffset dateTimeOffset)
        {
            return _timeZone.GetUtcOffset(dateTimeOffset);
        }

        public TimeSpan GetUtcOffset(DateTime dateTime)
        {
            return _timeZone.GetUtcOffset(dateTime);
        }

        public bool IsAmbiguousTime(DateTimeOffset dateTimeOffset)
        {
            return _timeZone.IsAmbiguousTime(dateTimeOffset);
        }

        public bool IsAmbiguousTime(DateTime dateTime)
        {
            return _timeZone.IsAmbiguousTime(dateTime);
        }

        public bool IsDaylightSavingTime(DateTime dateTime)
        {
            return _timeZone.IsDaylightSavingTime(dateTime);
        }

        public bool IsDaylightSavingTime(DateTimeOffset dateTimeOffset)
        {
            return _timeZone.IsDaylightSavingTime(dateTimeOffset);
        }

        public bool IsInvalidTime(DateTime dateTime)
        {
            return _timeZone.IsInvalidTime(dateTime);
        }

        /// <summary>
        /// A null other throws when its _timeZone is read.
        /// </summary>
        public bool HasSameRules(TimeZoneId other)
        {
            return TimeZoneHelper.HasSameRules(_timeZone, other._timeZone);
        }

        #region Equality

        public bool Equals(TimeZoneId other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Equality is by id alone, ordinal and case-sensitive. Two ids with identical rules
            // are not equal; use HasSameRules for that. This matches GetHashCode, which also uses
            // only the id.
            return string.Equals(_id, other._id);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact same runtime type, so an instance of a subclass never equals a
            // plain TimeZoneId with the same id.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TimeZoneId) obj);
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        #endregion
    }
}
