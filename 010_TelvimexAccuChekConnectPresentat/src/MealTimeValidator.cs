using Telvimex.AccuChekConnect.Core;

namespace Telvimex.AccuChekConnect.Presentation
{
    /// <summary>
    /// Helper service which holds all the specific validation logic that pertains to meal time setting dependencies
    /// </summary>
    public static class MealTimeValidator
    {
        /// <summary>
        /// Validates that the meal times are provided in sequential order 
        /// </summary>
        public static bool AreMealTimesSequential(Time breakfastTime, Time lunchTime, Time dinnerTime, Time bedtime)
        {
            // Strict comparisons: equal times fail, and because no wrap past midnight is allowed,
            // a bedtime after midnight also fails.
            return bedtime > dinnerTime && dinnerTime > lunchTime && lunchTime > breakfastTime;
        }
    }
}
