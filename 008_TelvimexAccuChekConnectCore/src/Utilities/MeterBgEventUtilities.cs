/*
 * Works out which BgEvent a logbook entry from a meter should carry. It first asks the active
 * structured test for an automatic flag, preferring the active three-day test over the one from
 * GetActiveTestingInPairsTest. If that flag doesn't contradict a specific meal flag from the
 * meter, it is written onto the entry with the matching test day and test type, and kept only if
 * the entry then passes entry and test validation. Otherwise those entry fields are cleared and
 * the meter's context flag is mapped directly. Flags left unmapped are resolved from the most
 * recent metered pre-meal entry, or from the entry's clock time against the meal times in the user
 * settings. All members are static and hold no state, and the passed entry is the only object
 * changed.
 */
namespace Telvimex.AccuChekConnect.Core.Utilities
{
    using System.Linq;
    using Telvimex.AccuChekConnect.Core.DomainModel;
    using Telvimex.AccuChekConnect.Core.Extensions;
    using Telvimex.AccuChekConnect.Core.Persistence;
    using Telvimex.AccuChekConnect.Localization.Errors;
    using Logging;
    using PclSupport;

    /// <summary>
    /// The meter bg event utilities.
    /// </summary>
    public class MeterBgEventUtilities
    {
        /// <summary>
        /// The static get bg event type and associate if structured.
        /// </summary>
        /// <param name="entry">
        /// The entry.
        /// </param>
        /// <param name="bgFlag">
        /// The bg flag.
        /// </param>
        /// <param name="logBookRepository">
        /// The log book repository.
        /// </param>
        /// <param name="settings">
        /// The settings.
        /// </param>
        /// <param name="structuredTestRepository">
        /// The structured test repository.
        /// </param>
        /// <param name="threeDayLogic">
        /// The three day logic.
        /// </param>
        /// <param name="tipLogic">
        /// The tip logic.
        /// </param>
        /// <returns>
        /// The <see cref="BgEvent"/>.
        /// </returns>
        public static BgEvent GetBgEventTypeAndAssociateIfStructured(
            LogBookEntry entry,
            MeterReading.ContextFlag? bgFlag,
            ILogBookEntryRepository logBookRepository,
            IUserSettings settings,
            IStructuredTestRepository structuredTestRepository,
            IThreeDayTestLogic threeDayLogic,
            ITipTestLogic tipLogic)
        {
            // The same timestamp feeds the log line, the implicit check against the previous meter
            // entry and the clock-time comparison at the end.
            var entryTimeStamp = entry.Timestamp;
            Logger.Log<MeterBgEventUtilities>(
                "getBgEventType |" + bgFlag + "| Entry time: " + entryTimeStamp);

            // The cast gives both sides of ?? a common type. When both kinds of test are active
            // the three-day test wins, and when neither is, activeTest is null and the structured
            // step yields None.
            StructuredTest activeTest = (StructuredTest) structuredTestRepository.GetActiveThreeDayTest() ??
                                        structuredTestRepository.GetActiveTestingInPairsTest();

            // tbgEventType is reused at the end to hold the time-based result, so its value here
            // only matters inside the following block.
            var tbgEventType = GetStructuredTestBgEventFlag(activeTest, entry, bgFlag);

            // A structured flag is dropped when the meter carried a specific meal flag and the
            // structured choice is a different meal-type event; for example, meter BeforeLunch
            // with a structured BreakfastBefore skips this block, and the reading is labelled
            // LunchBefore below.
            if (tbgEventType != BgEvent.None &&
                !IsOverwritingSpecificMealFlag(tbgEventType, bgFlag))
            {
                // The flag and day are written onto the entry before IsValidStructuredTestBgEvent
                // checks that entry, and they are undone below if the check fails.
                entry.BgEventValue = tbgEventType;

                if (activeTest != null)
                {
                    // Type selects which logic looks up the test day; any type other than ThreeDay
                    // is cast to TipTest.
                    var matchingDay = activeTest.Type == StructuredTestType.ThreeDay
                                          ? threeDayLogic.GetDayForThreeDayEvent(entry, (ThreeDayTest)activeTest)
                                          : tipLogic.GetDayForTipEvent(entry, (TipTest)activeTest);

                    // With no matching day, DayId and StructuredTestType keep whatever they held,
                    // while BgEventValue already holds the structured flag.
                    if (matchingDay != null)
                    {
                        entry.DayId = matchingDay.GetId();
                        entry.StructuredTestType = activeTest.Type;
                    }
                }

                // Validation runs even when no day matched, so a rejected entry reaches the reset
                // below.
                if (IsValidStructuredTestBgEvent(entry, activeTest, threeDayLogic, tipLogic))
                {
                    return tbgEventType;
                }

                // The fields are set to empty values rather than to what the entry held before the
                // call, and control then falls through to the plain meter-flag mapping.
                entry.DayId = null;
                entry.BgEventValue = BgEvent.None;
                entry.StructuredTestType = StructuredTestType.None;
            }

            // Without a meter flag no time-based guess is made and the result is None.
            if (!bgFlag.HasValue)
            {
                return BgEvent.None;
            }
            if (bgFlag.Value == MeterReading.ContextFlag.Fasting)
            {
                return BgEvent.Fasting;
            }
            if (bgFlag.Value == MeterReading.ContextFlag.Bedtime)
            {
                return BgEvent.Bedtime;
            }
            // Casual and Other both map to BgEvent.Other.
            if (bgFlag.Value == MeterReading.ContextFlag.Casual)
            {
                return BgEvent.Other;
            }
            // An explicit None from the meter also stops here, so neither the implicit nor the
            // time-of-day inference runs for it.
            if (bgFlag.Value == MeterReading.ContextFlag.None)
            {
                return BgEvent.None;
            }

            if (bgFlag.Value == MeterReading.ContextFlag.BeforeBreakfast)
            {
                return BgEvent.BreakfastBefore;
            }

            if (bgFlag.Value == MeterReading.ContextFlag.AfterBreakfast)
            {
                return BgEvent.BreakfastAfter;
            }

            if (bgFlag.Value == MeterReading.ContextFlag.BeforeLunch)
            {
                return BgEvent.LunchBefore;
            }

            if (bgFlag.Value == MeterReading.ContextFlag.AfterLunch)
            {
                return BgEvent.LunchAfter;
            }

            if (bgFlag.Value == MeterReading.ContextFlag.BeforeDinner)
            {
                return BgEvent.DinnerBefore;
            }

            if (bgFlag.Value == MeterReading.ContextFlag.AfterDinner)
            {
                return BgEvent.DinnerAfter;
            }

            if (bgFlag.Value == MeterReading.ContextFlag.Other)
            {
                return BgEvent.Other;
            }

            if (bgFlag.Value == MeterReading.ContextFlag.BeforeSnack)
            {
                return BgEvent.SnackBefore;
            }

            if (bgFlag.Value == MeterReading.ContextFlag.AfterSnack)
            {
                return BgEvent.SnackAfter;
            }

            // BeforeMeal, AfterMeal, CorruptMeterReading, ReservedForFutureUse and any other value
            // without a branch above reach this point, and BeforeMeal is the only one treated as a
            // generic before-meal reading.
            bool isGenericMeal = bgFlag.Value == MeterReading.ContextFlag.BeforeMeal;

            // A generic before-meal reading skips the implicit pairing with an earlier pre-meal
            // entry. Every other remaining flag tries that pairing first and falls back to clock
            // time with beforeMeal false.
            if (!isGenericMeal)
            {
                // Check implicit
                BgEvent implicitFlag = GetImplicitBgEventFlag(entryTimeStamp, logBookRepository, false);
                // None here means there was no pairable pre-meal entry, so the clock-time rule
                // decides.
                if (implicitFlag != BgEvent.None)
                {
                    return implicitFlag;
                }
            }

            // Each meal time from settings is turned into milliseconds via
            // DateTimeUtilities.GetTime, so GetExplicitBgEventFlag can compare it with the entry's
            // clock time.
            tbgEventType = GetExplicitBgEventFlag(entryTimeStamp, isGenericMeal,
                DateTimeUtilities.GetTime(settings.BreakfastTime.Hours, settings.BreakfastTime.Minutes)
                    .TimeInMillisSinceJan1970,
                DateTimeUtilities.GetTime(settings.LunchTime.Hours, settings.LunchTime.Minutes)
                    .TimeInMillisSinceJan1970, DateTimeUtilities.GetTime(
                settings.DinnerTime.Hours, settings.DinnerTime.Minutes).TimeInMillisSinceJan1970);

            return tbgEventType;
        }

