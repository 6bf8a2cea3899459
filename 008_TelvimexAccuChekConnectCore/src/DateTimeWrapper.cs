/*
 * Represents a moment as a wall-clock DateTime paired with the time zone it is read in, and
 * converts to and from milliseconds since the Unix epoch through TimeZoneHelper. Every constructor
 * sets both fields and then, through FixInvalidDateTimeIfNecessary or the same check inline,
 * replaces a wall-clock time that the zone skips with TimeZoneHelper's adjustment. Calendar fields
 * and arithmetic work on the wall-clock value and return new instances, while Before, After,
 * IsSameTime and Subtract compare absolute instants. Equality and hashing compare the zone and the
 * wall-clock value instead.
 */
using System;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core.Json;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.PclSupport;

namespace Telvimex.AccuChekConnect.Core
{
    /*
     * Use DateTimeWrapper for common display and logic. Deals with clocks changing between timezones.
     */
    [JsonObject(MemberSerialization.OptOut)]
    public sealed class DateTimeWrapper : IComparable<DateTimeWrapper>
    {
        /// <summary>
        /// Epoch reference for all millisecond conversions. It is a UTC instant, so wall-clock
        /// times must be converted to UTC before it is subtracted.
        /// </summary>
        private static readonly DateTime Jan_1_1970_Midnight_UTC = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        [JsonProperty]
        [JsonConverter(typeof(TimeZoneIdConverter))]
        private readonly TimeZoneId _timeZone;
        [JsonProperty]
        private DateTime _zonedDateTime;

        public TimeZoneId TimeZone
        {
            get { return _timeZone; }
        }

        public DateTime ZonedDateTime
        {
            get { return _zonedDateTime; }
        }

        public long TimeInMillisSinceJan1970
        {
            get
            {
                // A UTC zone needs no conversion; otherwise the wall-clock value is converted to
                // UTC first. Integer division drops sub-millisecond ticks, e.g. 1970-01-01
                // 00:00:01.5 in UTC gives 1500.
                if (_timeZone.IsUtc)
                {
                    return (_zonedDateTime.Ticks - Jan_1_1970_Midnight_UTC.Ticks) / TimeSpan.TicksPerMillisecond;
                }

                return (TimeZoneHelper.ConvertTimeToUtc (_zonedDateTime, _timeZone).Ticks -
                        Jan_1_1970_Midnight_UTC.Ticks) / TimeSpan.TicksPerMillisecond;
            }
        }

        public int Year
        {
            get { return _zonedDateTime.Year; }
        }

        public int DayOfYear
        {
            get { return _zonedDateTime.DayOfYear; }
        }

        public int Month
        {
            get { return _zonedDateTime.Month; }
        }

        public int DayOfMonth
        {
            get { return _zonedDateTime.Day; }
        }

        public int DayOfWeek
        {
            get { return (int) _zonedDateTime.DayOfWeek; }
        }

        public int HourOfDay
        {
            get { return _zonedDateTime.Hour; }
        }

        public int Minute
        {
            get { return _zonedDateTime.Minute; }
        }

        public int Second
        {
            get { return _zonedDateTime.Second; }
        }

        public int Millisecond
        {
            get { return _zonedDateTime.Millisecond; }
        }

        /// <summary>
        /// Excluded from serialization, since each Date value itself has a Date and including it
        /// would nest without end. It returns midnight of the same wall-clock day in the same zone.
        /// </summary>
        [JsonIgnore]
        public DateTimeWrapper Date
        {
            get { return new DateTimeWrapper (ZonedDateTime.Date, TimeZone); }
        }

        public static DateTimeWrapper LocalEpoch
        {
            // Midnight of 1 January 1970 on the local wall clock, which is the UTC epoch instant
            // only when the local zone is UTC.
            get { return new DateTimeWrapper (Jan_1_1970_Midnight_UTC.Year, Jan_1_1970_Midnight_UTC.Month, Jan_1_1970_Midnight_UTC.Day); }
        }

        public static DateTimeWrapper Now
        {
            get { return new DateTimeWrapper (SystemTime.Now(), TimeZoneId.Local); }
        }

        private static DateTime UtcNowDateTime
        {
            get { return SystemTime.Now().ToUniversalTime(); }
        }

        public DateTimeWrapper() : this (UtcNowDateTime, TimeZoneId.Local)
        {
        }

        public DateTimeWrapper (long timeInMillisSinceEpoch) : this (timeInMillisSinceEpoch, TimeZoneId.Local)
        {
        }

