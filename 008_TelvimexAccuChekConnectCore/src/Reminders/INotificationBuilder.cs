/*
 * Raises user notifications for plain reminders, structured-test reminders and three-day test
 * warnings.
 */
namespace Telvimex.AccuChekConnect.Core.Reminders
{
    using Telvimex.AccuChekConnect.Core.DomainModel;

    public interface INotificationBuilder
    {
        void NotifyAlarm(IReminder reminder);
        void NotifyAlarmForTest(IStructuredTestReminder reminder);
        void NotifyUserForThreeDayWarning(ThreeDayTest threeDayTest);
    }
}
