/*
 * Names the fields of a log book entry.
 */
namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public enum LogBookEntryField
    {
        None,
        MealInfo,
        Insulin,
        Exercise,
        HealthState,
        EnergyLevel,
        Medication,
        BloodPressure,
        Weight,
        Notes,
        Picture,
        /// <summary>
        /// Aliases share numbers: Meal, MealMetric and MealExpand all equal MealInfo, which is 1,
        /// and BgMealMetric follows Picture at 11.
        /// </summary>
        Meal = MealInfo,
        MealMetric = MealInfo,
        MealExpand = MealInfo,
        Medications = Medication,
        HealthEvents = HealthState,
        BgMealMetric = Picture + 1,
        BgValue = Picture + 2,
        Interactions = Picture + 3,
        Bg = BgValue,
    }
}
