namespace Telvimex.AccuChekConnect.Core.Persistence.Converters
{
    using DomainModel;
    using Model;

    /// <summary>
    /// Provides methods for transferring data between health state entries and their database representation.
    /// </summary>
    public class HealthStateModelConverter
    {
        /// <summary>
        /// Converts a given domain model representing a health event to database model representation.
        /// </summary>
        /// <param name="event">Health state information as domain model</param>
        /// <returns>Health state information as database model</returns>
        public HealthStatesExercisesDbItem ConvertToPersistenceModel(HealthEvent @event)
        {
            // Health states and exercise types share one table and are told apart only by the Type
            // string, so this literal must stay different from the exercise one. No Id is set; the
            // row's key is left at its default.
            return new HealthStatesExercisesDbItem
                       {
                           Title = @event.Title,
                           Type = "HEALTH_STATE",
                           Timestamp = @event.Created.TimeInMillisSinceJan1970,
                           Effect = @event.Effect
                       };
        }

        /// <summary>
        /// Converts a given model representing a health event as defined by the persistence layer into its equivalent
        /// domain model representation.
        /// </summary>
        /// <param name="item">Database representation of a health event</param>
        /// <returns>Domain model representation</returns>
        public HealthEvent ConvertEventToDomainModel(HealthStatesExercisesDbItem item)
        {
            // The Type column is not checked; the caller must pass only rows written as health
            // states.
            return new HealthEvent
                       {
                           Created = new DateTimeWrapper(item.Timestamp),
                           Effect = item.Effect,
                           Title = item.Title
                       };
        }

        /// <summary>
        /// Converts a given domain model representing an exercise to database model representation.
        /// </summary>
        /// <param name="exercise">Exercise information as domain model</param>
        /// <returns>Exercise information as database model</returns>
        public HealthStatesExercisesDbItem ConvertToPersistenceModel(ExerciseType exercise)
        {
            // Uses the same table as health states, with "EXERCISE" as the marker; the creation
            // time is stored in milliseconds since 1970.
            return new HealthStatesExercisesDbItem
            {
                Title = exercise.Title,
                Type = "EXERCISE",
                Timestamp = exercise.Created.TimeInMillisSinceJan1970,
                Effect = exercise.Effect
            };
        }

        /// <summary>
        /// Converts a given model representing an exercise as defined by the persistence layer into its equivalent
        /// domain model representation.
        /// </summary>
        /// <param name="item">Database representation of an exercise</param>
        /// <returns>Domain model representation</returns>
        public ExerciseType ConvertExerciseToDomainModel(HealthStatesExercisesDbItem item)
        {
            // As with health events, the Type column is not checked, so callers must filter rows
            // by type first.
            return new ExerciseType
            {
                Created = new DateTimeWrapper(item.Timestamp),
                Effect = item.Effect,
                Title = item.Title
            };
        }
    }
}
