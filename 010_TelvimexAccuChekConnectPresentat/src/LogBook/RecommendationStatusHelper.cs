/*
 * Decides whether a log book entry may receive a bolus advice and how much of the advice window
 * remains, combining per-entry times from the entry time repository with the current time from the
 * time keeper. An entry qualifies only if it is a plain meter reading that is also the latest
 * recorded entry, carries no nonzero insulin dose, lies within the window from 15 minutes before
 * to 1 minute after now, and has no earlier recommendation that was acted on. The checks run in a
 * fixed order, and each one returns false as soon as it fails.
 */
using System;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Time;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Core.Utilities.Time;

namespace Telvimex.AccuChekConnect.Presentation.LogBook
{
    public class RecommendationStatusHelper : IRecommendationStatusHelper
    {
        /// <summary>
        /// Length of the advice window after the entry time, shared by the remaining-time
        /// calculation and the range check.
        /// </summary>
        public TimeSpan MinutesInPastAdviceIsValid { get; } = TimeSpan.FromMinutes(15);
        
        private readonly IEntryTimeRepository _entryTimeRepository;
        private readonly ITimeKeeper _timeKeeper;

        /// <summary>
        /// Tolerance for entry times slightly ahead of the current time, such as from a clock
        /// running fast.
        /// </summary>
        private static readonly TimeSpan MinutesInFutureAdviceIsValid = TimeSpan.FromMinutes(1);

        public RecommendationStatusHelper(IEntryTimeRepository entryTimeRepository, ITimeKeeper timeKeeper)
        {
            _entryTimeRepository = entryTimeRepository;
            _timeKeeper = timeKeeper;
        }

        public NowTime GetNowTime()
        {
            return _timeKeeper.GetNow();
        }

        public EntryTime GetEntryTime(LogBookEntry logBookEntry)
        {
            return _entryTimeRepository.GetEntryTime(logBookEntry.Uuid);
        }

        public TimeSpan CalculateRemainingAdviceTime(LogBookEntry logBookEntry)
        {
            var entryTime = GetEntryTime(logBookEntry);
            // An entry with no recorded entry time has no remaining advice time.
            if (entryTime == null) return TimeSpan.Zero;

            var nowTime = new DateTimeWrapper(GetNowTime().Now);
            var entryTimeCombined = new DateTimeWrapper(entryTime.GetCombinedTime());
            // Remaining time is the entry's combined time plus 15 minutes, minus now. For an entry
            // at 10:00 checked at 10:05, the result is 10 minutes. For a check at 10:20, the
            // result is minus 5 minutes, because the value is not clamped at zero.
            var calc = entryTimeCombined.Add(MinutesInPastAdviceIsValid).TimeInMillisSinceJan1970 - nowTime.TimeInMillisSinceJan1970;
            return TimeSpan.FromMilliseconds(calc);
        }

        /// <summary>
        /// Checks if the entry time is within MinutesInPastAdviceIsValid and MinutesInFutureAdviceIsValid
        /// </summary>
        /// <returns>Indicates if the item is between the valid time span </returns>
        public bool IsEntryWithinAdviceTimeRange(EntryTime entryTime, NowTime nowTime)
        {
            return DateTimeUtilities.IsEntryWithinTimeRange(entryTime, nowTime, MinutesInPastAdviceIsValid, MinutesInFutureAdviceIsValid);
        }

        public bool IsEntryForRecommendation(LogBookEntry logBookEntry)
        {
            if (logBookEntry == null || !logBookEntry.FromMeter) return false;

            var reading = logBookEntry.MeterReading;
            // Control-solution readings and readings flagged HI or LO never get advice.
            if (reading.MeterControl || reading.MeterFlagHI || reading.MeterFlagLO) return false;
            // IsLatestReading runs first and returns false when no latest entry time exists, so
            // the lookup below is reached only once one has been found.
            if (!IsLatestReading(logBookEntry)) return false;
            if (!HasValidInsulinStateForAdvice(logBookEntry)) return false;

            EntryTime latestEntryTime = _entryTimeRepository.GetLatestEntryTime();
            var entryTime = GetEntryTime(logBookEntry);

            // Besides matching UUIDs, the entry's combined time must equal that of the latest
            // entry time.
            if (entryTime.GetCombinedTime() != latestEntryTime.GetCombinedTime()) return false;

            NowTime now = _timeKeeper.GetNow();
            if (!IsEntryWithinAdviceTimeRange(entryTime, now)) return false;

            // An existing inject or do-nothing recommendation with insulin actually given, or an eat
            // recommendation whose carbs are anything but UserCanceled, rules out a new advice.
            if (logBookEntry.HasRecommendation)
            {
                var recommendation = logBookEntry.RecommendationAction;
                if ((recommendation.RecType == RecommendationAction.RecommendationType.INJECT || recommendation.RecType == RecommendationAction.RecommendationType.DO_NOTHING)
                    && !recommendation.ActualInsulin.Value.IsZero()) return false;
                if (recommendation.RecType == RecommendationAction.RecommendationType.EAT &&
                    !recommendation.ActualCarbs.Value.EqualTo(RecommendationAction.UserCanceled)) return false;
            }

            return true;
        }

        private bool HasValidInsulinStateForAdvice(LogBookEntry entry)
        {
            // An entry with no insulin or no dose counts as valid; a recorded dose is valid only
            // when it is zero.
            if (entry.Insulin == null || entry.Insulin.Dose == null)
                return true;
            return entry.Insulin.Dose.Value.IsZero();
        }

        private bool IsLatestReading(LogBookEntry logBookEntry)
        {
            EntryTime latestEntryTime = _entryTimeRepository.GetLatestEntryTime();
            if(latestEntryTime == null)return false;
            // The latest entry is identified by UUID, not by timestamp.
            return latestEntryTime.GetEntryUUID() == logBookEntry.Uuid;
        }
    }
}
