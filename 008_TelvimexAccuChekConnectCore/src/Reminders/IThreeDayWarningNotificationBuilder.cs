/*
 * Fires the three-day warning notification or starts the three-day service.
 */
namespace Telvimex.AccuChekConnect.Core.Reminders
{
    public interface IThreeDayWarningNotificationBuilder
    {
        void FireNotification();
        void StartThreeDayService();
    }
}
