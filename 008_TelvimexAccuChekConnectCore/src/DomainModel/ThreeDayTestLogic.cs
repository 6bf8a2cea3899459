/*
 * Validates blood-glucose log book entries for a three-day structured test. It checks that the
 * event type is allowed and that the timestamp falls in that event's window on a test day. It also
 * checks that the entry keeps the readings in time order, is not a second reading of the same
 * event on a day, and does not push an existing post-meal reading out of its window. The public
 * entry points store the test in _threeDayTest before calling the inherited validation, which
 * calls back into the overrides here, so those overrides depend on that field being set first.
 * Windows are built per day from the configured meal and bed times. A post-meal window is anchored
 * to the actual pre-meal reading when one exists on that day.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Localization.Errors;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// Finds a meal's partner event by stepping one position forward or back in OrderedBgEventList,
    /// where each meal's before and after events sit next to each other.
    /// </summary>
    public class ThreeDayTestLogic : StructuredTestLogic, IThreeDayTestLogic
    {
        // Order of events within a day (used to find adjacent events)
        private static readonly List<BgEvent> OrderedBgEventList = new List<BgEvent>
        {
            BgEvent.BreakfastBefore,
            BgEvent.BreakfastAfter,
            BgEvent.LunchBefore,
            BgEvent.LunchAfter,
            BgEvent.DinnerBefore,
            BgEvent.DinnerAfter,
            BgEvent.Bedtime,
            BgEvent.Fasting,
            BgEvent.Other,
            BgEvent.ExerciseBefore,
            BgEvent.ExerciseAfter,
            BgEvent.HighBg,
            BgEvent.HighBgAfter,
            BgEvent.LowBg,
            BgEvent.LowBgAfter,
            BgEvent.InsulinBefore,
            BgEvent.InsulinAfter,
            BgEvent.None
        };


        /// <summary>
        /// Holds the test under validation; most methods here read it. It is replaced on each call
        /// to ValidateEntry, HasValidTimeRange or GetDayForThreeDayEvent.
        /// </summary>
        private ThreeDayTest _threeDayTest;


        public ThreeDayTestLogic()
        {
            // Only the seven meal and bedtime events plus Other pass ValidateEvent; fasting,
            // exercise, insulin and high or low events are rejected for this test.
            ValidEventTypes = new List<BgEvent>
                {
                    BgEvent.Bedtime,
                    BgEvent.BreakfastAfter,
                    BgEvent.BreakfastBefore,
                    BgEvent.DinnerAfter,
                    BgEvent.DinnerBefore,
                    BgEvent.LunchAfter,
                    BgEvent.LunchBefore,
                    BgEvent.Other
                };
        }


        /// <summary>
        /// Use this overload rather than the inherited one so the overrides below can find the
        /// test; the result is whatever the inherited validation collects.
        /// </summary>
        public IEnumerable<string> ValidateEntry (DateTimeWrapper currentTime, LogBookEntry entry, bool isEditing, ThreeDayTest threeDayTest)
        {
            _threeDayTest = threeDayTest;

            return ValidateEntry (currentTime, entry, isEditing);
        }

        /// <summary>
        /// Runs all three cross-entry checks and collects every message instead of stopping at the
        /// first. Other entries skip the duplicate check, so a day may hold several of them. Only
        /// pre events are checked against their post partner.
        /// </summary>
        public override List<string> ValidateEntryGivenOtherEntries (LogBookEntry entry)
        {
            List<string> errors = new List<string>();

            if (DoesThreeDayEntryOverlap (entry))
                errors.Add (ErrorResources.ErrorEntryThreeDayOutOfOrder);

            if ((entry.BgEventValue != BgEvent.Other) && DoesThreeDayEntryDuplicate (entry))
            {
                errors.Add (ErrorResources.ErrorEntryThreeDayDuplicate);
            }

            if (entry.IsPreEvent() && DoesThreeDayPrePushPost (entry))
            {
                errors.Add (ErrorResources.ErrorEntryChangeInvalidPostWindow);
            }

            return errors;
        }

        /// <summary>
        /// Reports true when placing the entry among the stored entries would put a non-Other
        /// reading later in the list than one with an earlier timestamp. An entry without a day is
        /// never reported.
        /// </summary>
        private bool DoesThreeDayEntryOverlap (LogBookEntry entry)
        {
            bool result = false;

            if (!entry.DayId.HasValue)
            {
                return false;
            }

            // Sorting by epoch milliseconds puts the stored entries in time order, so only the new
            // or edited entry can break that order.
            List<LogBookEntry> entries = _threeDayTest.GetAllEntries().ToList();
            entries.Sort ((x, y) =>
                      x.Timestamp.TimeInMillisSinceJan1970.CompareTo (y.Timestamp.TimeInMillisSinceJan1970));

            int count = entries.Count;
            // When editing, the entry takes its old slot, so its changed timestamp is judged
            // against the neighbours of its original time.
            if (IsEditing) //if we are editing, we want to insert the edited entry in place of the old one
            {
                for (int i = 0; i < entries.Count; i++)
                {
                    LogBookEntry currentEntry = entries[i];
                    if (currentEntry.Id == entry.Id)
                    {
                        entries[i] = entry;
                        break;
                    }
                }
            }
            else //we are adding, so insert it into the list appropriately
            {
                // Places the new entry after the last stored entry from an earlier day number, or
                // from the same day with a smaller BgEvent value, so its position follows the
                // schedule rather than its timestamp. For example, if that last match is at index
                // 2 it goes in at 3. With no match, indexToInsert stays -1 and the entry goes
                // first. Entries whose day cannot be found are ignored for placement.
                int indexToInsert = -1;

                Day entryDay = _threeDayTest.GetDay (entry);

                for (int i = 0; i < count; i++)
                {
                    Day day = _threeDayTest.GetDay (entries[i]);

                    if ((day != null) && (entryDay != null))
                    {
                        if (entryDay.GetDayNumber() > day.GetDayNumber())
                        {
                            indexToInsert = i;
                        }
                        else if (entryDay.GetDayNumber().Equals (day.GetDayNumber())
                            && (entries[i].BgEventValue < entry.BgEventValue))
                        {
                            indexToInsert = i;
                        }
                    }
                }
                entries.Insert (indexToInsert + 1, entry);
            }

            // Compares each non-Other reading with the previous non-Other one in the
            // schedule-ordered list. Equal timestamps pass, and Other and null entries take no
            // part in the comparison.
            DateTimeWrapper startTimeWindow = null;
            foreach (LogBookEntry entryInList in entries)
            {
                if (entryInList != null && entryInList.BgEventValue != BgEvent.Other)
                {
                    if (startTimeWindow == null)
                    {
                        startTimeWindow = entryInList.Timestamp;
                    }
                    else
                    {
                        DateTimeWrapper endOfTimeWindow = entryInList.Timestamp;
                        if (startTimeWindow.After (endOfTimeWindow))
                        {
                            result = true;
                            break;
                        }
                        startTimeWindow = endOfTimeWindow;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// True when another entry with a different Id on the same day has the same event type; an
        /// edited entry is not counted against itself because its Id matches.
        /// </summary>
        private bool DoesThreeDayEntryDuplicate (LogBookEntry entry)
        {
            // get the entries for the day that match the eventType AND isn't the same entry
            return (_threeDayTest.GetAllEntries()
                .Where (anEntry => anEntry.DayId.Equals (entry.DayId))
                .Where (anEntry => anEntry.BgEventValue == entry.BgEventValue)
                .Where (anEntry => anEntry.Id != entry.Id)).Any();

        }

        /// <summary>
        /// Checks that adding or moving a pre event keeps the same day's following event inside its
        /// window. That window is rebuilt from a list holding the new or edited entry, so the pre
        /// reading found there supplies the window start.
        /// </summary>
        private bool DoesThreeDayPrePushPost (LogBookEntry entry)
        {
            List<LogBookEntry> entries = _threeDayTest.GetAllEntries().ToList();

            // Looks up the following event on the same day in the stored entries, such as
            // BreakfastAfter for BreakfastBefore. With no such reading nothing can be pushed out,
            // so the check passes.
            LogBookEntry adjacentEntry = GetAdjacentThreeDayEntry (entries, entry, false);
            if (adjacentEntry == null)
            {
                return false;
            }

            // Six slots, which the code below reads as a start and end pair for each of the three
            // days.
            DateTimeWrapper[] times = new DateTimeWrapper[ThreeDayTest.NumberOfDays * 2];
            if (IsEditing) //if we are editing, we want to insert the edited entry in place of the old one
            {
                for (int i = 0; i < entries.Count; i++)
                {
                    LogBookEntry currentEntry = entries[i];
                    if (currentEntry.Id == entry.Id)
                    {
                        entries[i] = entry;
                        break;
                    }
                }
            }
            else
            {
                // add this to the list, we don't care about ordering since we're just getting the start/end times across whole test
                entries.Add (entry);
            }
            GetThreeDayTimeRanges (adjacentEntry, times, entries);

            // An entry without a day, or with a day the test does not contain, passes.
            int? dayId = entry.DayId;
            if (!dayId.HasValue) { return false; }

            Day day = _threeDayTest.GetDay (entry);
            if (day == null) { return false; }
            int dayNum = day.GetDayNumber();

            // Picks the pair for the entry's day; for example, day 2 reads slots 2 and 3. A post
            // reading before that window's start or after its end is reported, and a null bound is
            // not checked.
            DateTimeWrapper before = times [((dayNum - 1) * 2)];
            DateTimeWrapper after = times [(((dayNum - 1) * 2) + 1)];

            if ((before != null) && before.After (adjacentEntry.Timestamp))
                return true;
            if ((after != null) && after.Before (adjacentEntry.Timestamp))
                return true;

            return false;
        }

        /// <summary>
        /// Returns the first entry in list order on the same day whose event is one position after
        /// the given event in OrderedBgEventList, or one before when pre is true. Returns null when
        /// there is none. Because DayId is compared with Equals, two entries without a day also
        /// count as the same day.
        /// </summary>
        private static LogBookEntry GetAdjacentThreeDayEntry (List<LogBookEntry> entries, LogBookEntry entry, bool pre)
        {
            int insertionModifier = 1;
            if (pre) { insertionModifier = -1; }

            foreach (LogBookEntry currentListEntry in entries)
            {
                int currentListEntryIdx = OrderedBgEventList.IndexOf (currentListEntry.BgEventValue);
                int currentInsertionEntryIdx = OrderedBgEventList.IndexOf (entry.BgEventValue);

                if (currentListEntryIdx == currentInsertionEntryIdx + insertionModifier)
                {
                    if (currentListEntry.DayId.Equals (entry.DayId))
                    {
                        return currentListEntry;
                    }
                }

            }
            return null;
        }

        /// <summary>
        /// Fills result only for the seven meal and bedtime events and leaves it untouched for any
        /// other type. Each branch sets the event's clock time on the start date and spreads it to
        /// one time per day. Pre events and Bedtime then go to SetPreMealTimes. Post events first
        /// take the same day's pre reading when one exists, then go to SetPostMealTimes.
        /// </summary>
        private void GetThreeDayTimeRanges (LogBookEntry entry, DateTimeWrapper[] result, List<LogBookEntry> entries)
        {
            BgEvent eventType = entry.BgEventValue;
            DateTimeWrapper[] entryTimes;
            
            Core.Time breakfast = _threeDayTest.GetBreakfastTime(),
                lunch = _threeDayTest.GetLunchTime(),
                dinner = _threeDayTest.GetDinnerTime(),
                bed = _threeDayTest.GetBedTime();


            if (eventType == BgEvent.BreakfastBefore)
            {
                entryTimes = GetThreeDayEventDate (_threeDayTest.GetStartDate().Mutate (hour: breakfast.Hours, 
                    minute: breakfast.Minutes));
                SetPreMealTimes (entryTimes, result);
            }
            else if (eventType == BgEvent.BreakfastAfter)
            {
                entryTimes = GetThreeDayEventDate (_threeDayTest.GetStartDate().Mutate (hour: breakfast.Hours, 
                    minute: breakfast.Minutes));
                SetTimePreviousEntry (entries, entry, entryTimes);
                SetPostMealTimes (entryTimes, result);
            }
            else if (eventType == BgEvent.LunchBefore)
            {
                entryTimes = GetThreeDayEventDate (_threeDayTest.GetStartDate().Mutate (hour: lunch.Hours, 
                    minute: lunch.Minutes));
                SetPreMealTimes (entryTimes, result);
            }
            else if (eventType == BgEvent.LunchAfter)
            {
                entryTimes = GetThreeDayEventDate (_threeDayTest.GetStartDate().Mutate (hour: lunch.Hours, 
                    minute: lunch.Minutes));
                SetTimePreviousEntry (entries, entry, entryTimes);
                SetPostMealTimes (entryTimes, result);
            }
            else if (eventType == BgEvent.DinnerBefore)
            {
                entryTimes = GetThreeDayEventDate (_threeDayTest.GetStartDate().Mutate (hour: dinner.Hours, 
                    minute: dinner.Minutes));
                SetPreMealTimes (entryTimes, result);
            }
            else if (eventType == BgEvent.DinnerAfter)
            {
                entryTimes = GetThreeDayEventDate (_threeDayTest.GetStartDate().Mutate (hour: dinner.Hours, 
                    minute: dinner.Minutes));
                SetTimePreviousEntry (entries, entry, entryTimes);
                SetPostMealTimes (entryTimes, result);
            }
            else if (eventType == BgEvent.Bedtime)
            {
                entryTimes = GetThreeDayEventDate (_threeDayTest.GetStartDate().Mutate (hour: bed.Hours, 
                    minute: bed.Minutes));
                SetPreMealTimes (entryTimes, result);
            }
        }

        /// <summary>
        /// Returns one time per test day at eventTime's hour and minute, in the order of GetDays. A
        /// day whose date copies as null leaves its slot null.
        /// </summary>
        private DateTimeWrapper[] GetThreeDayEventDate (DateTimeWrapper eventTime)
        {
            DateTimeWrapper[] times = new DateTimeWrapper[ThreeDayTest.NumberOfDays];
            List<Day> days = _threeDayTest.GetDays().ToList();
            for (int i = 0; i < days.Count; i++)
            {
                Day day = days [i];
                int dayOffset = 0; // same day as start

                // Treats an event clock time earlier than breakfast on the same date as the
                // following night. For example, with breakfast at 07:00, a bedtime of 00:30 lands
                // on the calendar day after each test day.
                if (eventTime.Date.Mutate (hour: _threeDayTest.GetBreakfastTime().Hours,
                                                         minute: _threeDayTest.GetBreakfastTime().Minutes)
                         .After (eventTime))
                {
                    dayOffset = 1; //day after day....after breakfast
                }

                DateTimeWrapper calendar = DateTimeUtilities.CopyCalendar (day.GetDate());
                if (calendar != null)
                {
                    // Resets the day's date to midnight, shifts it by the offset, then gives it
                    // the event's hour and minute.
                    calendar = calendar.Mutate (hour: 0, minute: 0).Add (TimeSpan.FromDays (dayOffset));
                    calendar = calendar.Mutate (hour: eventTime.HourOfDay,
                                                              minute: eventTime.Minute);

                    // A result that still falls before the day's own date and time is moved one
                    // day forward.
                    if (calendar.Before (day.GetDate()))
                    {
                        calendar = calendar.Add (TimeSpan.FromDays (1));
                    }
                    times [i] = calendar;
                }
            }

            return times;
        }

        /// <summary>
        /// When the same day has a reading of the preceding event, every slot is set to that
        /// reading truncated to the minute. The post window is then measured from the actual pre
        /// reading, not the scheduled meal time. With none, the scheduled times are kept.
        /// </summary>
        private static void SetTimePreviousEntry (List<LogBookEntry> entries, LogBookEntry entry, DateTimeWrapper[] targetTimes)
        {
            LogBookEntry adjacentEntry = GetAdjacentThreeDayEntry (entries, entry, true);
            if (adjacentEntry != null)
            {
                // just set the window in time range, starttime to the previous entry.
                for (int i = 0; i < targetTimes.Length; i++)
                {
                    targetTimes [i] = adjacentEntry.Timestamp.Mutate (second: 0, millisecond: 0);
                }
            }

        }

        /// <summary>
        /// Only bg events validated by this function.
        /// </summary>
        public override IEnumerable<string> ValidateEvent (LogBookEntry entry)
        {
            if (!ValidEventTypes.Contains (entry.BgEventValue))
            {
                IEnumerable<string> errors = new List<string> { ErrorResources.ErrorEntryInvalidEvent };

                return errors;
            }
            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// True only when ValidateTimeRange returns no message; the test is set first because
        /// ValidateTimeRange reads it.
        /// </summary>
        public bool HasValidTimeRange (LogBookEntry entry, ThreeDayTest test)
        {
            _threeDayTest = test;
            return ValidateTimeRange (entry).IsEmpty();
        }

        /// <summary>
        /// A reading truncated to the minute is valid if it lies inside any day's window, both ends
        /// inclusive, or if some day's window has no start. An invalid reading gets one message
        /// matching its meal and whether it is before or after. Any other event type gets no
        /// message.
        /// </summary>
        public override List<string> ValidateTimeRange (LogBookEntry entry)
        {
            List<string> result = new List<string>();

            DateTimeWrapper[] ranges = GetValidThreeDayTimeRanges (entry);
            bool validTime = false;
            for (int i = 0; i < ranges.Length / 2; i++)
            {
                DateTimeWrapper meterReadingTimestamp = entry.Timestamp.Mutate (second: 0, millisecond: 0);
                DateTimeWrapper startTimeWindow = ranges [2 * i];
                DateTimeWrapper endTimeWindow = ranges [1 + (2 * i)];

                if (!meterReadingTimestamp.Before (startTimeWindow) && !meterReadingTimestamp.After (endTimeWindow))
                {
                    validTime = true;
                }
                else if (startTimeWindow == null)
                {
                    validTime = true;
                }
            }

            if (!validTime)
            {
                if (entry.BgEventValue.Equals (BgEvent.BreakfastBefore))
                {
                    result.Add (ErrorResources.ErrorEntryInvalidTimePreB);
                }
                else if (entry.BgEventValue.Equals (BgEvent.BreakfastAfter))
                {
                    result.Add (ErrorResources.ErrorEntryInvalidTimePostBTdp);
                }
                else if (entry.BgEventValue.Equals (BgEvent.LunchBefore))
                {
                    result.Add (ErrorResources.ErrorEntryInvalidTimePreL);
                }
                else if (entry.BgEventValue.Equals (BgEvent.LunchAfter))
                {
                    result.Add (ErrorResources.ErrorEntryInvalidTimePostLTdp);
                }
                else if (entry.BgEventValue.Equals (BgEvent.DinnerBefore))
                {
                    result.Add (ErrorResources.ErrorEntryInvalidTimePreD);
                }
                else if (entry.BgEventValue.Equals (BgEvent.DinnerAfter))
                {
                    result.Add (ErrorResources.ErrorEntryInvalidTimePostDTdp);
                }
                else if (entry.BgEventValue.Equals (BgEvent.Bedtime))
                {
                    result.Add (ErrorResources.ErrorEntryInvalidTimePreBed);
                }
            }

            return result;
        }

        private DateTimeWrapper[] GetValidThreeDayTimeRanges (LogBookEntry entry)
        {
            DateTimeWrapper[] result = new DateTimeWrapper[ThreeDayTest.NumberOfDays * 2];
            GetThreeDayTimeRanges (entry, result, _threeDayTest.GetAllEntries().ToList());
            return result;
        }

        /// <summary>
        /// Chooses the day whose window strictly contains the timestamp. Failing that, it chooses
        /// the day whose window start is closest in either direction, and ties keep the earlier
        /// day. For example, with starts at 07:00 on days 1 and 2 and a reading at 20:00 on day 1
        /// outside both windows, the gaps are 13 and 11 hours, so day 2 wins. Window pair i maps to
        /// days[i].
        /// </summary>
        public Day GetDayForThreeDayEvent (LogBookEntry entry, ThreeDayTest threeDayTest)
        {
            _threeDayTest = threeDayTest;
            List<Day> days = _threeDayTest.GetDays().ToList();
            Day result = null;

            DateTimeWrapper[] ranges = GetValidThreeDayTimeRanges (entry);
            long minDayDiff = long.MaxValue;
            for (int i = 0; i < ranges.Length / 2; i++)
            {

                DateTimeWrapper startTimeWindow = ranges [2 * i];
                DateTimeWrapper endTimeWindow = ranges [1 + (2 * i)];

                if (entry.Timestamp.After (startTimeWindow) && entry.Timestamp.Before (endTimeWindow))
                {
                    result = days [i];
                    break;
                }
                if (startTimeWindow != null)
                {
                    long MillisToDayBreakfast = System.Math.Abs (entry.Timestamp.TimeInMillisSinceJan1970
                                    - startTimeWindow.TimeInMillisSinceJan1970);
                    if (MillisToDayBreakfast < minDayDiff)
                    {
                        minDayDiff = MillisToDayBreakfast;
                        result = days [i];
                    }
                }
            }

            // check if the entry is other
            if ((result == null) && (entry.BgEventValue == BgEvent.Other))
            {
                result = days [0];
            }
            return result;
        }

        /// <summary>
        /// Returns a start and end set around the entry's own day date. Both stay null when the
        /// entry has no day or its day is not in the test. TestType and EventType are copied from
        /// the test first.
        /// </summary>
        protected internal override DateTimeWrapper[] GetValidEditingTimeRange (LogBookEntry entry)
        {
            DateTimeWrapper[] result = new DateTimeWrapper[2];

            // set static information
            TestType = _threeDayTest.Type;
            EventType = _threeDayTest.GetEventType().Value;

            if (!entry.DayId.HasValue) { return result; }
            Day day = _threeDayTest.GetDay (entry);
            if (day == null) { return result; }
            SetTimeRanges (new [] { day.GetDate() }, result, -1440, 1440);
            return result;
        }

        /// <summary>
        /// An entry without a meter reading passes. Otherwise the reading's measurement context
        /// flag must be allowed to change to the chosen event, or one invalid-event message is
        /// returned.
        /// </summary>
        public override IEnumerable<string> ValidateEntryData (LogBookEntry entry)
        {
            if (entry.MeterReading == null)
            {
                return Enumerable.Empty<string>();
            }

            if (!StructuredTestAutoFlagLogic.CanExplicitFlagChangeTo (entry.MeterReading.MeasurementContextFlag,
                                                                      entry.BgEventValue))
            {
                IEnumerable<string> errors = new List<string> { ErrorResources.ErrorEntryInvalidEvent };

                return errors;
            }
            return Enumerable.Empty<string>();
        }
    }

}
