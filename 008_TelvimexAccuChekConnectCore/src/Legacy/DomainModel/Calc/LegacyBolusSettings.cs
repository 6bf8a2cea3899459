using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.Legacy.DomainModel.Calc
{
    /// <summary>
    /// The flat JSON layout in which bolus settings are kept inside a stored recommendation: plain
    /// numbers only, glucose in mg/dL, carbs in grams, times in ticks and the timestamp in
    /// milliseconds since 1 January 1970.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class LegacyBolusSettings
    {
        public int Id { get; set; }

        public double? TargetRangeUpper { get; set; }

        public double? TargetRangeLower { get; set; }

        public double? MealRise { get; set; }

        public double? CarbRatioCarbs { get; set; }

        public double? CarbRatioInsulin { get; set; }

        public double? InsulinSensitivityBg { get; set; }

        public double? InsulinSensitivityInsulin { get; set; }

        public double? MaxInsulinDose { get; set; }

        public long? TimeStamp { get; set; }

        public double? SnackSize { get; set; }

        public int BolusInsulinId { get; set; }

        public long? OffsetTime { get; set; }

        public long? ActingTime { get; set; }

        public double? BolusIncrement { get; set; }

        public bool CompletedBasicSetup { get; set; }

        public double? InsulinDoseBreakfast { get; set; }

        public double? InsulinDoseLunch { get; set; }

        public double? InsulinDoseDinner { get; set; }

        public double? InsulinDoseSnack { get; set; }
    }
}
