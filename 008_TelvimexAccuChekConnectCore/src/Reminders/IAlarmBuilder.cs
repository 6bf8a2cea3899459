/*
 * Schedules and cancels alarms for two reminder kinds: plain IReminder and structured-test
 * reminders, including titled post-event test alarms and three-day warnings. Each Stop method
 * targets one kind, clearing either all of that kind or a single reminder.
 */
namespace Telvimex.AccuChekConnect.Core.Reminders
{
    using Telvimex.AccuChekConnect.Core.DomainModel;

    public interface IAlarmBuilder
    {
        void SetAlarm(DateTimeWrapper alarmTriggerDate, IReminder reminder);
        void SetAlarmForTest(DateTimeWrapper alarmTriggerDate, IStructuredTestReminder reminder);
        void SetAlarmForPostEventTest(DateTimeWrapper alarmTriggerDate, string title, IStructuredTestReminder reminder);
        void SetAlarmForThreeDayWarning(ThreeDayTest threeDayTest);

        void StopAllReminderNotifications();

        void StopNotificationFor(IReminder reminder);

        void StopAllTestNotifications();

        void StopNotificationForTest(IStructuredTestReminder reminder);
    }
}
