/*
 * Stores logbook entries in SQLite and rebuilds them as domain objects together with their related
 * data. A save converts the entry to a database row and writes it inside a transaction. It then
 * copies the row id back onto the entry and passes pictures, the meter reading, notes, medications
 * and health events to the other repositories. Every read that returns entries goes through
 * ConvertToDomainModel, which reloads those related records by the entry's Uuid or Id. Most lists
 * come back newest first by millisecond Timestamp, and some queries leave out entries whose meter
 * reading is flagged MeterControl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence.Converters;
using Telvimex.AccuChekConnect.Core.Persistence.Model;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Core.Presentation.LogBook;
using Telvimex.Logging;
using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    /// <summary>
    /// Connections, transactions, Upsert and delete by id come from the inherited BaseRepository;
    /// the injected repositories own the entry's child records.
    /// </summary>
    public class LogBookEntryRepository : BaseRepository<LogBookEntryDbItem>, ILogBookEntryRepository
    {
        private readonly LogBookEntryModelConverter _modelConverter;
        private readonly IPictureEntryRespository _pictureEntryRespository;
        private readonly IMeterReadingRepository _meterReadingRepository;
        private readonly IRecommendationActionRepository _recommendationActionRepository;
        private readonly IEntryFieldRepository _entryFieldRepository;
        private readonly IEntryTimeRepository _entryTimeRepository;
        private readonly IHealthStateRepository _healthStateRepository;

        public LogBookEntryRepository(IDatabaseConnectionFactory connectionFactory, LogBookEntryModelConverter modelConverter,
            IPictureEntryRespository pictureEntryRespository, IMeterReadingRepository meterReadingRepository,
            IRecommendationActionRepository recommendationActionRepository, IEntryFieldRepository entryFieldRepository, IEntryTimeRepository entryTimeRepository, IHealthStateRepository healthStateRepository)
            : base(connectionFactory)
        {
            _modelConverter = modelConverter;
            _pictureEntryRespository = pictureEntryRespository;
            _meterReadingRepository = meterReadingRepository;
            _recommendationActionRepository = recommendationActionRepository;
            _entryFieldRepository = entryFieldRepository;
            _entryTimeRepository = entryTimeRepository;
            _healthStateRepository = healthStateRepository;
        }

        /// <summary>
        /// Always inserts a new row, even if the entry already has an id.
        /// </summary>
        public int SaveViaInsert(LogBookEntry item)
        {
            return Save(item, true);
        }

        /// <summary>
        /// Goes through Upsert, so an existing row is updated instead of duplicated.
        /// </summary>
        public int Save(LogBookEntry item)
        {
            return Save(item, false);
        }

        /// <summary>
        /// Writes every item on one connection in a single transaction. Unlike Save, it defaults to
        /// a forced insert.
        /// </summary>
        public void SaveAll(IEnumerable<LogBookEntry> items, bool forceInsert = true)
        {
            WithinTransaction(conn =>
            {
                foreach (var item in items)
                {
                    this.Save(item, forceInsert, conn);
                }
            });
        }

        /// <summary>
        /// Gives a single save its own transaction, so the row and its child records are written
        /// together.
        /// </summary>
        private int Save(LogBookEntry item, bool forceInsert)
        {
            return WithinTransaction(conn =>
            {
                return this.Save(item, forceInsert, conn);
            });
        }

        /// <summary>
        /// Runs on a connection the caller supplies, so SaveAll and single saves share one code
        /// path.
        /// </summary>
        private int Save(LogBookEntry item, bool forceInsert, SQLiteConnection conn)
        {
            var dbItem = _modelConverter.ConvertToPersistenceModel(item);
            if (forceInsert)
            {
                // The row has to be written before the child records, because they are keyed by
                // the id it produces.
                conn.Insert(dbItem);
                // The entry's Id is overwritten with the database id, so callers see the id the
                // children were saved under.
                item.Id = dbItem.Id;
            }
            else
                item.Id = Upsert(dbItem);
            _pictureEntryRespository.SavePictures(item.Pictures, item.Id);
            // A reading is saved only when the entry has one. It is saved on its own and not under
            // item.Id.
            if (item.MeterReading != null)
                _meterReadingRepository.Save(item.MeterReading);
            _entryFieldRepository.SaveNotes(item.Notes, item.Id);
            _entryFieldRepository.SaveMedications(item.Medications, item.Id);
            _entryFieldRepository.SaveHealthEvents(item.HealthEvents, item.Id);
            // Health-state bookkeeping is updated from the same health events that were just
            // stored as entry fields.
            _healthStateRepository.AddNewHealthEventsOrUpdateTimestampsForExistingHealthEvents(item.HealthEvents);
            // Requires item.Exercise to be non-null, because its Type is read directly.
            _healthStateRepository.AddNewExerciseOrUpdateTimestampForExistingExercise(item.Exercise.Type);
            return dbItem.Id;
        }

        /// <summary>
        /// Notes, medications and health events are removed before the entry row, all in one
        /// transaction.
        /// </summary>
        public void Delete(LogBookEntry item)
        {
            WithinTransaction(_ =>
            {
                _entryFieldRepository.DeleteNotes(item.Id);
                _entryFieldRepository.DeleteMedications(item.Id);
                _entryFieldRepository.DeleteHealthEvents(item.Id);
                base.Delete(item.Id);
            });
        }

        public LogBookEntry GetEntry(int id)
        {
            // Returns null when no row has this id.
            return WithConnection(connection => connection.Table<LogBookEntryDbItem>().Where(item => item.Id == id).Select(ConvertToDomainModel).FirstOrDefault());
        }

        public LogBookEntry GetEntry(string uuid)
        {
            return WithConnection(connection =>
                connection.Table<LogBookEntryDbItem>().Where(item => item.Uuid == uuid).Select(ConvertToDomainModel)
                    .FirstOrDefault());
        }

        /// <summary>
        /// The filter builds the base query. Results are sorted newest first, then entries from the
        /// meter whose reading is a control measurement are dropped. This assumes every FromMeter
        /// entry has a loaded MeterReading.
        /// </summary>
        public IEnumerable<LogBookEntry> GetByFilter(LogBookFilter filter)
        {
            return
                WithConnection(
                    connection =>
                        filter.GetFilteredLogBookEntries(connection).OrderByDescending(entry => entry.Timestamp)
                            .Select(ConvertToDomainModel)
                            .Where(e => !e.FromMeter || !e.MeterReading.MeterControl)
                            .ToArray());
        }

        public IEnumerable<LogBookEntry> GetAllEntries()
        {
            return WithConnection(connection => connection.Table<LogBookEntryDbItem>().OrderByDescending(entry => entry.Timestamp).Select(ConvertToDomainModel).ToList());
        }

        public IEnumerable<LogBookEntry> Get24HoursOfEntriesFromLatest()
        {
            // With an empty table, an empty sequence is returned rather than null.
            var latest = GetLatestEntryDbItem();
            if (latest == null)
            {
                return Enumerable.Empty<LogBookEntry>();
            }

            // Example: if the latest Timestamp is 1,000,000,000 ms, the window starts at
            // 1,000,000,000 − 86,400,000 = 913,600,000 ms, inclusive.
            var earliestEntryTimestamp = latest.Timestamp - (long)TimeSpan.FromDays(1).TotalMilliseconds;

            return GetEntryDbItemsAfterTimestamp(earliestEntryTimestamp).RemoveControlEntries();
        }

        /// <summary>
        /// A numberOfDays of 1 or less gives today only. A value of 7 starts six days before today,
        /// so the range covers seven calendar days including today.
        /// </summary>
        public IEnumerable<LogBookEntry> GetEntriesForPastNumberOfDays(int numberOfDays)
        {
            DateTimeWrapper startDate = DateTimeWrapper.Now.Date;
            if (numberOfDays > 1)
            {
                startDate = startDate.Subtract(TimeSpan.FromDays(numberOfDays-1));
            }

            return GetEntriesBetweenDates(startDate, DateTimeWrapper.Now.Date);
        }

        public IEnumerable<LogBookEntry> GetEntriesBetweenDates(DateTimeWrapper startDate, DateTimeWrapper endDate)
        {
            var date = WithConnection(
                connection =>
                {
                    // Both bounds are cut to midnight, so only whole days are included.
                    long startTime = startDate.Date.TimeInMillisSinceJan1970;
                    // The end bound is exclusive and falls at the start of the day after endDate.
                    // For example, an endDate of the 3rd includes everything before the 4th.
                    long endTime = endDate.Date.Add(TimeSpan.FromDays(1)).TimeInMillisSinceJan1970;
                    var entriesDateItems = connection.Table<LogBookEntryDbItem>().Where(entry => (entry.Timestamp >= startTime) && (entry.Timestamp < endTime))
                        .OrderByDescending(entry => entry.Timestamp);
                    return entriesDateItems.Select(ConvertToDomainModel).ToList();
                });
            return date.RemoveControlEntries();
        }

        public IEnumerable<LogBookEntry> GetEntriesForDay(int dayId)
        {
            return WithConnection(
                connection => 
                        connection.Table<LogBookEntryDbItem>().Where(entry => entry.DayId == dayId)
                            .OrderByDescending(entry => entry.Timestamp )
                            .Select(ConvertToDomainModel)
                            .ToList());
        }

        /// <summary>
        /// Walks the entry times in the order GetAllEntryTimes gives them and returns the first
        /// entry that has a meter reading. Returns null if none does.
        /// </summary>
        public LogBookEntry GetMostRecentEntryFromMeter()
        {
            var entryTimes = _entryTimeRepository.GetAllEntryTimes();
            foreach (var entryTime in entryTimes)
            {
                var reading = _meterReadingRepository.GetMeterReadingForLogBookEntry(entryTime.GetEntryUUID());
                if (reading != null)
                {
                    return GetEntry(reading.LogBookEntryUuid);
                }
            }
            return null;
        }

        public void UnlinkAllEntriesFromDay(Day day)
        {
            // Detaches every entry of the day and resets its StructuredTestType to None in one
            // statement. The day id is passed as a parameter.
            var query = string.Format("UPDATE LogBookEntryDbItem SET DayId=NULL, StructuredTestType='{0}' WHERE DayId=?", StructuredTestType.None);
            var updatedEntries = WithConnection(c => c.Query<LogBookEntryDbItem>(query, day.GetId()));
            // Empties the in-memory Day as well, so it matches the database.
            day.SetEntries(new List<LogBookEntry>());
        }

        public LogBookEntry GetLatestEntry()
        {
            var item = GetLatestEntryDbItem();
            if (item != null)
            {
                return ConvertToDomainModel(item);
            }
            return null;
        }

        public LogBookEntry GetLatestEntryNotInFuture()
        {
            // Adding one minute lets entries stamped slightly ahead of the current clock still
            // count as "not in future".
            var now = DateTimeWrapper.Now.Add(TimeSpan.FromMinutes(1));
            long nowEpoch = now.TimeInMillisSinceJan1970;
            // Table names and the epoch value are formatted into the SQL. NOT EXISTS skips entries
            // whose linked meter reading is a control measurement, and LIMIT 1 keeps only the
            // newest one.
            var query = string.Format(@"
SELECT DISTINCT l.*
FROM {0} l
WHERE l.Timestamp <= {1} AND NOT EXISTS(SELECT * FROM {2} m WHERE l.Uuid = m.LogBookEntryUuid AND m.MeterControl)
ORDER BY l.Timestamp DESC
LIMIT 1", "LogBookEntryDbItem", nowEpoch, "MeterReadingDbItem");
            var item = WithConnection(connection => connection.Query<LogBookEntryDbItem>(query).FirstOrDefault());
            if (item != null)
            {
                return ConvertToDomainModel(item);
            }
            return null;
        }

        public LogBookEntry GetOldestEntry()
        {
            var item = GetOldestEntryDbItem();
            if (item != null)
            {
                return ConvertToDomainModel(item);
            }
            return null;
        }

        public LogBookEntry GetOldestMeteredLogBookEntryNewerThan(DateTimeWrapper time)
        {
            return
                WithConnection(
                    connection =>
                    {
                        // The bound is inclusive. The FromMeter check runs in memory after
                        // conversion, so earlier non-meter entries are fully converted one by one
                        // until a match is found.
                        long msTime = time.TimeInMillisSinceJan1970;
                        return
                            connection.Table<LogBookEntryDbItem>()
                                .Where(entry => entry.Timestamp >= msTime)
                                .OrderBy(entry => entry.Timestamp)
                                .Select(ConvertToDomainModel)
                                .FirstOrDefault(e => e.FromMeter);
                    });
        }

        public void ResetBolusHistory()
        {
            // Marks every entry in the table as not valid for recommendations, regardless of its
            // date.
            WithConnection(c => c.Query<LogBookEntryDbItem>("UPDATE LogBookEntryDbItem SET ValidForRecommendation = ? ", false));
        }

        private LogBookEntryDbItem GetLatestEntryDbItem()
        {
            return WithConnection(connection => connection.Table<LogBookEntryDbItem>().OrderByDescending(entry => entry.Timestamp).FirstOrDefault());
        }

        private LogBookEntryDbItem GetOldestEntryDbItem()
        {
            return WithConnection(connection => connection.Table<LogBookEntryDbItem>().OrderBy(entry => entry.Timestamp).FirstOrDefault());
        }

        /// <summary>
        /// The bound is inclusive, and the result is fully converted domain entries, newest first.
        /// </summary>
        private IEnumerable<LogBookEntry> GetEntryDbItemsAfterTimestamp(long earliestEntryTimestamp)
        {
            return WithConnection(
                connection => connection.Table<LogBookEntryDbItem>().Where(entry => entry.Timestamp >= earliestEntryTimestamp).OrderByDescending(entry => entry.Timestamp)
                    .Select(ConvertToDomainModel)
                    .ToList());
        }

        private void InsertEntry(LogBookEntryDbItem item)
        {
            WithConnection(c => c.Insert(item));
        }

        private void UpdateEntry(LogBookEntryDbItem item)
        {
            WithConnection(c => c.Update(item));
        }

        /// <summary>
        /// The meter reading and recommendation action are looked up by Uuid, while pictures and
        /// fields are looked up by the database Id. Each converted row therefore costs several
        /// extra queries.
        /// </summary>
        private LogBookEntry ConvertToDomainModel(LogBookEntryDbItem dbItem)
        {
            var model = _modelConverter.ConvertToDomainModel(dbItem);
            model.MeterReading = _meterReadingRepository.GetMeterReadingForLogBookEntry(model.Uuid);
            model.RecommendationAction = _recommendationActionRepository.Get(model.Uuid);
            model.SetPictures(_pictureEntryRespository.GetPicturesByLogBookEntryId(model.Id));
            model.Notes = _entryFieldRepository.GetNotesByLogBookEntryId(model.Id);
            model.HealthEvents = _entryFieldRepository.GetHealthEventsByLogBookEntryId(model.Id);
            model.Medications = _entryFieldRepository.GetMedicationsByLogBookEntryId(model.Id);

            return model;
        }

        /// <summary>
        /// InsertOrReplace keeps each row's own key. Only the rows are written here, not child
        /// records or health state, and ids are not copied back to the entries.
        /// </summary>
        public void InsertAllForUpgrade(IEnumerable<LogBookEntry> items)
        {
            WithinTransaction(connection =>
            {
                foreach (var entry in items)
                {
                    connection.InsertOrReplace(_modelConverter.ConvertToPersistenceModel(entry));
                }
            });
        }
    }
}