        /// <summary>
        /// Returns true when the meter named a specific before or after meal or snack, and the
        /// structured selection is a meal-type event other than that one. The caller then drops the
        /// structured selection so the meter's own flag wins.
        /// </summary>
        private static bool IsOverwritingSpecificMealFlag(BgEvent selection, MeterReading.ContextFlag? meterReadingFlag)
        {
            // A missing meter flag, or a structured selection such as Fasting or Other that
            // IsMealFlag rejects, never counts as overwriting.
            if (!meterReadingFlag.HasValue || !IsMealFlag(selection))
            {
                return false;
            }

            // Only these eight specific flags can conflict, and generic flags such as BeforeMeal
            // fall through to false. For example, meter AfterSnack with selection Bedtime gives
            // true, because Bedtime passes IsMealFlag and differs from SnackAfter.
            switch (meterReadingFlag.Value)
            {
                case MeterReading.ContextFlag.BeforeBreakfast:
                    return selection != BgEvent.BreakfastBefore;
                case MeterReading.ContextFlag.AfterBreakfast:
                    return selection != BgEvent.BreakfastAfter;
                case MeterReading.ContextFlag.BeforeLunch:
                    return selection != BgEvent.LunchBefore;
                case MeterReading.ContextFlag.AfterLunch:
                    return selection != BgEvent.LunchAfter;
                case MeterReading.ContextFlag.BeforeDinner:
                    return selection != BgEvent.DinnerBefore;
                case MeterReading.ContextFlag.AfterDinner:
                    return selection != BgEvent.DinnerAfter;
                case MeterReading.ContextFlag.BeforeSnack:
                    return selection != BgEvent.SnackBefore;
                case MeterReading.ContextFlag.AfterSnack:
                    return selection != BgEvent.SnackAfter;
            }

            return false;
        }

