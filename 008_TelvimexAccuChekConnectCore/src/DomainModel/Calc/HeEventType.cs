namespace Telvimex.AccuChekConnect.Core.DomainModel.Calc
{
    /// <summary>
    /// What adjusted a bolus recommendation: exercise, a health event, or both.
    /// </summary>
    public enum HeEventType
    {
        None,
        Exercise,
        HealthEvent,
        Both
    }
}
