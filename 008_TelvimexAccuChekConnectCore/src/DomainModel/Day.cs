/*
 * One numbered day of a multi-day test, holding its own id, the id of its test, a day number, a
 * start date, an optional status and its log book entries. All access goes through virtual get and
 * set methods. A day counts as completed once it has five entries, and as locked 22 hours after
 * its date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class Day
    {
        int _testId;
        DateTimeWrapper _date;
        private List<LogBookEntry> Entries = new List<LogBookEntry>();
        protected int DayNumber;

        int _id;
        DayStatus? _status;

        /// <summary>
        /// Constructor for Json.NET. It leaves the ids at 0, the date and status null and the entry
        /// list empty.
        /// </summary>
        [JsonConstructor]
        public Day()
        {
            
        }
        /// <summary>
        /// Chains to the full constructor with id 0, which stays 0 until SetId is called.
        /// </summary>
        public Day(int testId, int dayNumber, DateTimeWrapper date) : this(0, testId, dayNumber, date)
        {
        }

        public Day(int dayId, int testId, int dayNumber, DateTimeWrapper date)
        {
            _id = dayId;
            _testId = testId;
            DayNumber = dayNumber;
            _date = date;
        }

        public virtual int GetId()
        {
            return _id;
        }

        public virtual void SetId(int id)
        {
            _id = id;
        }

        public virtual int GetDayNumber()
        {
            return DayNumber;
        }

        public virtual void SetDayNumber(int dayNumber)
        {
            DayNumber = dayNumber;
        }

        public virtual DateTimeWrapper GetDate()
        {
            return _date;
        }

        public virtual void SetDate(DateTimeWrapper date)
        {
            _date = date;
        }

        public virtual DayStatus? GetStatus()
        {
            return _status;
        }

        public virtual void SetStatus(DayStatus status)
        {
            _status = status;
        }

        public virtual string GetFormattedString()
        {
            return UIDateTimeFormatter.DateTimeWrapperToDateString(_date);
        }

        public virtual int GetTestId()
        {
            return _testId;
        }

        public virtual void SetTestId(int testId)
        {
            _testId = testId;
        }

        /// <summary>
        /// Stores the list reference it is given. With null, IsCompleted returns false, but
        /// HasLogBookEntries and GetEntryByEventType throw.
        /// </summary>
        public virtual void SetEntries(List<LogBookEntry> entries)
        {
            Entries = entries;
        }

        public virtual List<LogBookEntry> GetEntries()
        {
            return Entries;
        }

        public virtual LogBookEntry GetEntryByEventType(BgEvent type)
        {
            // Returns the first entry with that event type, or null if there is none. Later
            // duplicates are ignored.
            return Entries.FirstOrDefault(entry => entry.BgEventValue == type);
        }

        public virtual bool IsCompleted()
        {
            // Needs at least five entries, so a day with four is not completed.
            return Entries != null && Entries.Count >= 5;
        }

        public virtual bool HasLogBookEntries()
        {
            return Entries.Count > 0;
        }

        public virtual bool IsLocked()
        {
            // A day with no date counts as locked. Otherwise it locks once the current time passes
            // the date plus 22 hours, so a date of 08:00 locks after 06:00 the next day.
            return _date == null || DateTimeWrapper.Now.After(_date.Add(TimeSpan.FromHours(22)));
        }

        public virtual void ExtendStartDate()
        {
            // Moves the date forward one day. The date must not be null.
            _date = _date.Add(TimeSpan.FromDays(1));
        }
    }
}