        /// <summary>
        /// Bedtime counts as meal-type here, so a structured Bedtime selection can be overruled by
        /// a specific meal flag from the meter.
        /// </summary>
        private static bool IsMealFlag(BgEvent bgEvent)
        {
            return bgEvent == BgEvent.BreakfastBefore || bgEvent == BgEvent.BreakfastAfter
                   || bgEvent == BgEvent.LunchBefore || bgEvent == BgEvent.LunchAfter
                   || bgEvent == BgEvent.DinnerBefore || bgEvent == BgEvent.DinnerAfter
                   || bgEvent == BgEvent.Bedtime || bgEvent == BgEvent.SnackBefore
                   || bgEvent == BgEvent.SnackAfter;
        }

        /// <summary>
        /// The get implicit bg event flag.
        /// </summary>
        /// <param name="entryTimeStamp">
        /// The entry time stamp.
        /// </param>
        /// <param name="logBookRepository">
        /// The log book repository.
        /// </param>
        /// <param name="skipOneHourLimit">
        /// The skip one hour limit.
        /// </param>
        /// <returns>
        /// The <see cref="BgEvent"/>.
        /// </returns>
        private static BgEvent GetImplicitBgEventFlag(DateTimeWrapper entryTimeStamp, ILogBookEntryRepository logBookRepository, bool skipOneHourLimit)
        {
            // The result stays None unless every check below holds: a most recent meter entry
            // exists, it has a timestamp, it is a pre-meal event, and it lies in the allowed time
            // range of this entry.
            var bgEventFlag = BgEvent.None;
            long entryTime = entryTimeStamp.TimeInMillisSinceJan1970;

            // Only the single most recent meter entry is considered; earlier pre-meal readings are
            // never paired.
            var lastEntry = logBookRepository.GetMostRecentEntryFromMeter();

            if (lastEntry != null)
            {
                var lastEntryTimestamp = lastEntry.Timestamp;

                if (lastEntryTimestamp != null)
                {
                    Logger.Log<MeterBgEventUtilities>("Matching Entry time: " + lastEntryTimestamp);

                    if (lastEntry.IsPreMealEvent(false))
                    {
                        Logger.Log<MeterBgEventUtilities>("LAST METERED ENTRY HAD PRE MEAL FLAG AND IS WITHIN 3 HOURS");
                        // skipOneHourLimit is passed through unchanged, and the only caller in
                        // this class passes false.
                        if (DateTimeUtilities.IsInTimeRange(
                                lastEntryTimestamp.TimeInMillisSinceJan1970, entryTime, skipOneHourLimit))
                        {
                            // A previous event other than the three meal-before events maps to
                            // None, so the reading stays unpaired.
                            bgEventFlag = GetPostEventForEntry(lastEntry);
                        }
                    }
                }
            }

            return bgEventFlag;
        }