        public DateTimeWrapper (long timeInMillisSinceEpoch, TimeZoneId timeZone)
        {
            _timeZone = timeZone;
            // The millisecond offset is added to the epoch as a UTC instant and then converted to
            // the zone's wall clock. For example, 3,600,000 gives 01:00 UTC on 1 January 1970,
            // shown as that moment's local time in the zone. A value outside DateTime's range
            // throws ArgumentOutOfRangeException.
            DateTime zoneInvariantTime = new DateTime(Jan_1_1970_Midnight_UTC.Ticks + timeInMillisSinceEpoch * TimeSpan.TicksPerMillisecond, DateTimeKind.Utc);
            _zonedDateTime = GetZonedDateTime(zoneInvariantTime, _timeZone);

            if (timeZone.IsInvalidTime(_zonedDateTime))
            {
                _zonedDateTime = TimeZoneHelper.AdjustInvalidDateTime(_zonedDateTime, _timeZone);
            }
        }

        public DateTimeWrapper(int year, int month, int day) : this(year, month, day, 0, 0, 0)
        {
        }

        public DateTimeWrapper(int year, int month, int day, int hour, int minute) : this(year, month, day, hour, minute, 0)
        {
        }

        public DateTimeWrapper(int year, int month, int day, int hour, int minute, int second) : this(year, month, day, hour, minute, second, 0)
        {
        }

        public DateTimeWrapper(int year, int month, int day, int hour, int minute, int second, int millisecond) : this(year, month, day, hour, minute, second, millisecond, TimeZoneId.Local)
        {
        }

        public DateTimeWrapper(int year, int month, int day, int hour, int minute, int second, int millisecond, TimeZoneId timeZone)
        {
            _timeZone = timeZone;
            // The fields are taken as wall-clock time in the zone, and the Unspecified kind marks
            // that no offset is implied. Out-of-range fields, such as day 30 in February, throw
            // from the DateTime constructor.
            _zonedDateTime = new DateTime (year, month, day, hour, minute, second, millisecond, DateTimeKind.Unspecified);
            FixInvalidDateTimeIfNecessary();
        }

        public DateTimeWrapper (DateTime dateTime, TimeZoneId timeZone)
        {
            _timeZone = timeZone;

            // The input's Kind decides how it is read. A UTC value is converted into the zone, a
            // Local value is accepted only with the local zone and has its kind dropped, and an
            // Unspecified value is taken as already being wall-clock time in the zone.
            switch (dateTime.Kind)
            {
                case DateTimeKind.Utc:
                    _zonedDateTime = GetZonedDateTime (dateTime, timeZone);
                    break;
                case DateTimeKind.Local:
                    if (!Equals (timeZone, TimeZoneId.Local)) {
                        throw new ArgumentException (
                            "The date time specified is local but the time zone is not." );
                    }
                    _zonedDateTime = new DateTime (dateTime.Ticks, DateTimeKind.Unspecified);
                    break;
                case DateTimeKind.Unspecified:
                    _zonedDateTime = dateTime;
                    break;
            }
            FixInvalidDateTimeIfNecessary();
        }

        public DateTimeWrapper(Time time): this(DateTimeUtilities.GetTime(time).TimeInMillisSinceJan1970)
        {
        }

        public static DateTimeWrapper Parse (string dateText)
        {
            // Parsing follows the current culture and keeps only the date, so the result is local
            // midnight of that day and any time in the text is dropped.
            DateTime dateTime = DateTime.Parse (dateText);
            return new DateTimeWrapper (dateTime.Year, dateTime.Month, dateTime.Day);
        }

        private void FixInvalidDateTimeIfNecessary()
        {
            if( _timeZone.IsInvalidTime( _zonedDateTime ) ) {
                _zonedDateTime = TimeZoneHelper.AdjustInvalidDateTime (_zonedDateTime, _timeZone);
            }
        }

        /// <summary>
        /// Replaces only the given fields and keeps the rest and the zone. A combination that is
        /// not a real date, e.g. day 31 applied to a June date, throws.
        /// </summary>
        public DateTimeWrapper Mutate(int? year = null, int? month = null, int? day = null, int? hour = null, int? minute = null, int? second = null, int? millisecond = null)
        {
            return new DateTimeWrapper(
                year ?? ZonedDateTime.Year,
                month ?? ZonedDateTime.Month,
                day ?? ZonedDateTime.Day,
                hour ?? ZonedDateTime.Hour,
                minute ?? ZonedDateTime.Minute,
                second ?? ZonedDateTime.Second,
                millisecond ?? ZonedDateTime.Millisecond,
                TimeZone);
        }

