/*
 * Event data pairing a device with its connection state toward the time server.
 */
using System;

namespace Telvimex.BLELib.Gatt.Core
{
    public class TimeServerConnectionEventArgs:EventArgs
    {
        public IGattDevice Device { get; set; }

        public DeviceState ConnectionState { get; set; }
    }
}
