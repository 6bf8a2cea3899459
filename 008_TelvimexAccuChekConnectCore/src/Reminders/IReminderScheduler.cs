/*
 * Coordinates both reminder kinds: it notifies the user, updates or creates schedules, schedules a
 * post-event test notification tied to a LogBookEntry, and picks up missed reminders.
 */
namespace Telvimex.AccuChekConnect.Core.Reminders
{
    using Telvimex.AccuChekConnect.Core.DomainModel;

    public interface IReminderScheduler
    {
        void NotifyUserForReminder(IReminder reminder);
        void UpdateScheduleForReminder(IReminder reminder);
        void NotifyUserForTestReminder(IStructuredTestReminder reminder);
        void UpdateScheduleForTestReminder(IStructuredTestReminder reminder);

        void ScheduleNotificationFor(IReminder reminder);
        void ScheduleNotificationForTest(IStructuredTestReminder reminder);
        void SchedulePostEventNotificationForTest(IStructuredTestReminder reminder, LogBookEntry entry);

        void PickupMissedReminders();
    }
}
