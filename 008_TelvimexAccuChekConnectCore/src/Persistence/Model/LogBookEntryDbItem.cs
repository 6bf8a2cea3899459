/*
 * One logbook entry row. Measurement, meal, exercise and insulin values are nullable, so an entry
 * that records only some of them stores NULL for the rest. The time is a long Timestamp with its
 * own TimeZoneId string. Categories such as meal size and energy level are stored as text. Insulin
 * is recorded both by InsulinId and by InsulinSlotId. The three flags are plain booleans that
 * default to false.
 */
using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence.Model
{
    public class LogBookEntryDbItem : IDbItem
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public decimal? BloodGlucose { get; set; }

        public string BloodGlucoseEvent { get; set; }

        public long Timestamp { get; set; }

        public string TimeZoneId { get; set; }

        public string MealInfo { get; set; }

        public string MealSize { get; set;}

        public string FixedMealType { get; set; }

        public decimal? CarbAmount { get; set; }

        public decimal? CalorieAmount { get; set; }

        public decimal? Systolic { get; set; }

        public decimal? Diastolic { get; set; }

        public decimal? Weight { get; set; }

        public string ExerciseType { get; set; }

        public int? ExerciseDuration { get; set; }

        public string ExerciseIntensity { get; set; }

        public int? InsulinId { get; set; }

        public string InsulinSlotId { get; set; }

        public decimal? InsulinDose { get; set; }

        public string EnergyLevel { get; set; }

        public string Uuid { get; set; }

        public bool ValidForRecommendation { get; set; }

        public bool Verified { get; set; }

        public bool AdvisorEligible { get; set; }

        public int? DayId { get; set; }

        public string StructuredTestType { get; set; }
    }
}
