using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.Math
{
    /// <summary>
    /// The arithmetic behind the statistics screens and reports.
    /// </summary>
    public static class StatisticsHelper
    {
        /// <summary>
        /// How many distinct days have carbohydrate and calorie amounts in the entries.
        /// </summary>
        public class MealMetricData
        {
            public int CarbsCount { get; set; }
            public int CaloriesCount { get; set; }
        }

        public static StatsResult ComputeAverage(IEnumerable<decimal> values)
        {
            var list = values.ToList();
            if (list.Count == 0)
            {
                return StatsResult.NaN;
            }
            return new StatsResult(list.Sum() / list.Count);
        }

        /// <summary>
        /// The sample standard deviation; a single value has none to spread, so it gives 0.
        /// </summary>
        public static StatsResult ComputeStandardDeviation(IEnumerable<decimal> values)
        {
            var list = values.ToList();
            if (list.Count == 0)
            {
                return StatsResult.NaN;
            }
            if (list.Count == 1)
            {
                return new StatsResult(0M);
            }
            var average = list.Sum() / list.Count;
            var sumOfSquares = list.Sum(v => (v - average) * (v - average));
            return new StatsResult((decimal) System.Math.Sqrt((double) (sumOfSquares / (list.Count - 1))));
        }

        /// <summary>
        /// The total per day over the days that have any amount at all.
        /// </summary>
        public static StatsResult ComputeMealAverage(IEnumerable<decimal> values, int numberOfDays)
        {
            var list = values.ToList();
            if (list.Count == 0 || numberOfDays <= 0)
            {
                return StatsResult.NaN;
            }
            return new StatsResult(list.Sum() / numberOfDays);
        }

        public static MealMetricData ExtractMealMetricData(IEnumerable<LogBookEntry> entries)
        {
            var list = entries.ToList();
            return new MealMetricData
            {
                CarbsCount = list.Where(e => e.Meal.IsCarb).Select(e => e.Timestamp.Date).Distinct().Count(),
                CaloriesCount = list.Where(e => e.Meal.IsCalorie).Select(e => e.Timestamp.Date).Distinct().Count()
            };
        }

        /// <summary>
        /// Whole percent, halves rounded up; 0 when there is nothing to count against.
        /// </summary>
        public static int GetPercentage(int count, int total)
        {
            if (total <= 0)
            {
                return 0;
            }
            return (int) System.Math.Round(100M * count / total, MidpointRounding.AwayFromZero);
        }
    }
}
