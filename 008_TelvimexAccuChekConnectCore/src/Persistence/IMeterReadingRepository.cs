using System;
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    /// <summary>
    /// Meter readings are identified by ID, by logbook entry UUID, or by meter MAC address together
    /// with the sequence number.
    /// </summary>
    public interface IMeterReadingRepository : IRepository
    {
        /// <summary>
        /// Save the meter reading. If it has an existing ID then the reading will be updated instead, otherwise
        /// it will be inserted.
        /// </summary>
        /// <param name="item">the meter reading to save</param>
        /// <returns>the row ID of the saved reading</returns>
        int Save(MeterReading item);

        void Delete(MeterReading item);

        /// <summary>
        /// Inserts every reading as a new row, with no update path.
        /// </summary>
        void BulkInsert(IEnumerable<MeterReading> items);

        /// <summary>
        /// Load the reading with the specified ID.
        /// </summary>
        /// <param name="id">the meter reading ID</param>
        /// <returns>the meter reading</returns>
        MeterReading GetMeterReading(int id);

        MeterReading GetMeterReadingForLogBookEntry(String logBookEntryUuid);

        /// <summary>
        /// A sequence number is unique only within one meter, so the MAC address is needed as well.
        /// </summary>
        MeterReading GetMeterReadingByMacAddressAndSequenceNumber(MacAddress macAddress, int sequenceNumber);

        MeterReading GetLatestMeterReading(MacAddress macAddress);
        
        /// <summary>
        /// The window is a number of days back from the present.
        /// </summary>
        IEnumerable<MeterReading> GetPastMeterReadings(int mTotalDays);

        /// <summary>
        /// The window runs from startDate to endDate.
        /// </summary>
        IEnumerable<MeterReading> GetPastMeterReadings(DateTimeWrapper startDate, DateTimeWrapper endDate);

        IEnumerable<MeterReading> GetAllMeterReadings();

        /// <summary>
        /// Lets a sync tell which readings from this meter are already stored.
        /// </summary>
        List<int> GetSequenceNumbersForMeter(MacAddress macAddress);
    }
}
