using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core.Utilities;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// To be used for JSON serialization only
    /// </summary>
    [JsonObject (MemberSerialization.Fields)]
    public class ThreeDayTest : StructuredTest
    {
        public const int NumberOfDays = 3;

        private const int MaxWindowSize = 5;

        protected List<Day> Days;

        /// <summary>
        /// Needed by Json.Net
        /// </summary>
        [JsonConstructor]
        public ThreeDayTest() : base()
        {
            TestType = StructuredTestType.ThreeDay;
        }

        /// <summary>
        /// Creates a new ThreeDayTest.
        /// </summary>
        public ThreeDayTest (DateTimeWrapper startDate, string startDateText, Core.Time breakfastTime, Core.Time lunchTime,
                             Core.Time dinnerTime, Core.Time bedTime, StructuredTestReminderType reminderType, StructuredTestStatus status) :
            base(startDate, startDateText, breakfastTime, lunchTime, dinnerTime, bedTime, reminderType, StructuredTestType.ThreeDay, status)
        {}

        public virtual void SetDays (List<Day> days)
        {
            Days = days;
        }

        public virtual IEnumerable<Day> GetDays()
        {
            return Days;
        }

        /// <summary>
        /// Return the day with the given day number
        /// </summary>
        public virtual Day GetDay (int dayNumber)
        {
            return Days.FirstOrDefault (day => day.GetDayNumber() == dayNumber);
        }

        /// <summary>
        /// Return false if any day isn't complete
        /// </summary>
        public virtual bool IsCompleted()
        {
            // With NumberOfDays at 3, "more than 2" means every day is both completed and locked;
            // a day that is completed but not locked does not count.
            return GetCompletedDayCount() > 2;
        }

        public virtual int GetCompletedDayCount()
        {
            return Days.Count (day => day.IsCompleted() && day.IsLocked());
        }

        /// <summary>
        /// Counts the amount of days that have at least one entry.
        /// Locked or not.
        /// </summary>
        public virtual int GetDaysWithEntriesCount()
        {
            return Days.Count (day => day.HasLogBookEntries());
        }

        public virtual bool IsTodayBeyondTestEndDate()
        {
            DateTimeWrapper now = DateTimeWrapper.Now;

            // The test ends MaxWindowSize days after breakfast time on the start date, e.g. a
            // start date with breakfast at 07:30 runs until 07:30 five days later, so it ends
            // later than the three test days alone would.
            DateTimeWrapper testBreakFastDate = new DateTimeWrapper(
                StartDate.Year, StartDate.Month, StartDate.DayOfMonth,
                BreakfastTime.Hours, BreakfastTime.Minutes, 0).Add(TimeSpan.FromDays(MaxWindowSize));

            return (now.After(testBreakFastDate));
        }
        
        /// <summary>
        /// Returns all the entries for all the days in ascending order.
        /// </summary>
        public virtual IEnumerable<LogBookEntry> GetAllEntries()
        {
            // Materialised with ToList so callers can filter or sort without enumerating the days
            // again; the order holds across day boundaries because it is by timestamp, not by day.
            return Days.SelectMany(day => day.GetEntries()).OrderBy(e => e.Timestamp).ToList();
        }

        /// <summary>
        /// Returns all the "pre" entries for all the days in ascending order.
        /// </summary>
        public virtual IEnumerable<LogBookEntry> GetPreEntries()
        {
            return GetAllEntries().Where(lbe => lbe.IsPreEvent());
        }

        /// <summary>
        /// Returns all the "post" entries for all the days in ascending order.
        /// </summary>
        public virtual IEnumerable<LogBookEntry> GetPostEntries()
        {
            return GetAllEntries().Where(lbe => lbe.IsPostEvent());
        }

        public virtual Day GetCurrentDay()
        {
            // Days must be non-empty, otherwise this throws. The scan stops at the first day with
            // no entries, so a gap leaves the current day on the last day before the gap.
            Day currentDay = Days[0];
            //find day with last entry
            foreach (Day day in Days)
            {
                if (day.GetEntries() == null) { break; }
                if (day.GetEntries().Count == 0) { break; }
                currentDay = day;
            }
            if (currentDay.IsLocked()) //go to next day but not past the last day
            {
                // Day numbers are taken as 1-based and matching list position, so Days[n] is the
                // day after day n; a locked final day means there is no current day.
                if (currentDay.GetDayNumber() == NumberOfDays) { return null; }
                else { return Days[currentDay.GetDayNumber()]; }
            }
            else //stay on this day
            {
                return currentDay;
            }
        }

        public virtual DateTimeWrapper GetTimeForType (BgEvent type)
        {
            DateTimeWrapper result = DateTimeWrapper.Now;
            // Event types without a fixed time of day, such as Other, keep the present hour and
            // minute.
            Core.Time time
                = new Core.Time(result.HourOfDay, result.Minute);
            if ((type == BgEvent.BreakfastBefore) || (type == BgEvent.BreakfastAfter))
                time = GetBreakfastTime();
            else if ((type == BgEvent.LunchBefore) || (type == BgEvent.LunchAfter))
                time = GetLunchTime();
            else if ((type == BgEvent.DinnerBefore) || (type == BgEvent.DinnerAfter))
                time = GetDinnerTime();
            else if (type == BgEvent.Bedtime)
                time = GetBedTime();

            result = result.Mutate (hour: time.Hours, minute: time.Minutes);
            return result;
        }

        /// <summary>
        /// Get the day that the entry belongs to
        /// </summary>
        public Day GetDay (LogBookEntry entry)
        {
            // SingleOrDefault throws if two days share an id, so day ids must be unique.
            return Days.SingleOrDefault (d => d.GetId() == entry.DayId);
        }
    }
}
