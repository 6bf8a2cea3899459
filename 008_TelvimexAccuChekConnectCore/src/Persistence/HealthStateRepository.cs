/*
 * Reads and writes health events and exercise types that share one SQLite table, where the Type
 * column holds "HEALTH_STATE" or "EXERCISE" and the Title acts as the identity of a row within its
 * type. Reads merge the stored rows with the built-in preset lists, matched by title, so a stored
 * row hides the preset with the same title. Writes either insert unknown titles or refresh the
 * timestamp of existing rows, and the advisor updates also copy a changed Effect. Connections,
 * transactions and single inserts go through the base repository helpers WithConnection,
 * WithinTransaction and Insert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence.Converters;
using Telvimex.AccuChekConnect.Core.Persistence.Model;
using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    /// <summary>The health state repository implementation.</summary>
    public class HealthStateRepository : BaseRepository<HealthStatesExercisesDbItem>, IHealthStateRepository
    {
        /// <summary>The model converter.</summary>
        private readonly HealthStateModelConverter _modelConverter;

        /// <summary>Initializes a new instance of the <see cref="HealthStateRepository" /> class.</summary>
        /// <param name="connectionFactory">
        ///     The database connection factory. Must not be <c>null</c>.
        /// </param>
        /// <param name="modelConverter">
        ///     The model converter. Must not be <c>null</c>.
        /// </param>
        public HealthStateRepository(IDatabaseConnectionFactory connectionFactory, HealthStateModelConverter modelConverter)
            : base(connectionFactory)
        {
            _modelConverter = modelConverter;
        }

        /// <see cref="IHealthStateRepository.GetAllHealthEvents" />
        public IEnumerable<HealthEvent> GetAllHealthEvents()
        {
            return GetHealthEventsInternal(null);
        }

        /// <see cref="IHealthStateRepository.GetHealthEvents" />
        public IEnumerable<HealthEvent> GetHealthEvents(int limit)
        {
            return GetHealthEventsInternal(limit);
        }

        /// <summary>
        /// Orders the result as stored presets first, then presets never stored, then the other
        /// stored events newest first. The limit is applied after this ordering, so presets take
        /// precedence: with two stored presets, four presets in total and a limit of 3, the result
        /// is both stored presets plus the first unstored preset, and no custom events.
        /// </summary>
        private IEnumerable<HealthEvent> GetHealthEventsInternal(int? limit)
        {
            var healthEvents = WithConnection(connection =>
                connection.Table<HealthStatesExercisesDbItem>()
                    .Where(hse => hse.Type == "HEALTH_STATE")
                    .Select(_modelConverter.ConvertEventToDomainModel)
                    .ToArray());

            // Events count as equal when their titles match, so a stored event whose title equals
            // a preset's title is treated as that preset.
            var comparer = Utilities.Equal.Create<HealthEvent>((x, y) => x.Title == y.Title);

            // retrieve DB health events that are not presets
            var filteredHealthEvents = healthEvents.Except(HealthEvent.Presets, comparer).ToList();

            // retrieve DB health events that are presets
            var presetHealthEventsWithEntry = healthEvents.Except(filteredHealthEvents, comparer).ToList();

            // retrieve presets without DB health events
            var presetHealthEventsWithoutEntry = HealthEvent.Presets.Except(healthEvents, comparer).ToList();

            // concatenate: presetHealthEventsWithEntry, presetHealthEventsWithoutEntry, filteredHealthEvents
            // ordered by created timestamp
            var concatenatedHealthEvents = presetHealthEventsWithEntry
                .Concat(presetHealthEventsWithoutEntry)
                .Concat(filteredHealthEvents.OrderByDescending(e => e.Created.TimeInMillisSinceJan1970))
                .ToList();

            // A null limit returns the whole list. A limit of zero or less returns an empty array,
            // and a limit above the count returns everything.
            return limit == null ? concatenatedHealthEvents.ToArray() : concatenatedHealthEvents.Take(limit.Value).ToArray();
        }

        /// <see cref="IHealthStateRepository.GetAllExerciseTypes" />
        public IEnumerable<ExerciseType> GetAllExerciseTypes()
        {
            return GetExerciseTypesInternal(null);
        }

        /// <see cref="IHealthStateRepository.GetExerciseTypes" />
        public IEnumerable<ExerciseType> GetExerciseTypes(int limit)
        {
            return GetExerciseTypesInternal(limit);
        }

        /// <summary>
        /// Unlike health events, stored entries and the unstored presets are sorted together by
        /// Created, newest first, so presets get no fixed position.
        /// </summary>
        private IEnumerable<ExerciseType> GetExerciseTypesInternal(int? limit)
        {
            var exerciseEntries = WithConnection(connection =>
                connection.Table<HealthStatesExercisesDbItem>()
                    .Where(hse => hse.Type == "EXERCISE")
                    .Select(_modelConverter.ConvertExerciseToDomainModel)
                    .ToArray());

            // When there are no stored entries, All is true for every preset, so the full preset
            // list is returned.
            var presetExerciseEntries = ExerciseType.Presets.Where(preset => exerciseEntries.All(entry => entry.Title != preset.Title));

            // OrderByDescending is stable, so on equal timestamps stored entries stay ahead of
            // presets.
            var allExerciseEntries = exerciseEntries.Concat(presetExerciseEntries).OrderByDescending(e => e.Created.TimeInMillisSinceJan1970);

            return limit == null ? allExerciseEntries.ToArray() : allExerciseEntries.Take(limit.Value).ToArray();
        }

        /// <see cref="IHealthStateRepository.ResetEffectsForExercises" />
        public void ResetEffectsForExercises()
        {
            ResetEffectsForType("EXERCISE");
        }

        /// <see cref="IHealthStateRepository.ResetEffectsForHealthEvents" />
        public void ResetEffectsForHealthEvents()
        {
            ResetEffectsForType("HEALTH_STATE");
        }

        /// <summary>
        /// Sets Effect to None on every row of the given type. The SQL runs through Query, whose
        /// returned list is discarded. The two parameters bind to the placeholders in order: effect
        /// first, then type.
        /// </summary>
        private void ResetEffectsForType(String type)
        {
            WithConnection(connection => connection.Query<HealthStatesExercisesDbItem>(
                          "UPDATE HealthStatesExercisesDbItem SET Effect = ? WHERE Type = ?",
                          new object[]
                          {
                              (int) BusinessModelEffect.None,  // sets all to 'no' effect
                              type
                          }));
        }

        /// <see cref="IHealthStateRepository.AddNewExerciseOrUpdateTimestampForExistingExercise" />
        public void AddNewExerciseOrUpdateTimestampForExistingExercise(ExerciseType exercise)
        {
            // Passing ExerciseType.None, or anything with its title, leaves an empty sequence, so
            // the upsert then changes nothing.
            var exerciseToBeSaved =
                new[] { _modelConverter.ConvertToPersistenceModel(exercise) }.Where(
                    e => e.Title != ExerciseType.None.Title);
            UpsertHealthStatesExercises("EXERCISE", exerciseToBeSaved);
        }

        /// <see cref="IHealthStateRepository.AddNewHealthEventsOrUpdateTimestampsForExistingHealthEvents" />
        public void AddNewHealthEventsOrUpdateTimestampsForExistingHealthEvents(IEnumerable<HealthEvent> events)
        {
            var eventsToBeSaved = events.Select(e => _modelConverter.ConvertToPersistenceModel(e));
            UpsertHealthStatesExercises("HEALTH_STATE", eventsToBeSaved);
        }

        /// <summary>
        /// Loads the rows of the type once inside a transaction and matches each incoming item
        /// against them by title. For a match, only the stored row's Timestamp is refreshed and
        /// saved; the incoming item's other fields are ignored. Items inserted in this loop are not
        /// added to items, so two incoming items with the same title are both inserted.
        /// SingleOrDefault throws if two stored rows share a title.
        /// </summary>
        private void UpsertHealthStatesExercises(String eventType, IEnumerable<HealthStatesExercisesDbItem> events)
        {
            WithinTransaction(connection =>
                {
                    var items = connection.Table<HealthStatesExercisesDbItem>().Where(hse => hse.Type == eventType).ToArray();

                    foreach (var item in events)
                    {
                        var itemTitle = item.Title;
                        var result = items.SingleOrDefault(c => c.Title == itemTitle);
                        if (result != null)
                        {
                            result.Timestamp = DateTimeWrapper.Now.TimeInMillisSinceJan1970;
                            connection.Update(result);
                            continue;
                        }
                        item.Timestamp = DateTimeWrapper.Now.TimeInMillisSinceJan1970;
                        connection.Insert(item);
                    }
                });
        }

        /// <see cref="IHealthStateRepository.UpdateAdvisorHealthEvents" />
        public void UpdateAdvisorHealthEvents(IEnumerable<HealthEvent> events)
        {
            // The list ensures conversion happens once, so the insert and update steps see the
            // same objects, including any Timestamp set during insertion.
            var eventsToBeSaved = new List<HealthStatesExercisesDbItem>(events.Select(e => _modelConverter.ConvertToPersistenceModel(e)));

            // Order matters here. New titles are inserted first with their Effect. The update step
            // then finds them with an equal Effect and leaves them alone, and it changes only
            // pre-existing rows whose Effect differs.
            InsertAdvisorHealthStatesExercises(eventsToBeSaved, "HEALTH_STATE");
            UpdateAdvisorHealthStatesExercises(eventsToBeSaved, "HEALTH_STATE");
        }

        /// <see cref="IHealthStateRepository.UpdateAdvisorExercises" />
        public void UpdateAdvisorExercises(IEnumerable<ExerciseType> exerciseTypes)
        {
            var eventsToBeSaved = new List<HealthStatesExercisesDbItem>(exerciseTypes.Select(e => _modelConverter.ConvertToPersistenceModel(e)));

            InsertAdvisorHealthStatesExercises(eventsToBeSaved, "EXERCISE");
            UpdateAdvisorHealthStatesExercises(eventsToBeSaved, "EXERCISE");
        }

        /// <summary>
        /// This reads the existing rows and inserts each new row separately, not inside a single
        /// transaction.
        /// </summary>
        private void InsertAdvisorHealthStatesExercises(IEnumerable<HealthStatesExercisesDbItem> newEvents, String eventType)
        {
            // get existing health states
            var existingItems = GetAllItems(eventType, e => e);

            // filter not existing one
            foreach (var e in newEvents.Except(existingItems, Utilities.Equal.Create<HealthStatesExercisesDbItem>((x, y) => x.Title == y.Title)))
            {
                e.Timestamp = DateTimeWrapper.Now.TimeInMillisSinceJan1970;
                Insert(e);
            }
        }

        private void UpdateAdvisorHealthStatesExercises(IEnumerable<HealthStatesExercisesDbItem> events, String eventType)
        {
            WithinTransaction(connection =>
                {
                    var existingItems = connection.Table<HealthStatesExercisesDbItem>().Where(hse => hse.Type == eventType).ToArray();

                    foreach (var item in events)
                    {
                        var itemTitle = item.Title;
                        var itemEffect = item.Effect;
                        // A row matches only when its title is equal and its Effect differs. Rows
                        // whose Effect already matches keep their old timestamp, and
                        // SingleOrDefault throws if more than one row matches.
                        var result = existingItems.SingleOrDefault(c => c.Title == itemTitle && c.Effect != itemEffect);
                        if (result != null)
                        {
                            result.Timestamp = DateTimeWrapper.Now.TimeInMillisSinceJan1970;
                            result.Effect = item.Effect;
                            connection.Update(result);
                        }
                    }
                });
        }

        /// <summary>
        /// The modelConverter argument maps each row read by GetItemsQuery; the insert step passes
        /// an identity function to get the raw rows.
        /// </summary>
        private IEnumerable<T> GetAllItems<T>(String type, Func<HealthStatesExercisesDbItem, T> modelConverter)
        {
            return WithConnection(connection => GetItemsQuery(connection, type).Select(modelConverter).ToList());
        }

        private TableQuery<HealthStatesExercisesDbItem> GetItemsQuery(SQLiteConnection connection, String type)
        {
            // Rows come newest Timestamp first, an order the title comparison in the insert step
            // does not depend on.
            return connection.Table<HealthStatesExercisesDbItem>().Where(hse => hse.Type == type).OrderByDescending(e => e.Timestamp);
        }
    }
}
