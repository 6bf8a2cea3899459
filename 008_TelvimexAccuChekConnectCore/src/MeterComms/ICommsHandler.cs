/*
 * Declares the meter operations the core calls and three events that report discovery and pairing
 * outcomes, each with DeviceInfoEventArgs; pairing is started by MacAddress, and set-up runs
 * asynchronously, returning a MeterSetUpResult.
 */
using System;
using System.Threading.Tasks;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;

namespace Telvimex.AccuChekConnect.Core.MeterComms
{
    /// <summary>
    /// Drives meter discovery, pairing, record download and target-range sync.
    /// </summary>
    public interface ICommsHandler
    {
        event EventHandler<DeviceInfoEventArgs> DeviceDiscovered;
        event EventHandler<DeviceInfoEventArgs> PairingFailed;
        event EventHandler<DeviceInfoEventArgs> PairingCompleted;

        void Init();
        void StartScanning();
        void StopScanning();
        void PairMeter(MacAddress macAddress);
        Task<MeterSetUpResult> PerformMeterSetUpAsync(PairingOptions meterOptions);
        void SyncAppTargetRangeToMeterIfValueStream();
        void NoSyncAppTargetRangeToMeterUninitProcedure();
    }
}