        /// <summary>
        /// The get explicit bg event flag.
        /// </summary>
        /// <param name="entryTime">
        /// The entry time.
        /// </param>
        /// <param name="beforeMeal">
        /// The before meal.
        /// </param>
        /// <param name="breakfastTimeInMillis">
        /// The breakfast time in millis.
        /// </param>
        /// <param name="lunchTimeInMillis">
        /// The lunch time in millis.
        /// </param>
        /// <param name="dinnerTimeInMillis">
        /// The dinner time in millis.
        /// </param>
        /// <returns>
        /// The <see cref="BgEvent"/>.
        /// </returns>
        private static BgEvent GetExplicitBgEventFlag(DateTimeWrapper entryTime, bool beforeMeal, long breakfastTimeInMillis, long lunchTimeInMillis, long dinnerTimeInMillis)
        {
            BgEvent bgEventFlag;

            // The entry is moved to the local time zone before its hour, minute and second are
            // read, so the comparison uses local wall-clock time.
            var entryDateTimezoned = entryTime.ToTimeZone(TimeZoneId.Local);

            // Copying only hour, minute and second onto DateTimeWrapper.LocalEpoch drops the date
            // and milliseconds, leaving a time of day in milliseconds to compare with the
            // meal-time values.
            long entryTimeInMillis =
                DateTimeWrapper.LocalEpoch.Mutate(
                    hour: entryDateTimezoned.HourOfDay, minute: entryDateTimezoned.Minute,
                    second: entryDateTimezoned.Second).TimeInMillisSinceJan1970;

            // A generic before-meal reading picks the meal whose time is nearest in either
            // direction. With meals at 07:00, 12:00 and 18:00, an entry at 15:30 is 8.5 h, 3.5 h
            // and 2.5 h away, which gives DinnerBefore.
            if (beforeMeal)
            {
                // Find the closest
                var breakDiff = System.Math.Abs(entryTimeInMillis - breakfastTimeInMillis);
                var lunchDiff = System.Math.Abs(entryTimeInMillis - lunchTimeInMillis);
                var dinnerDiff = System.Math.Abs(entryTimeInMillis - dinnerTimeInMillis);

                // maxValue holds the smallest difference seen so far. The strict less-than tests
                // make a tie keep the earlier meal, so 09:30 (2.5 h from both breakfast and lunch)
                // gives BreakfastBefore.
                var maxValue = breakDiff;
                bgEventFlag = BgEvent.BreakfastBefore;

                if (lunchDiff < maxValue)
                {
                    maxValue = lunchDiff;
                    bgEventFlag = BgEvent.LunchBefore;
                }

                if (dinnerDiff < maxValue)
                {
                    bgEventFlag = BgEvent.DinnerBefore;
                }
            }
            else
            {
                // Find the closest

                bgEventFlag = BgEvent.BreakfastAfter;
                // An entry earlier than all three meal times is treated as following the latest
                // meal of the day; with the times above, 05:00 gives DinnerAfter.
                if (entryTimeInMillis < breakfastTimeInMillis && entryTimeInMillis < lunchTimeInMillis
                    && entryTimeInMillis < dinnerTimeInMillis)
                {
                    long max = System.Math.Max(
                        breakfastTimeInMillis, System.Math.Max(lunchTimeInMillis, dinnerTimeInMillis));

                    // If two meal times share the maximum, breakfast is checked first, then lunch.
                    if (max == breakfastTimeInMillis)
                    {
                        bgEventFlag = BgEvent.BreakfastAfter;
                    }
                    else if (max == lunchTimeInMillis)
                    {
                        bgEventFlag = BgEvent.LunchAfter;
                    }
                    else
                    {
                        bgEventFlag = BgEvent.DinnerAfter;
                    }
                }
                else
                {
                    // Otherwise the meal with the smallest positive gap before the entry is
                    // chosen. minSoFar starts at 0 and only breakfast raises it from there, so the
                    // default BreakfastAfter stands when no meal time is strictly earlier, as for
                    // an entry exactly at 07:00.
                    long minSoFar = 0L;

                    if (entryTimeInMillis > breakfastTimeInMillis)
                    {
                        bgEventFlag = BgEvent.BreakfastAfter;
                        minSoFar = entryTimeInMillis - breakfastTimeInMillis;
                    }

                    // Example at 13:00: breakfast gives a 6 h gap, lunch a 1 h gap that replaces
                    // it, and dinner at 18:00 has not passed, so the result is LunchAfter.
                    if (entryTimeInMillis > lunchTimeInMillis)
                    {
                        long otberBreakDiff = entryTimeInMillis - lunchTimeInMillis;

                        if (otberBreakDiff < minSoFar)
                        {
                            minSoFar = otberBreakDiff;
                            bgEventFlag = BgEvent.LunchAfter;
                        }
                    }

                    // Dinner wins only with a gap strictly smaller than minSoFar; at 20:00 its 2 h
                    // gap beats lunch's 8 h and gives DinnerAfter.
                    if (entryTimeInMillis > dinnerTimeInMillis && entryTimeInMillis - dinnerTimeInMillis < minSoFar)
                    {
                        bgEventFlag = BgEvent.DinnerAfter;
                    }
                }
            }

            return bgEventFlag;
        }

