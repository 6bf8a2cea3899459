using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.MeterComms
{
    /// <summary>
    /// Tells the user about target ranges that differ between meter and app, or could not be
    /// synced.
    /// </summary>
    public interface ISyncTargetRangeDialogBuilder
    {
        void SendNotification(Bg bgTargetLow, Bg bgTargetHigh, Bg appTargetLow, Bg appTargetHigh);
        void SendNotification(string message);
    }
}
