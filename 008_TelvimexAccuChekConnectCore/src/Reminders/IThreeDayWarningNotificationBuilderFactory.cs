/*
 * Supplies three-day warning notification builders through Create.
 */
namespace Telvimex.AccuChekConnect.Core.Reminders
{
    public interface IThreeDayWarningNotificationBuilderFactory
    {
        IThreeDayWarningNotificationBuilder Create();
    }
}
