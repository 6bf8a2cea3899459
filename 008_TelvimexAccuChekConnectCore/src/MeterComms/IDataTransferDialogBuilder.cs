using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.MeterComms
{
    /// <summary>
    /// What the user is shown while and after records come in from a meter.
    /// </summary>
    public interface IDataTransferDialogBuilder
    {
        void SendToHypoScreen(LogBookEntry entry);
        void BuildNotification(string contentText, int logbookEntryId);
        void LaunchHiLoDialog(bool isHi);
        void NotifyHistoryReset();
        void ScheduleUnitsMismatchNotification(string notificationMessage);
    }
}
