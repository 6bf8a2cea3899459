namespace Telvimex.AccuChekConnect.Core.DomainModel.Reminders
{
    /// <summary>
    /// Removes reminders whose test is gone or over, then lets missed reminders be picked up.
    /// </summary>
    public interface IReminderCleaner
    {
        void PerformReminderMaintenance();
    }
}
