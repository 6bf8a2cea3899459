/*
 * Persists entry times keyed by the logbook entry's uuid. It queries them by uuid, by newest
 * combined time, or by a time window that ends at a given moment.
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
    public class EntryTimeRepository : BaseRepository<EntryTimeDbItem>, IEntryTimeRepository
    {
        private readonly EntryTimeModelConverter _converter;

        public EntryTimeRepository(IDatabaseConnectionFactory connectionFactory, EntryTimeModelConverter converter)
            :
            base(connectionFactory)
        {
            _converter = converter;
        }


        public void Save(EntryTime entryTime)
        {
            // The id that the upsert returns is written back onto the domain object.
            entryTime.SetId(Upsert(_converter.ConvertToPersistenceModel(entryTime)));
        }


        public void Delete(string entryUuid)
        {
            // The lookup goes through the converter, and the database delete uses the converted
            // item's id; nothing is deleted when the lookup yields null.
            var item = GetEntryTime(entryUuid);
            if (item != null)
            {
                WithConnection(connection => connection.Delete<EntryTimeDbItem>(item.GetId()));
            }
        }


        public void ClearEntryTimes()
        {
            WithConnection(connection => connection.DeleteAll<EntryTimeDbItem>());
        }


        public EntryTime GetEntryTime(string logBookEntryUuid)
        {
            return _converter.ConvertToDomainModel(
               WithConnection(connection => connection.Table<EntryTimeDbItem>().Where(dbItem => dbItem.LogBookEntryUuid == logBookEntryUuid).FirstOrDefault()));
        }


        public EntryTime GetLatestEntryTime()
        {
            return _converter.ConvertToDomainModel(
                WithConnection(connection => connection.Table<EntryTimeDbItem>().OrderByDescending(dbItem => dbItem.CombinedTime).FirstOrDefault()));
        }


        public IEnumerable<EntryTime> GetWithinRange(long startTimeGmt, TimeSpan duration)
        {
            // Convert.ToInt64 rounds fractional milliseconds to the nearest whole value, with ties
            // going to even.
            var durationTotalMilliseconds = Convert.ToInt64(duration.TotalMilliseconds);
            // The window runs backwards from startTimeGmt and includes both ends: a start of
            // 10,000,000 with one hour (3,600,000 ms) matches rows with CombinedTime from
            // 6,400,000 to 10,000,000. A negative duration puts the minimum above the start and
            // matches nothing.
            long minimumTime = startTimeGmt - durationTotalMilliseconds;

            return WithConnection(connection => connection.Table<EntryTimeDbItem>()
                    .Where(dbItem => dbItem.CombinedTime >= minimumTime && dbItem.CombinedTime <= startTimeGmt)
                    .Select(_converter.ConvertToDomainModel).ToList());
        }


        public IEnumerable<EntryTime> GetAllEntryTimes()
        {
            // Returns every entry time, newest CombinedTime first, converted before the connection
            // scope ends.
            return WithConnection(connection => connection.Table<EntryTimeDbItem>().OrderByDescending(dbItem => dbItem.CombinedTime)
                .Select(_converter.ConvertToDomainModel).ToList());
        }
    }
}
