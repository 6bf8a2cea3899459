/*
 * Keeps health events and exercise types. It can list all or a limited number of each, reset their
 * effects, and add or update entries.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public interface IHealthStateRepository : IRepository
    {
        IEnumerable<HealthEvent> GetAllHealthEvents();

        IEnumerable<HealthEvent> GetHealthEvents(int limit);

        IEnumerable<ExerciseType> GetAllExerciseTypes();

        IEnumerable<ExerciseType> GetExerciseTypes(int limit);

        void ResetEffectsForExercises();

        void ResetEffectsForHealthEvents();

        /// <summary>
        /// Takes a whole collection, whereas the exercise counterpart below takes one ExerciseType
        /// at a time.
        /// </summary>
        void AddNewHealthEventsOrUpdateTimestampsForExistingHealthEvents(IEnumerable<HealthEvent> healthEvents);

        void UpdateAdvisorHealthEvents(IEnumerable<HealthEvent> healthEvents);

        void AddNewExerciseOrUpdateTimestampForExistingExercise(ExerciseType exerciseType);

        void UpdateAdvisorExercises(IEnumerable<ExerciseType> exerciseTypes);
    }
}
