/*
 * Event data for a discovered device together with its advertisement scan record.
 */
using System;

namespace Telvimex.BLELib.Gatt
{
    public class DeviceDiscoveredEventArgs : EventArgs
    {
        public IGattDevice Device { get; set; }

        public ScanRecord Record { get; set; }
    }
}
