/*
 * Contract for the manager that scans for devices, connects and disconnects them, pairs them and
 * lists bonded ones. ConnectToDevice and DisconnectDevice return void. The connection events carry
 * the device together with an error code and message, and DeviceDiscovered supplies each found
 * device with its ScanRecord.
 */
using System;
using System.Collections.Generic;

namespace Telvimex.BLELib.Gatt
{
    public interface IGattDeviceManager
    {
        event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered;

        event EventHandler<DeviceConnectionEventArgs> DeviceConnected;

        event EventHandler<DeviceConnectionEventArgs> DeviceDisconnected;

        event EventHandler<DeviceConnectionEventArgs> DeviceFailedToConnect;

        event EventHandler<DeviceManagerStateChangedEventArgs> DeviceManagerStateChanged;

        event EventHandler<DevicePairStateEventArgs> DevicePairStateChange;

        bool IsScanning { get; }

        IList<IGattDevice> ConnectedDevices { get; }

        DeviceManagerState ManagerState { get; }

        bool StartScanningForDevices();

        bool StartScanningForServices(IList<Guid> serviceUuids);

        void StopScanningForDevices();

        void ConnectToDevice(IGattDevice device);

        void DisconnectDevice(IGattDevice device);

        /// <summary>
        /// The PairConfiguration map holds Guids keyed by strings, and its two constants name the
        /// service and characteristic keys.
        /// </summary>
        bool PairDevice(IGattDevice device, PairConfiguration config);

        bool IsBondedDevice(string identifier);
        
        IList<IGattDevice> GetBondedDevices();
    }
}
