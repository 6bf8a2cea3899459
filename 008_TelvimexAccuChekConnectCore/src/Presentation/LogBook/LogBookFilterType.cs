/*
 * Filter choices for the log book; All is 0, and the numbering differs from LogBookEntryField.
 */
namespace Telvimex.AccuChekConnect.Core.Presentation.LogBook
{
    public enum LogBookFilterType
    {
        All,
        Advisor,
        bG,
        MealMetric,
        Energy,
        Exercise,
        Insulin,
        BloodPressure,
        Note,
        HealthState,
        Medication,
        Weight,
        LatestEntry,
    }
}