        /// <summary>
        /// The get post event for entry.
        /// </summary>
        /// <param name="entry">
        /// The entry.
        /// </param>
        /// <returns>
        /// The <see cref="BgEvent"/>.
        /// </returns>
        private static BgEvent GetPostEventForEntry(LogBookEntry entry)
        {
            // Maps the three meal-before events to their after events. Every other value gives
            // None, which the caller reads as no implicit flag.
            switch (entry.BgEventValue)
            {
                case BgEvent.BreakfastBefore:
                    return BgEvent.BreakfastAfter;
                case BgEvent.LunchBefore:
                    return BgEvent.LunchAfter;
                case BgEvent.DinnerBefore:
                    return BgEvent.DinnerAfter;
                default:
                    return BgEvent.None;
            }
        }

        /// <summary>
        /// The get structured test bg event flag.
        /// </summary>
        /// <param name="activeTest">
        /// The active test.
        /// </param>
        /// <param name="logbookEntry">
        /// The logbook entry.
        /// </param>
        /// <param name="bgFlag">
        /// The bg flag.
        /// </param>
        /// <returns>
        /// The <see cref="BgEvent"/>.
        /// </returns>
        private static BgEvent GetStructuredTestBgEventFlag(StructuredTest activeTest, LogBookEntry logbookEntry, MeterReading.ContextFlag? bgFlag)
        {
            Logger.Log<MeterBgEventUtilities>("ST: LOOKING FOR STRUCTURED TEST FLAG");

            var structuredTestAutomaticFlag = BgEvent.None;

            // With no active test there is no automatic flag, and the caller goes straight to the
            // meter-flag mapping.
            if (activeTest == null)
            {
                Logger.Log<MeterBgEventUtilities>("ST: NO ACTIVE STRUCTURED TEST, RETURNING");
                return structuredTestAutomaticFlag;
            }

            Logger.Log<MeterBgEventUtilities>("ST: ACTIVE STRUCTURED TEST");

            // A meter flag of None counts as absent, so it lands in the else branch below and sets
            // isNoneOrCorruptOrReserved.
            var isExplicitFlagPresent = bgFlag.HasValue && bgFlag.Value != MeterReading.ContextFlag.None;
            var isMeal = false;
            var isDinner = false;
            var isCasual = false;
            var isFasting = false;
            var isBedtime = false;
            var isNoneOrCorruptOrReserved = false;
            var isSnackOrOther = false;

            // The meter flag is reduced to category booleans, which StructuredTestAutoFlagLogic
            // receives together with the test and the entry.
            if (isExplicitFlagPresent)
            {
                Logger.Log<MeterBgEventUtilities>("ST: isExplicitFlagPresent = true");

                switch (bgFlag.Value)
                {
                    case MeterReading.ContextFlag.BeforeMeal:

                    case MeterReading.ContextFlag.BeforeBreakfast:

                    case MeterReading.ContextFlag.BeforeLunch:

                    case MeterReading.ContextFlag.BeforeDinner:
                        isMeal = true;
                        break;

                    // Every after-meal flag, including AfterMeal, AfterBreakfast and AfterLunch,
                    // sets isDinner.
                    case MeterReading.ContextFlag.AfterMeal:

                    case MeterReading.ContextFlag.AfterBreakfast:

                    case MeterReading.ContextFlag.AfterLunch:

                    case MeterReading.ContextFlag.AfterDinner:
                        isDinner = true;
                        break;

                    case MeterReading.ContextFlag.Casual:
                        isCasual = true;
                        break;
                    case MeterReading.ContextFlag.Fasting:
                        isFasting = true;
                        break;
                    case MeterReading.ContextFlag.Bedtime:
                        isBedtime = true;
                        break;
                    // Corrupt and reserved readings are grouped with an absent flag.
                    case MeterReading.ContextFlag.CorruptMeterReading:

                    case MeterReading.ContextFlag.ReservedForFutureUse:

                    case MeterReading.ContextFlag.None:
                        isNoneOrCorruptOrReserved = true;
                        break;

                    // Other and both snack flags share one category.
                    case MeterReading.ContextFlag.Other:

                    case MeterReading.ContextFlag.BeforeSnack:

                    case MeterReading.ContextFlag.AfterSnack:
                        isSnackOrOther = true;
                        break;
                }
            }
            else
            {
                Logger.Log<MeterBgEventUtilities>("ST: isExplicitFlagPresent = false, defaulting to isNone = true");
                isNoneOrCorruptOrReserved = true;
            }

            // A completed three-day test yields None, so no entry is auto-flagged for it.
            if (activeTest is ThreeDayTest)
            {
                var test = (ThreeDayTest)activeTest;
                if (test.IsCompleted())
                {
                    return structuredTestAutomaticFlag;
                }

                structuredTestAutomaticFlag = StructuredTestAutoFlagLogic.GetThreeDayTestFlag(
                    test,
                    logbookEntry,
                    isExplicitFlagPresent,
                    isMeal,
                    isDinner,
                    isCasual,
                    isFasting,
                    isBedtime,
                    isNoneOrCorruptOrReserved,
                    isSnackOrOther);
            }
            else if (activeTest is TipTest)
            {
                Logger.Log<MeterBgEventUtilities>("ST: TIP TEST");

                var test = (TipTest)activeTest;
                var pair = test.GetCurrentPair();

                // No flag is proposed when the TipTest is completed, has no current pair, or its
                // current pair is locked.
                if (test.IsCompleted() || pair == null || pair.IsLocked())
                {
                    return structuredTestAutomaticFlag;
                }

                structuredTestAutomaticFlag = StructuredTestAutoFlagLogic.GetTipTestFlag(
                    test,
                    logbookEntry,
                    isExplicitFlagPresent,
                    isMeal,
                    isDinner,
                    isCasual,
                    isFasting,
                    isBedtime,
                    isNoneOrCorruptOrReserved,
                    isSnackOrOther);
            }

            // Any other StructuredTest subtype also yields None.
            return structuredTestAutomaticFlag;
        }

