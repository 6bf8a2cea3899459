namespace Telvimex.AccuChekConnect.Core.DomainModel.Reminders
{
    /// <summary>
    /// What a reminder of the previous app reminded of: a plain reminder, a testing-in-pairs tip
    /// or a three-day profile test.
    /// </summary>
    public enum ReminderType
    {
        Reminder,
        Tip,
        ThreeDay
    }
}
