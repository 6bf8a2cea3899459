using Telvimex.AccuChekConnect.Core.DomainModel.Meter;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// One result as the meter sent it, kept beside the logbook entry made from it. GlucoseValue is
    /// in mg/dL and is null for HI/LO results and corrupt records.
    /// </summary>
    public class MeterReading
    {
        /// <summary>
        /// The meal context the meter tagged a result with. Stored by name.
        /// </summary>
        public enum ContextFlag
        {
            None,
            BeforeMeal,
            AfterMeal,
            Fasting,
            Casual,
            Bedtime,
            Other,
            BeforeBreakfast,
            AfterBreakfast,
            BeforeLunch,
            AfterLunch,
            BeforeDinner,
            AfterDinner,
            BeforeSnack,
            AfterSnack,
            ReservedForFutureUse,
            NoMealRelatedContext,
            CorruptMeterReading
        }

        public int Id { get; set; }
        public string LogBookEntryUuid { get; set; }
        public DateTimeWrapper ReadingDate { get; set; }
        public MacAddress MacAddress { get; set; }
        public int SequenceNumber { get; set; }
        public decimal? GlucoseValue { get; set; }
        public bool MeterFlagLO { get; set; }
        public bool MeterFlagHI { get; set; }
        public bool MeterControl { get; set; }
        public bool RtcFailure { get; set; }
        public ContextFlag? MeasurementContextFlag { get; set; }

        /// <summary>
        /// The result was above or below what the meter can measure.
        /// </summary>
        public bool HasHiOrLoFlag
        {
            get { return MeterFlagHI || MeterFlagLO; }
        }

        public bool IsCorruptReading
        {
            get { return MeasurementContextFlag == ContextFlag.CorruptMeterReading; }
        }

        public bool HasAnyFlags
        {
            get { return MeterControl || HasHiOrLoFlag; }
        }

        /// <summary>
        /// Marks a sequence number that the meter could not deliver, so it is not asked for again.
        /// </summary>
        public static MeterReading CorruptReading(MacAddress macAddress, int sequenceNumber, DateTimeWrapper readingDate)
        {
            return new MeterReading
            {
                MacAddress = macAddress,
                SequenceNumber = sequenceNumber,
                ReadingDate = readingDate,
                GlucoseValue = null,
                MeasurementContextFlag = ContextFlag.CorruptMeterReading
            };
        }
    }
}
