using System;
using Telvimex.BLELib.Profile.Core;

namespace Telvimex.AccuChekConnect.Core.MeterComms
{
    /// <summary>
    /// How long to wait before each stage of talking to a meter of a given type.
    /// </summary>
    public interface ICommunicationDelayConfiguration
    {
        TimeSpan GetPairingSetupDelay(DeviceType deviceType);
        TimeSpan GetRecordTransferDelay(DeviceType deviceType);
        TimeSpan GetSyncTargetRangeDelay(DeviceType deviceType);
    }
}