        /// <summary>
        /// Adds to the wall-clock value rather than the instant, so adding a day across a
        /// daylight-saving change keeps the clock time while the elapsed time differs by the shift.
        /// </summary>
        public DateTimeWrapper Add (TimeSpan value)
        {
            return new DateTimeWrapper (ZonedDateTime.Add (value), TimeZone);
        }

        public DateTimeWrapper Add (Time timeToAdd)
        {
            return Add(TimeSpan.FromMinutes(timeToAdd.TotalMinutes()));
        }

        public DateTimeWrapper AddMonths (int value)
        {
            return new DateTimeWrapper (ZonedDateTime.AddMonths (value), TimeZone);
        }

        public DateTimeWrapper AddDays (int value)
        {
            return new DateTimeWrapper (ZonedDateTime.AddDays (value), TimeZone);
        }

        /// <summary>
        /// Measures the gap between absolute instants, so the zones do not matter: 10:00 UTC minus
        /// 09:00 UTC is one hour in whichever zones the two values are held.
        /// </summary>
        public TimeSpan Subtract (DateTimeWrapper value)
        {
            return TimeSpan.FromMilliseconds (TimeInMillisSinceJan1970 - value.TimeInMillisSinceJan1970);
        }

        public DateTimeWrapper Subtract (TimeSpan value)
        {
            return new DateTimeWrapper (ZonedDateTime.Subtract (value), TimeZone);
        }

        /// <summary>
        /// A null argument makes this method, After and IsSameTime return false.
        /// </summary>
        public bool Before (DateTimeWrapper otherWrapper)
        {
            return (otherWrapper != null) && (TimeInMillisSinceJan1970 < otherWrapper.TimeInMillisSinceJan1970);
        }

        public bool After (DateTimeWrapper otherWrapper)
        {
            return (otherWrapper != null) && (TimeInMillisSinceJan1970 > otherWrapper.TimeInMillisSinceJan1970);
        }

		public bool IsSameTime (DateTimeWrapper other)
        {
            return (other != null) && (TimeInMillisSinceJan1970 == other.TimeInMillisSinceJan1970);
        }

        /// <summary>
        /// Compares the instants of each value's own midnight, so the same calendar date in two
        /// zones with different offsets is not the same date.
        /// </summary>
        public bool IsSameDate (DateTimeWrapper other)
        {
            return (other != null) &&
                    (Date.TimeInMillisSinceJan1970 == other.Date.TimeInMillisSinceJan1970);
        }

        /**
         * Returns a new calendar with the same absolute time in millis but represented in a different time zone.
         */
        public DateTimeWrapper ToTimeZone(TimeZoneId newTimeZone)
        {
            return new DateTimeWrapper (TimeZoneHelper.ConvertTime (_zonedDateTime, _timeZone, newTimeZone), newTimeZone);
        }
            
        /// <summary>
        /// Minutes since wall-clock midnight, e.g. 13:45 gives 825.
        /// </summary>
        public int AsMinutes ()
        {
            return HourOfDay * 60 + Minute;
        }

        public override string ToString ()
        {
            return _zonedDateTime.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Compares the zone and the wall-clock value, not the instant, so the same moment held in
        /// two different zones is not equal even though IsSameTime is true.
        /// </summary>
        public bool Equals (DateTimeWrapper other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return _timeZone.Equals (other._timeZone) && _zonedDateTime.Equals (other._zonedDateTime);
        }

        public override bool Equals (object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is DateTimeWrapper && Equals ((DateTimeWrapper)obj);
        }

        /// <summary>
        /// Equal values give 0 and earlier instants give -1; every other case, including a null
        /// argument, gives 1.
        /// </summary>
        public int CompareTo (DateTimeWrapper other)
        {
            if( Equals(other) ) {
                return 0;
            }

            if( Before(other) ) {
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Combines the same two fields that Equals compares, so equal values hash alike.
        /// </summary>
        public override int GetHashCode ()
        {
            return (_timeZone.GetHashCode () * 397) ^ _zonedDateTime.GetHashCode ();
        }

        private static DateTime GetZonedDateTime(DateTime utcDateTime, TimeZoneId timeZone)
        {
            if( utcDateTime.Kind != DateTimeKind.Utc ) {
                throw new ArgumentException( "DateTime must be in UTC format to convert to specified time zone." );
            }

            return TimeZoneHelper.ConvertTimeFromUtc (utcDateTime, timeZone);
        }
    }
}
