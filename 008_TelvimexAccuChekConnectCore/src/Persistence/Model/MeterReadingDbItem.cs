/*
 * One glucose reading from a meter, carrying the meter's MacAddress and SequenceNumber, and a
 * ReadingDate stored as a long. GlucoseValue is nullable. The low, high, control and RTC failure
 * flags are booleans, while the measurement context flag is kept as text.
 */
using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence.Model
{
    public class MeterReadingDbItem : IDbItem
    {
        /// <summary>
        /// Auto generated number used as database table index 
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string LogBookEntryUuid { get; set; }

        public long ReadingDate { get; set; }

        public string MacAddress { get; set; }

        public int SequenceNumber { get; set; }

        public decimal? GlucoseValue { get; set; }

        public bool MeterFlagLO { get; set; }

        public bool MeterFlagHI { get; set; }

        public bool MeterControl { get; set; }

        public bool RtcFailure { get; set; }

        public string MeasurementContextFlag { get; set; }

    }
}
