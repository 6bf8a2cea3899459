/*
 * A SQLite row of bolus advice settings. Most values are nullable, so settings that were never set
 * are stored as NULL. CompletedBasicSetup and BolusInsulinId are not nullable and default to false
 * and 0.
 */
using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence.Model 
{
    public class BolusSettingsDbItem : IDbItem
    {
        /// <summary>
        /// There is no AutoIncrement, so the caller supplies Id. A second insert with the same Id
        /// breaks the primary key constraint.
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }

        public double? TargetRangeUpperDefault { get; set; }

        public double? TargetRangeLowerDefault { get; set; }

        public double? MealRise { get; set; }

        public double? CarbRatioUnitDefault { get; set; }

        public double? CarbRatioValueDefault { get; set; }

        public double? InsulinSensitivityUnitsDefault { get; set; }

        public double? InsulinSensitivityValueDefault { get; set; }

        public double? MaxInsulinDose { get; set; }

        public double? InsulinDoseBreakfast { get; set; }

        public double? InsulinDoseLunch { get; set; }

        public double? InsulinDoseDinner { get; set; }

        public double? InsulinDoseSnack { get; set; }

        public long? TimeStamp { get; set; }

        public bool CompletedBasicSetup { get; set; }

        public double? SnackSize { get; set; }

        public int BolusInsulinId { get; set; }

        public long? OffsetTime { get; set; }

        public long? ActingTime { get; set; }

        public double? BolusIncrement { get; set; }
    }
}
