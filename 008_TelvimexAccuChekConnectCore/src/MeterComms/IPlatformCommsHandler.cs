/*
 * Wraps the platform's Bluetooth stack. Calls go in by device identifier string, and results come
 * back through four events typed with the BLE library's CommsManager.CommsHandler delegate.
 * GetData sends a list of BleRequest to one device and returns a bool.
 */
using System.Collections.Generic;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Profile.Core;

namespace Telvimex.AccuChekConnect.Core.MeterComms
{
    /// <summary>
    /// The platform's Bluetooth side: finds, pairs and talks to meters and reports back through
    /// its events.
    /// </summary>
    public interface IPlatformCommsHandler
    {
        event CommsManager.CommsHandler<ConnectionStateArgs> ConnectionStateChanged;
        event CommsManager.CommsHandler<ResponseDataArgs> DataReceived;
        event CommsManager.CommsHandler<PairStatusArgs> PairStatusChanged;
        event CommsManager.CommsHandler<DiscoveredDeviceArgs> UnPairedDeviceFound;

        /// <summary>
        /// Has a public setter, so callers both record and read the sync outcome here.
        /// </summary>
        TargetRangeSyncStatus TargetRangeSuccess { get; set; }

        void Init();
        void UnInit();
        ManagerMode GetMode();
        bool SwitchMode(ManagerMode mode);
        bool PairDevice(string deviceIdentifier, PairConfiguration pairConfiguration);
        void Disconnect(string deviceIdentifier);
        bool GetData(List<BleRequest> requests, string deviceIdentifier);
    }
}
