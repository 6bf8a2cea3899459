/*
 * Names the event a testing-in-pairs test is about. Several names share one value, so the aliases
 * compare equal to their upper-case members; for example Meal and MealOrBedtime both equal MEAL.
 */
namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// The event a testing-in-pairs test is about.
    /// </summary>
    public enum StructuredTestEventType
    {
        NONE,
        MEAL,
        NOT_MEAL,
        EXERCISE,
        INSULIN,
        HIGH_BG,
        LOW_BG,
        Meal = MEAL,
        MealOrBedtime = MEAL,
        Exercise = EXERCISE,
        Insulin = INSULIN,
        HighBloodGlucose = HIGH_BG,
        LowBloodGlucose = LOW_BG,
        AboveTargetBg = HIGH_BG,
        BelowTargetBg = LOW_BG,
        /// <summary>
        /// With NONE at 0, LOW_BG is 6, so Medication is 7 and Snack is 8; neither equals any
        /// upper-case member.
        /// </summary>
        Medication = LOW_BG + 1,
        Snack = LOW_BG + 2,
    }
}
