/*
 * Event data carrying the device manager's new power state.
 */
using System;

namespace Telvimex.BLELib.Gatt
{
    public class DeviceManagerStateChangedEventArgs : EventArgs
    {
        public DeviceManagerState State { get; set; }
    }
}
