namespace Telvimex.AccuChekConnect.Core.MeterComms
{
    /// <summary>
    /// Outcome of sending the app's target range to the meter.
    /// </summary>
    public enum TargetRangeSyncStatus
    {
        NotSynced,
        Succeeded,
        Failed
    }
}
