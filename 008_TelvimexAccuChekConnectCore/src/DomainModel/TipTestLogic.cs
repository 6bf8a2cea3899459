/*
 * Validates log book entries that are being added to or edited in a paired test, checking them
 * against the test's pair structure and time windows. ValidateEntry (the overload taking a
 * TipTest) and HasValidTimeRange store the test in _tipTest, which most checks here read
 * afterwards, so one of them must run before the other overrides are used. ValidateEntry also
 * rebuilds the allowed BG event types before delegating to the inherited overload. The structure
 * checks find the entry's predecessor through EventPair.GetPreviousOrLastEntry and test pre/post
 * ordering, overlap, fullness and type changes. The time checks fill a two-slot start/end window,
 * left null where no window applies, and test the entry's clock time against it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Localization.Errors;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    public class TipTestLogic : StructuredTestLogic, ITipTestLogic
    {
        /// <summary>
        /// Used only in the editing branch of IsTipInvalidType, to load the stored copy of an entry
        /// so that a change of event type can be detected.
        /// </summary>
        private readonly ILogBookEntryRepository _logBookEntryRepository;

        /// <summary>
        /// Set by ValidateEntry and HasValidTimeRange and kept between calls; no method here clears
        /// it.
        /// </summary>
        private TipTest _tipTest;

        public TipTestLogic(ILogBookEntryRepository logBookEntryRepository)
        {
            this._logBookEntryRepository = logBookEntryRepository;
        }

        private void SetValidEventTypesBasedOnCurrentTipTest()
        {
            // Rebuilt from scratch on each call. Other is always allowed, and each event type adds
            // its own pre/post pair of BG events.
            ValidEventTypes = new List<BgEvent>();
            // .Value throws if the test has no event type, so one must be set before validation.
            StructuredTestEventType testEventType = _tipTest.GetEventType().Value;
            ValidEventTypes.Add(BgEvent.Other);
            switch (testEventType)
            {
                case StructuredTestEventType.MEAL:
                    string tipMealSubType = _tipTest.GetEventSubtype();
                    // Subtypes are compared with localized resource strings. A subtype that
                    // matches none of them breaks out of the switch, leaving only Other allowed.
                    if (tipMealSubType.Equals(AppResources.LogbookEntryMealAddEvent_Breakfast))
                    {
                        ValidEventTypes.Add(BgEvent.BreakfastBefore);
                        ValidEventTypes.Add(BgEvent.BreakfastAfter);
                        return;
                    }
                    if (tipMealSubType.Equals(AppResources.LogbookEntryMealAddEvent_Lunch))
                    {
                        ValidEventTypes.Add(BgEvent.LunchBefore);
                        ValidEventTypes.Add(BgEvent.LunchAfter);
                        return;
                    }
                    if (tipMealSubType.Equals(AppResources.LogbookEntryMealAddEvent_Dinner))
                    {
                        ValidEventTypes.Add(BgEvent.DinnerBefore);
                        ValidEventTypes.Add(BgEvent.DinnerAfter);
                        return;
                    }
                    if (tipMealSubType.Equals(AppResources.LogbookEntryMealAddEvent_Bedtime))
                    {
                        // The Bedtime subtype pairs a Bedtime pre entry with a Fasting post entry.
                        ValidEventTypes.Add(BgEvent.Bedtime);
                        ValidEventTypes.Add(BgEvent.Fasting);
                        return;
                    }
                    break;
                case StructuredTestEventType.EXERCISE:
                    ValidEventTypes.Add(BgEvent.ExerciseBefore);
                    ValidEventTypes.Add(BgEvent.ExerciseAfter);
                    return;
                case StructuredTestEventType.HIGH_BG:
                    ValidEventTypes.Add(BgEvent.HighBg);
                    ValidEventTypes.Add(BgEvent.HighBgAfter);
                    return;
                case StructuredTestEventType.LOW_BG:
                    ValidEventTypes.Add(BgEvent.LowBg);
                    ValidEventTypes.Add(BgEvent.LowBgAfter);
                    return;
                case StructuredTestEventType.INSULIN:
                    ValidEventTypes.Add(BgEvent.InsulinBefore);
                    ValidEventTypes.Add(BgEvent.InsulinAfter);
                    return;
                default:
                    return;
            }
        }

        public override List<string> ValidateEntryGivenOtherEntries(LogBookEntry entry)
        {
            // Collects every applicable error rather than stopping at the first, so one entry can
            // yield several messages.
            List<string> result = new List<string>();
            if (this.DoesTipEntryOverlap(entry))
            {
                result.Add(ErrorResources.ErrorEntryTipPairsOrder);
            }
            if (this.IsTipAddingPostAndLeavingAnEmptyPre(entry))
            {
                result.Add(ErrorResources.ErrorTipPostWithNoPre);
            }
            if (this.IsTipInvalidType(entry))
            {
                result.Add(ErrorResources.ErrorEntryTipOnePairLimit);
            }
            // Only an edited pre entry can push its pair's existing post entry outside its window.
            if (base.IsEditing && entry.IsTiPPreEvent() && this.DoesTipPrePushPost(entry))
            {
                result.Add(ErrorResources.ErrorEntryChangeInvalidPostWindow);
            }
            // When adding, a filled seventh post slot means the test has no room left.
            // GetFinalEntry needs seven pairs to exist.
            if (!IsEditing && GetFinalEntry() != null)
            {
                result.Add(ErrorResources.ErrorEntryTipFull);
            }
            return result;
        }

        /// <summary>
        /// Get the last LogBookEntry in the tip test, else null.
        /// </summary>
        /// <returns>The final LogBookEntry or null.</returns>
        private LogBookEntry GetFinalEntry()
        {
            // Index 6 is the seventh pair, and ElementAt throws when fewer pairs exist.
            return _tipTest.GetEventPairs().ElementAt(6).GetPostEventEntry();
        }

        /// <summary>
        /// Makes sure that the entry has a valid time range.
        /// </summary>
        /// <param name="entry">The LogBookEntry to check.</param>
        /// <returns>True if the entry has a valid time, with or without overlaps. False otherwise.</returns>
        public bool HasValidTimeRange(LogBookEntry entry, TipTest test)
        {
            // Stores the test as a side effect, so later calls on this instance also use it.
            _tipTest = test;
            return this.ValidateTimeRange(entry).IsEmpty();
        }

        /// <summary>
        /// Get a list of errors for a TiP entry.
        /// </summary>
        /// <param name="entry">The entry to validate.</param>
        /// <returns>A list of validation errors.</returns>
        public override List<string> ValidateTimeRange(LogBookEntry entry)
        {
            var errors = new List<string>();
            DateTimeWrapper[] timeRange = GetValidTipTimeRange(entry);


            // CheckTimeWindows returns true when the entry lies outside the window. With no window
            // (a null start) no error is added. Exercise, high BG, low BG and insulin pre events
            // have no case in the switch, so they never produce a time error here.
            if (CheckTimeWindows(timeRange[0], timeRange[1], entry.Timestamp))
            {
                switch (entry.BgEventValue)
                {
                    case BgEvent.BreakfastBefore:
                        errors.Add(ErrorResources.ErrorEntryInvalidTimePreB);
                        break;
                    case BgEvent.BreakfastAfter:
                        errors.Add(ErrorResources.ErrorEntryInvalidTimePostBTip);
                        break;
                    case BgEvent.LunchBefore:
                        errors.Add(ErrorResources.ErrorEntryInvalidTimePreL);
                        break;
                    case BgEvent.LunchAfter:
                        errors.Add(ErrorResources.ErrorEntryInvalidTimePostLTip);
                        break;
                    case BgEvent.DinnerBefore:
                        errors.Add(ErrorResources.ErrorEntryInvalidTimePreD);
                        break;
                    case BgEvent.DinnerAfter:
                        errors.Add(ErrorResources.ErrorEntryInvalidTimePostDTip);
                        break;
                    case BgEvent.Bedtime:
                        errors.Add(ErrorResources.ErrorEntryInvalidTimePreBed);
                        break;
                    case BgEvent.Fasting:
                        errors.Add(ErrorResources.ErrorEntryInvalidTimePostFast);
                        break;
                    case BgEvent.ExerciseAfter:
                        errors.Add(ErrorResources.ErrorEntryInvalidTimePostE);
                        break;
                    case BgEvent.HighBgAfter:
                        errors.Add(ErrorResources.ErrorEntryInvalidTimePostHb);
                        break;
                    case BgEvent.LowBgAfter:
                        errors.Add(ErrorResources.ErrorEntryInvalidTimePostLb);
                        break;
                    case BgEvent.InsulinAfter:
                        errors.Add(ErrorResources.ErrorEntryInvalidTimePostI);
                        break;
                }
            }
            return errors;
        }

        private bool CheckTimeWindows(DateTimeWrapper preTime, DateTimeWrapper postTime, DateTimeWrapper eventTime)
        {
            if (preTime == null)
            {
                return false;
            }
            DateTimeWrapper startTime = preTime;
            // Moves the entry's hour and minute onto the start's date, and the end onto the
            // start's month and day, so the comparison works on clock times.
            DateTimeWrapper startIgnore = startTime.Mutate(null, null, null, eventTime.HourOfDay, eventTime.Minute, null, null);
            DateTimeWrapper endTime = postTime.Mutate(null, preTime.Month, preTime.DayOfMonth, null, null, null, null);
            // An end before the start means the window crosses midnight. For a 22:00–02:00 window,
            // 23:00 and 01:00 are not both before 22:00 and after 02:00, so they are inside; 12:00
            // is both, so it is outside.
            if (endTime.Before(startTime))
            {
                return startIgnore.Before(startTime) && startIgnore.After(endTime);
            }
            // Normal window, e.g. 08:00–10:00: 07:30 is before the start and 10:30 is after the
            // end, so both are reported as outside.
            return startIgnore.After(endTime) || startIgnore.Before(startTime);
        }

        public IEnumerable<string> ValidateEntry(DateTimeWrapper currentTime, LogBookEntry entry, bool isEditing, TipTest tipTest)
        {
            // Sets the test and the allowed event types before delegating, since ValidateEvent and
            // the other overrides here read both.
            this._tipTest = tipTest;
            SetValidEventTypesBasedOnCurrentTipTest();
            return ValidateEntry(currentTime, entry, isEditing);
        }

        public override IEnumerable<string> ValidateEvent(LogBookEntry entry)
        {
            IEnumerable<string> result;
            // Uses the list built by SetValidEventTypesBasedOnCurrentTipTest. Any event other than
            // the test's pre/post pair or Other yields a single error.
            if (!this.ValidEventTypes.Contains(entry.BgEventValue))
            {
                List<string> errors = new List<string>
                {
                    ErrorResources.ErrorEntryInvalidTipEvent
                };
                result = errors;
            }
            else
            {
                result = Enumerable.Empty<string>();
            }
            return result;
        }

        /// <summary>
        /// Get a list of DateTimes that mark the bounds of a the valid time range for a TiP
        /// test given a certain time and entry.  If the entry belongs to a new TiP,
        /// the standard TiP entry time ranges are used.
        /// </summary>
        /// <param name="entry">The log entry that is being validated.</param>
        /// <returns>The list of result ranges.</returns>
        private DateTimeWrapper[] GetValidTipTimeRange(LogBookEntry entry)
        {
            DateTimeWrapper[] result = { null, null };
            List<EventPair> pairs = _tipTest.GetEventPairs().ToList();
            // The predecessor comes from the pairs as currently stored. entriesExist looks only at
            // the first pair's pre slot, and pairs[0] requires at least one pair.
            LogBookEntry previousEntry = EventPair.GetPreviousOrLastEntry(pairs, entry.Id);
            bool entriesExist = pairs[0].GetPreEventEntry() != null;
            GetTipTimeRanges(entry, result, entriesExist, previousEntry);
            return result;
        }

        public Day GetDayForTipEvent(LogBookEntry entry, TipTest tipTest)
        {
            // An EventPair is returned as the Day: the first pair with an empty slot. If every
            // pair is full, an Other entry falls back to the first pair, and any other entry gets
            // null.
            Day result = tipTest.GetEventPairs().FirstOrDefault(pair => pair.GetPreEventEntry() == null || pair.GetPostEventEntry() == null);
            if (result == null && entry.BgEventValue == BgEvent.Other)
            {
                result = tipTest.GetEventPairs().First();
            }
            return result;
        }

        private void GetTipTimeRanges(LogBookEntry entry, DateTimeWrapper[] result, bool eventsExist, LogBookEntry previousEntry)
        {
            // Overwrites the inherited EventType and SubType fields as a side effect.
            EventType = _tipTest.GetEventType().Value;
            SubType = _tipTest.GetEventSubtype();
            switch (EventType)
            {
                case StructuredTestEventType.MEAL:
                    DateTimeWrapper previousEntryTime;
                    DateTimeWrapper entryTime = entry.Timestamp;
                    // Pre meal entries are measured from the test's event time. Post entries are
                    // measured from the previous entry, and only when it has the same DayId;
                    // otherwise no window is set.
                    if (entry.IsTiPPreEvent())
                    {
                        previousEntryTime = new DateTimeWrapper(_tipTest.GetEventTime());
                    }
                    else
                    {
                        if (previousEntry == null || !previousEntry.DayId.Equals(entry.DayId))
                        {
                            return;
                        }
                        previousEntryTime = previousEntry.Timestamp;
                        // Moves the post entry onto the previous entry's month and day.
                        entryTime = entryTime.Mutate(null, previousEntryTime.Month, previousEntryTime.DayOfMonth, null, null, null, null);
                    }
                    // entryTime becomes the reference's clock time on the entry's date, and that
                    // is what the Set...Time helpers receive; the entry's own hour and minute are
                    // not passed on.
                    entryTime = entryTime.Mutate(null, null, null, previousEntryTime.HourOfDay, previousEntryTime.Minute, null, null);
                    // An entry whose event does not match the subtype, such as LunchBefore in a
                    // Breakfast test, falls through every branch and gets no window.
                    if (SubType.Equals(AppResources.LogbookEntryMealAddEvent_Breakfast) && entry.BgEventValue == BgEvent.BreakfastBefore)
                    {
                        SetPreMealTime(entryTime, result);
                        return;
                    }
                    if (SubType.Equals(AppResources.LogbookEntryMealAddEvent_Breakfast) && entry.BgEventValue == BgEvent.BreakfastAfter)
                    {
                        SetPostMealTime(entryTime, result);
                        return;
                    }
                    if (SubType.Equals(AppResources.LogbookEntryMealAddEvent_Lunch) && entry.BgEventValue == BgEvent.LunchBefore)
                    {
                        SetPreMealTime(entryTime, result);
                        return;
                    }
                    if (SubType.Equals(AppResources.LogbookEntryMealAddEvent_Lunch) && entry.BgEventValue == BgEvent.LunchAfter)
                    {
                        SetPostMealTime(entryTime, result);
                        return;
                    }
                    if (SubType.Equals(AppResources.LogbookEntryMealAddEvent_Dinner) && entry.BgEventValue == BgEvent.DinnerBefore)
                    {
                        SetPreMealTime(entryTime, result);
                        return;
                    }
                    if (SubType.Equals(AppResources.LogbookEntryMealAddEvent_Dinner) && entry.BgEventValue == BgEvent.DinnerAfter)
                    {
                        SetPostMealTime(entryTime, result);
                        return;
                    }
                    if (SubType.Equals(AppResources.LogbookEntryMealAddEvent_Bedtime) && entry.BgEventValue == BgEvent.Bedtime)
                    {
                        SetPreBedtimeTime(entryTime, result);
                        return;
                    }
                    if (SubType.Equals(AppResources.LogbookEntryMealAddEvent_Bedtime) && entry.BgEventValue == BgEvent.Fasting)
                    {
                        SetPostFastTime(entryTime, result);
                        return;
                    }
                    return;
                case StructuredTestEventType.EXERCISE:
                    // Non-meal types build a window only for a post entry that follows a pre
                    // entry. Each passes the previous timestamp and its own pair of numbers to
                    // SetTimeRanges: 15 and 360 for exercise, 15 and 240 for high BG, 15 and 60
                    // for low BG, and 30 and 1380 for insulin.
                    if (TipEventWithoutValidTimeRange(entry, eventsExist, previousEntry))
                    {
                        return;
                    }
                    SetTimeRanges(new[]
                    {
                        previousEntry.Timestamp
                    }, result, 15, 360);
                    return;
                case StructuredTestEventType.HIGH_BG:
                    if (TipEventWithoutValidTimeRange(entry, eventsExist, previousEntry))
                    {
                        return;
                    }
                    SetTimeRanges(new[]
                    {
                        previousEntry.Timestamp
                    }, result, 15, 240);
                    return;
                case StructuredTestEventType.LOW_BG:
                    if (TipEventWithoutValidTimeRange(entry, eventsExist, previousEntry))
                    {
                        return;
                    }
                    SetTimeRanges(new[]
                    {
                        previousEntry.Timestamp
                    }, result, 15, 60);
                    return;
                case StructuredTestEventType.INSULIN:
                    if (TipEventWithoutValidTimeRange(entry, eventsExist, previousEntry))
                    {
                        return;
                    }
                    SetTimeRanges(new[]
                    {
                        previousEntry.Timestamp
                    }, result, 30, 1380);
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// See if a Tip event can't have a valid time range.
        /// Valid TiP events either have no previous TiP events, a first pair in progress, or are part of a
        /// later pair in progress.
        /// </summary>
        /// <param name="entry">The log book entry.</param>
        /// <param name="entriesExist">Have we already added events to this TiP?  False if there are no entries in the tip.</param>
        /// <param name="previousEntry">The previous entry.  Null if there was none.</param>
        private bool TipEventWithoutValidTimeRange(LogBookEntry entry, bool entriesExist, LogBookEntry previousEntry)
        {
            // When editing, the previous entry need not be a pre entry; when adding, it must be.
            // For example, adding an exercise post after another post returns true, so no window
            // is built.
            return entry.IsTiPPreEvent() || !entriesExist || previousEntry == null || (!IsEditing && !previousEntry.IsTiPPreEvent());
        }

        private bool DoesTipPrePushPost(LogBookEntry entry)
        {
            bool result = false;
            EventPair pair = _tipTest.GetPairForEntry(entry.Id);
            // Applies only when the edited entry's pair already holds a different post entry;
            // otherwise nothing can be pushed.
            if (pair != null && pair.GetPostEventEntry() != null && pair.GetPostEventEntry().Id != entry.Id)
            {
                LogBookEntry postEntry = pair.GetPostEventEntry();
                DateTimeWrapper[] postTimeRange = { null, null };
                // Recomputes the post entry's window with the edited pre entry as its predecessor
                // and eventsExist forced to true. A post timestamp before the new start or after
                // the new end is flagged.
                this.GetTipTimeRanges(postEntry, postTimeRange, true, entry);
                if (postTimeRange[0] != null && postTimeRange[0].After(postEntry.Timestamp))
                {
                    result = true;
                }
                if (postTimeRange[1] != null && postTimeRange[1].Before(postEntry.Timestamp))
                {
                    result = true;
                }
            }
            return result;
        }

        private bool DoesTipEntryOverlap(LogBookEntry entry)
        {
            bool result = false;
            List<EventPair> pairs = _tipTest.GetEventPairs().ToList();
            LogBookEntry previousEntry = EventPair.GetPreviousOrLastEntry(pairs, entry.Id);
            // Flags a pre/post alternation where the predecessor's time is later than the entry's.
            // Two pre entries or two post entries in a row are left to the other checks.
            if (previousEntry != null && this.IsPreAndPost(previousEntry, entry) && previousEntry.Timestamp.After(entry.Timestamp))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// True only for alternating kinds in either order. An entry that is neither pre nor post,
        /// such as Other, never matches.
        /// </summary>
        protected internal virtual bool IsPreAndPost(LogBookEntry previous, LogBookEntry currentEntry)
        {
            return (previous.IsTiPPostEvent() && currentEntry.IsTiPPreEvent()) || (previous.IsTiPPreEvent() && currentEntry.IsTiPPostEvent());
        }

        /// <summary>
        /// Checks if a tip event is being added after a tip event is already started that
        /// causes the later entry to not have a before it.
        /// </summary>
        /// <param name="entry">The log book entry to be added to check.</param>
        /// <returns>true if there is no pre event for a post event.</returns>
        private bool IsTipAddingPostAndLeavingAnEmptyPre(LogBookEntry entry)
        {
            bool result = false;
            // Applies only when adding. A post entry needs a pre entry directly before it, so a
            // missing predecessor or a post predecessor is an error.
            if (!IsEditing)
            {
                List<EventPair> pairs = _tipTest.GetEventPairs().ToList();
                LogBookEntry previousEntry = EventPair.GetPreviousOrLastEntry(pairs, entry.Id);
                if (entry.IsTiPPostEvent())
                {
                    if (previousEntry == null || previousEntry.IsTiPPostEvent())
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Checks if a tip event is of an invalid type in terms of tip structure.
        /// If an entry is being edited, and it is switched to a new pair in the middle of the test, or
        /// if an entry is added that is a before event when the previous entry in the tip was a before,
        /// return true.
        /// </summary>
        /// <param name="entry">The LogBookEntry to be added/edited.</param>
        /// <returns>True if the entry is invalid.</returns>
        private bool IsTipInvalidType(LogBookEntry entry)
        {
            bool result = false;
            if (base.IsEditing)
            {
                // Compares with the stored copy: any change of BgEventValue on edit is rejected,
                // and an entry not found in the repository passes.
                LogBookEntry originalEntry = this._logBookEntryRepository.GetEntry(entry.Id);
                if (originalEntry != null)
                {
                    bool originalEntryTypeChanged = originalEntry.BgEventValue != entry.BgEventValue;
                    if (originalEntryTypeChanged)
                    {
                        result = true;
                    }

                }
            }
            else
            {
                List<EventPair> pairs = this._tipTest.GetEventPairs().ToList<EventPair>();
                LogBookEntry previousEntry = EventPair.GetPreviousOrLastEntry(pairs, entry.Id);
                // When adding, two pre entries in a row are rejected.
                if (entry.IsTiPPreEvent() && previousEntry != null && previousEntry.IsTiPPreEvent())
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Get a list of DateTimes that mark the bounds of a the valid time range for an entry that
        /// is being edited.  This is a different range than adding new entries to a Tip, because
        /// we need to know how the added entries would impact the time range boundaries.  For new
        /// entries, this should be handled within GetValidTipTimeRange.
        /// </summary>
        protected internal override DateTimeWrapper[] GetValidEditingTimeRange(LogBookEntry entry)
        {
            DateTimeWrapper[] result = { null, null };
            // Also updates the inherited TestType and EventType fields.
            TestType = this._tipTest.Type;
            EventType = this._tipTest.GetEventType().Value;
            List<EventPair> pairs = this._tipTest.GetEventPairs().ToList<EventPair>();
            LogBookEntry previousEntry = EventPair.GetPreviousOrLastEntry(pairs, entry.Id);
            // Only post entries get a window, taken from the previous entry's timestamp with the
            // numbers 0 and 1440. Pre entries, and post entries without a predecessor, return both
            // slots null.
            if (entry.IsTiPPostEvent())
            {
                if (previousEntry == null)
                {
                    return result;
                }
                SetTimeRanges(new[]
                {
                    previousEntry.Timestamp
                }, result, 0, 1440);
            }

            return result;
        }

        /// <summary>
        /// Validate a tip entry that has both a meter reading that holds the 
        /// domain value object.
        /// </summary>
        /// <param name="entry">The log book entry.</param>
        /// <returns>The list of errors.</returns>
        public override IEnumerable<string> ValidateEntryData(LogBookEntry entry)
        {
            // The meter's context flag is checked first. A flag that cannot change to the chosen
            // event returns at once and skips the threshold checks.
            if (entry.MeterReading != null && !StructuredTestAutoFlagLogic.CanExplicitFlagChangeTo(entry.MeterReading.MeasurementContextFlag, entry.BgEventValue))
            {
                return new List<string> {ErrorResources.ErrorEntryInvalidTipEvent};
            }

            // Post entries skip the threshold check; all other entries are compared in mg/dL. For
            // example, with a threshold of 180, a 150 entry in a high BG test fails and a 180
            // entry passes. A test with no event type matches neither branch.
            if (entry.IsTiPPostEvent())
            {
                return Enumerable.Empty<string>();
            }
            else if (this._tipTest.GetEventType() == StructuredTestEventType.HIGH_BG
                     && entry.BgValue.DomainValue.ValueInMgdl() < this._tipTest.GetBgThreshold().ValueInMgdl())
            {
                return new List<string> { ErrorResources.ErrorEntryInvalidBgThresholdHigh };
            }
            else if (this._tipTest.GetEventType() == StructuredTestEventType.LOW_BG
                && entry.BgValue.DomainValue.ValueInMgdl() > this._tipTest.GetBgThreshold().ValueInMgdl())
            {
                return new List<string> { ErrorResources.ErrorEntryInvalidBgThresholdLow };
            }

            return Enumerable.Empty<string>();
        }
    }
}
