using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Core.Math
{
    /// <summary>
    /// A blood glucose statistic ready for display: the value, if any, and its target range.
    /// </summary>
    public class BgStatsValue
    {
        public bool HasValue { get; set; }
        public BgValue Value { get; set; }
        public BgRange Range { get; set; }

        /// <summary>
        /// The result is taken as mg/dL and classed against the user's general targets.
        /// </summary>
        public static BgStatsValue FromStatsResult(StatsResult statsResult, IUserSettings userSettings, IBgRangeCalculator bgRangeCalculator)
        {
            if (statsResult.IsNaN)
            {
                return new BgStatsValue { HasValue = false, Range = BgRange.None };
            }
            var value = new BgValue(userSettings) { DomainValue = new Bg(statsResult.Result, BloodGlucoseUnit.Mgdl) };
            return new BgStatsValue
            {
                HasValue = true,
                Value = value,
                Range = bgRangeCalculator.CalculateTargetRange(value.DomainValue)
            };
        }
    }

    public class CarbStatsValue
    {
        public bool HasValue { get; set; }
        public Carb Value { get; set; }
    }

    public class CalorieStatsValue
    {
        public bool HasValue { get; set; }
        public Calorie Value { get; set; }
    }
}