        /// <summary>
        /// The entry's own validation must pass first; on failure every error is logged and false
        /// is returned without consulting the test rules.
        /// </summary>
        private static bool IsValidStructuredTestBgEvent(LogBookEntry logbookEntry, StructuredTest test, IThreeDayTestLogic threeDayTestLogic, ITipTestLogic tipTestLogic)
        {
            // ToList runs Validate's sequence once, so Any and the logging loop work on the same
            // materialised errors.
            var entryValidation = logbookEntry.Validate(false).ToList();
            if (entryValidation.Any())
            {
                foreach (var error in entryValidation)
                {
                    Logger.Log<MeterBgEventUtilities>(error);
                }

                return false;
            }

            // includeInTest is true and editing false here, so the test-specific rules always run
            // for this path.
            return ValidateStructuredTest(logbookEntry, true, test, false, threeDayTestLogic, tipTestLogic);
        }

        /// <summary>
        /// With includeInTest false the entry is accepted unchecked. Otherwise a null test or a
        /// BgValue without HasBgValue fails, each logged with its error resource, and in all other
        /// cases the test-specific logic decides.
        /// </summary>
        private static bool ValidateStructuredTest(LogBookEntry entry, bool includeInTest, StructuredTest test, bool editing, IThreeDayTestLogic threeDayTestLogic, ITipTestLogic tipTestLogic)
        {
            var isValid = true;

            if (includeInTest)
            {
                if (test == null)
                {
                    Logger.Log<MeterBgEventUtilities>(ErrorResources.ErrorEntryInvalidTest);
                    isValid = false;
                }
                else if (!entry.BgValue.HasBgValue)
                {
                    Logger.Log<MeterBgEventUtilities>(ErrorResources.ErrorEntryTestRequiresBgValue);
                    isValid = false;
                }
                else
                {
                    isValid = CheckIfValidInTest(entry, test, editing, threeDayTestLogic, tipTestLogic);
                }
            }

            return isValid;
        }

        private static bool CheckIfValidInTest(LogBookEntry entry, StructuredTest test, bool editing, IThreeDayTestLogic threeDayTestLogic, ITipTestLogic tipTestLogic)
        {
            var now = DateTimeWrapper.Now;
            if (test is ThreeDayTest)
            {
                // Valid only when the result of ValidateEntry IsEmpty; the current time and the
                // editing flag are passed through.
                return threeDayTestLogic.ValidateEntry(now, entry, editing, (ThreeDayTest)test).IsEmpty();
            }

            if (test is TipTest)
            {
                return tipTestLogic.ValidateEntry(now, entry, editing, (TipTest)test).IsEmpty();
            }

            // A test that is neither a ThreeDayTest nor a TipTest is rejected.
            return false;
        }
    }
}
