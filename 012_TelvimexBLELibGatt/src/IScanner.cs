/*
 * Declares a scanner over an Android BluetoothAdapter that reports devices through
 * DeviceDiscovered, with StartScan taking a list of GUIDs and returning a success flag.
 */
using System;
using System.Collections.Generic;
using Android.Bluetooth;

namespace Telvimex.BLELib.Gatt
{
    public interface IScanner
    {
        BluetoothAdapter Adapter { get; set; }
        event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered;
        bool StartScan(IList<Guid> uuids);
        void StopScan();
        bool IsScanning { get; }
    }
}
