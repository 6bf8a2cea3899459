/*
 * Stores meter readings, converting each domain MeterReading to a MeterReadingDbItem with the
 * injected converter before writing and back again after reading. Readings are looked up by Id, by
 * MAC address plus sequence number, by log book entry UUID or by date range. ReadingDate is
 * compared as milliseconds since 1970. Every query runs through the base WithConnection, so it
 * shares the global lock and the Busy retry.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;
using Telvimex.AccuChekConnect.Core.Persistence.Converters;
using Telvimex.AccuChekConnect.Core.Persistence.Model;
using System;
using System.Collections.Generic;
using System.Linq;



namespace Telvimex.AccuChekConnect.Core.Persistence
{

    public class MeterReadingRepository : BaseRepository<MeterReadingDbItem>, IMeterReadingRepository
    {

        private readonly MeterReadingModelConverter _modelConverter;

        public MeterReadingRepository(IDatabaseConnectionFactory databaseConnectionFactory, MeterReadingModelConverter modelConverter)
            : base(databaseConnectionFactory)
        {
            _modelConverter = modelConverter;
        }

        public void BulkInsert(IEnumerable<MeterReading> items)
        {
            // Passing true to InsertAll runs the whole batch in one transaction. Unlike Save, the
            // domain items' Ids are not updated.
            WithConnection(connection => connection.InsertAll(items.Select(i => _modelConverter.ConvertToPersistenceModel(i)), true));
        }

        public int Save(MeterReading item)
        {
            // The Id from Upsert is written back, so a new reading gets its generated key and a
            // later Save updates the row instead of inserting again.
            item.Id = Upsert(_modelConverter.ConvertToPersistenceModel(item));
            return item.Id;
        }

        public void Delete(MeterReading item)
        {
            Delete(item.Id);
        }

        public MeterReading GetMeterReading(int id)
        {
            return _modelConverter.ConvertToDomainModel(WithConnection(connection => connection.Get<MeterReadingDbItem>(id)));
        }

        public MeterReading GetMeterReadingByMacAddressAndSequenceNumber(MacAddress macAddress, int sequenceNumber)
        {
            // FirstOrDefault yields null when nothing matches, and that null is handed to the
            // converter as it is.
            return _modelConverter.ConvertToDomainModel(WithConnection(connection => connection.Table<MeterReadingDbItem>()
                .Where(item => item.MacAddress == macAddress.Value && item.SequenceNumber == sequenceNumber)
                .FirstOrDefault()));
        }

        public MeterReading GetMeterReadingForLogBookEntry(string logBookEntryUuid)
        {
            return _modelConverter.ConvertToDomainModel(WithConnection(connection => connection.Table<MeterReadingDbItem>()
                .Where(item => item.LogBookEntryUuid == logBookEntryUuid)
                .FirstOrDefault()));
        }

        public MeterReading GetLatestMeterReading(MacAddress macAddress)
        {
            // Rows are sorted newest first, so FirstOrDefault gives the reading with the largest
            // ReadingDate for this MAC address.
            return _modelConverter.ConvertToDomainModel(WithConnection(connection =>
                connection.Table<MeterReadingDbItem>()
                    .Where(m => m.MacAddress == macAddress.Value)
                    .OrderByDescending(m => m.ReadingDate)
                    .FirstOrDefault()));
        }

        public IEnumerable<MeterReading> GetPastMeterReadings(int numberOfDays)
        {
            // Goes back numberOfDays from now. The overload then widens the range to the Date of
            // each bound.
            var startDate = DateTimeWrapper.Now.Subtract(TimeSpan.FromDays(numberOfDays));
            return GetPastMeterReadings(startDate, DateTimeWrapper.Now);
        }

        public IEnumerable<MeterReading> GetPastMeterReadings(DateTimeWrapper startDate, DateTimeWrapper endDate)
        {
            long startTime = startDate.Date.TimeInMillisSinceJan1970;
            // The end bound is one day past endDate.Date and is exclusive, so the whole day is
            // included. If endDate.Date is T ms, rows up to T + 86,399,999 ms match.
            long endTime = endDate.Date.Add(TimeSpan.FromDays(1)).TimeInMillisSinceJan1970;
            // ToList inside the lambda runs the query and the conversions while the lock is held.
            // Returning the lazy sequence would run them after the lock is released. Results come
            // newest first.
            return WithConnection(connection => connection.Table<MeterReadingDbItem>()
                .Where(item => item.ReadingDate >= startTime && item.ReadingDate < endTime)
                .OrderByDescending(entry => entry.ReadingDate)
                .Select(_modelConverter.ConvertToDomainModel)
                .ToList());
        }

        public IEnumerable<MeterReading> GetAllMeterReadings()
        {
            return WithConnection(connection => connection.Table<MeterReadingDbItem>()
                .OrderByDescending(entry => entry.ReadingDate)
                .Select(_modelConverter.ConvertToDomainModel)
                .ToList());
        }

        public List<int> GetSequenceNumbersForMeter(MacAddress macAddress)
        {
            // Each matching row is converted to a domain reading only to read its SequenceNumber.
            // The list is in ascending sequence order and is empty for a MAC address with no
            // readings.
            return WithConnection(connection => connection.Table<MeterReadingDbItem>()
                .Where(item => item.MacAddress == macAddress.Value)
                .OrderBy(item => item.SequenceNumber)
                .Select(_modelConverter.ConvertToDomainModel)
                .Select(item => item.SequenceNumber)
                .ToList());
        }
    }
}
