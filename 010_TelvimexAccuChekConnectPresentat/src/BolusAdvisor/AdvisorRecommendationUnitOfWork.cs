/*
 * Gives the bolus advisor one object that wraps nine repositories and the user settings, and most
 * methods forward directly to a single repository. The save methods for recommendation settings
 * and actions delete the stored record for the same logbook entry before inserting, so each entry
 * keeps one of each. GetValidBolusHistory asks GetWithinRange for entry times using nowTime and an
 * eight-hour span, then sorts them. It drops the current entry, missing or invalid entries,
 * non-bolus insulin slots and rejected fixed-meal entries. It pairs each remaining entry with its
 * stored action and settings, and ScrubInvalidHistory then removes items whose acting window ended
 * before nowTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public class AdvisorRecommendationUnitOfWork : IAdvisorRecommendationUnitOfWork
    {
        readonly ILogBookEntryRepository _logBookEntryRepository;
        readonly IHealthStateRepository _healthStateRepository;
        readonly IEntryTimeRepository _entryTimeRepository;
        readonly IBolusSettingsRepository _bolusSettingsRepository;
        readonly ITimeBlockRepository _timeBlockRepository;
        readonly IRecommendationActionRepository _recommendationActionRepository;
        readonly IRecommendationSettingsRepository _recommendationSettingsRepository;
        readonly IStructuredTestRepository _structuredTestRepository;
        readonly IUserSettings _userSettings;

        public AdvisorRecommendationUnitOfWork(ILogBookEntryRepository logBookEntryRepository, IHealthStateRepository healthStateRepository, IEntryTimeRepository entryTimeRepository, IBolusSettingsRepository bolusSettingsRepository, ITimeBlockRepository timeBlockRepository, IRecommendationActionRepository recommendationActionRepository, IRecommendationSettingsRepository recommendationSettingsRepository, IStructuredTestRepository structuredTestRepository, IUserSettings userSettings)
        {
            _logBookEntryRepository = logBookEntryRepository;
            _healthStateRepository = healthStateRepository;
            _entryTimeRepository = entryTimeRepository;
            _bolusSettingsRepository = bolusSettingsRepository;
            _timeBlockRepository = timeBlockRepository;
            _recommendationActionRepository = recommendationActionRepository;
            _recommendationSettingsRepository = recommendationSettingsRepository;
            _structuredTestRepository = structuredTestRepository;
            _userSettings = userSettings;
        }

        public void SaveLogBookEntry(LogBookEntry entry)
        {
            _logBookEntryRepository.Save(entry);
        }

        public IEnumerable<HealthEvent> GetAllHealthEvents()
        {
            return _healthStateRepository.GetAllHealthEvents();
        }

        public IEnumerable<ExerciseType> GetAllExercises()
        {
            return _healthStateRepository.GetAllExerciseTypes();
        }

        public void SaveRecommendationSettings(RecommendationSettings recommendationSettings)
        {
            // Just ONE for LogBookEntry, no history
            _recommendationSettingsRepository.DeleteRecommendationSettingsForLogBookEntry(recommendationSettings.LogbookEntryUUID);
            // The insert must follow the delete keyed by LogbookEntryUUID; in the reverse order
            // the new row would be deleted with the old one.
            _recommendationSettingsRepository.SaveViaInsert(recommendationSettings);
        }

        public void SaveRecommendationAction(RecommendationAction recommendationAction)
        {
            // Just ONE for LogBookEntry, no history
            // RecommendationAction.LogBookEntryUUID === LogBookEntry.Uuid
            _recommendationActionRepository.DeleteRecommendationActionForLogBookEntry(recommendationAction.LogbookEntryUUID);
            // Same delete-then-insert order as SaveRecommendationSettings, keyed by the action's
            // LogbookEntryUUID.
            _recommendationActionRepository.SaveViaInsert(recommendationAction);
        }

        public BolusSettings GetBolusSettings()
        {
            return _bolusSettingsRepository.GetBolusSettings();
        }

        public IEnumerable<TimeBlock> GetTimeBlocks()
        {
            return _timeBlockRepository.GetTimeBlocks();
        }

        public StructuredTest GetActiveStructuredTest()
        {
            return _structuredTestRepository.GetActiveStructuredTest();
        }

        public EntryTime GetEntryTimeForLogBookEntry(string logBookEntryUuid)
        {
            return _entryTimeRepository.GetEntryTime(logBookEntryUuid);
        }

        public void SaveEntryTime(EntryTime entryTime)
        {
            _entryTimeRepository.Save(entryTime);
        }
        public void ResetBolusHistory()
        {
            _logBookEntryRepository.ResetBolusHistory();
        }

        /// <summary>
        /// nowTime is on the same scale as EntryTime.GetCombinedTime(). actingTime is added to that
        /// value directly, while stored acting times are converted from minutes to milliseconds, so
        /// actingTime is expected in milliseconds. The returned list keeps the sorted entry-time
        /// order.
        /// </summary>
        public List<LogBookEntryWithRecommendation> GetValidBolusHistory(long nowTime, long actingTime, string currentEntryUUID)
        {
            List<EntryTime> entryTimes = _entryTimeRepository.GetWithinRange(nowTime, TimeSpan.FromHours(8.0)).ToList();

            // Sorting relies on EntryTime's own comparison, and the order set here is the order of
            // the returned history.
            entryTimes.Sort();

            Logging.Logger.Log<LogBookEntryRepository>("GetValidBolusHistory - number of entryTimes = " + entryTimes.Count);
            List<LogBookEntryWithRecommendation> history = new List<LogBookEntryWithRecommendation>(entryTimes.Count);

            foreach (EntryTime entryTime in entryTimes)
            {
                // Do not add the entry time to the history which was used to open the advisor.
                if (entryTime.GetEntryUUID().Equals(currentEntryUUID))
                    continue;

                LogBookEntry entry = _logBookEntryRepository.GetEntry(entryTime.GetEntryUUID());

                // An entry that cannot be found (null) or is flagged not valid for recommendation
                // is skipped rather than failing the whole history.
                if (entry == null || !entry.ValidForRecommendation)
                    continue;

                // Entries with no slot id are kept; only an explicit slot other than Bolus
                // excludes an entry.
                if (entry.Insulin.SlotId.HasValue && entry.Insulin.SlotId.Value != InsulinSlotType.Bolus) continue;

                if (!ValidWhenFixedMeal(entry)) continue;

                // Either lookup may return null; a null action makes ScrubInvalidHistory fall back
                // to the caller's actingTime.
                RecommendationAction recommendationAction = _recommendationActionRepository.Get(entry.Uuid);
                RecommendationSettings recommendationSettings = _recommendationSettingsRepository.Get(entry.Uuid);
                LogBookEntryWithRecommendation item = new LogBookEntryWithRecommendation(entry, recommendationAction, recommendationSettings, entryTime);
                history.Add(item);
            }

            ScrubInvalidHistory(history, nowTime, actingTime);

            return history;
        }

        /// <summary>
        /// The loop walks a ToList copy because it removes items from history, and changing the
        /// list being enumerated would throw.
        /// </summary>
        void ScrubInvalidHistory(IList<LogBookEntryWithRecommendation> history, long nowTime, long actingTime)
        {
            foreach (LogBookEntryWithRecommendation item in history.ToList())
            {
                // Items with a stored calc input use that input's own acting time; all others use
                // the caller's actingTime. In both branches an item with no EntryTime is removed.
                if (item.RecommendationAction != null && item.RecommendationAction.CalcInput != null)
                {
                    // The stored acting time is in minutes and becomes milliseconds here. For
                    // example, 240 minutes becomes 14,400,000 ms, and the item is removed when
                    // combined time plus 14,400,000 is below nowTime.
                    long offsetTime = item.RecommendationAction.CalcInput.ActingTime;
                    offsetTime = Convert.ToInt64(TimeSpan.FromMinutes(offsetTime).TotalMilliseconds);

                    if (item.EntryTime == null || item.EntryTime.GetCombinedTime() + offsetTime < nowTime)
                    {
                        history.Remove(item);
                    }
                }
                else if (item.EntryTime == null || item.EntryTime.GetCombinedTime() + actingTime < nowTime)
                {
                    history.Remove(item);
                }
            }
        }

        /// <summary>
        /// Entries that are not fixed meals always pass. A fixed-meal entry is rejected when it is
        /// a meter LO reading or its blood glucose is below the hypo target.
        /// </summary>
        bool ValidWhenFixedMeal(LogBookEntry entry)
        {
            if (!entry.Meal.IsFixedMeal)
                return true;

            return !IsLoMeterReading(entry) && !IsHypoEntry(entry);
        }

        bool IsLoMeterReading(LogBookEntry entry)
        {
            // The LO flag counts only for entries that came from the meter.
            return entry.FromMeter && entry.MeterReading.MeterFlagLO;
        }

        bool IsHypoEntry(LogBookEntry entry)
        {
            // An entry without a blood glucose value is never treated as hypo. Otherwise
            // DomainValue is compared strictly below BgTargetHypo, so a value equal to the target
            // passes.
            return entry.BgValue.HasBgValue && entry.BgValue.DomainValue < _userSettings.BgTargetHypo;
        }
    }
}
