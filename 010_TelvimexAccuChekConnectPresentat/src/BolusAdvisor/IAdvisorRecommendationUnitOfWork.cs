/*
 * Declares the data access a bolus advisor recommendation relies on. It reads bolus settings, time
 * blocks, the active structured test, health events and exercises. It saves entry times, log book
 * entries, recommendation settings and recommendation actions.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public interface IAdvisorRecommendationUnitOfWork
    {
        BolusSettings GetBolusSettings();

        IEnumerable<TimeBlock> GetTimeBlocks();

        StructuredTest GetActiveStructuredTest();

        IEnumerable<HealthEvent> GetAllHealthEvents();

        IEnumerable<ExerciseType> GetAllExercises();

        EntryTime GetEntryTimeForLogBookEntry(string logBookEntryUuid);

        void SaveEntryTime(EntryTime entryTime);

        void ResetBolusHistory();

        /// <summary>
        /// Returns a list of entries with recommendations, selected using the current time, an
        /// acting time and the current entry's UUID.
        /// </summary>
        List<LogBookEntryWithRecommendation> GetValidBolusHistory(long nowTime, long actingTime, string currentEntryUUID);

        void SaveLogBookEntry(LogBookEntry entry);

        void SaveRecommendationSettings(RecommendationSettings recommendationSettings);

        void SaveRecommendationAction(RecommendationAction recommendationAction);
    }
}
