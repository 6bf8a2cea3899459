/*
 * Event data pairing a device with its current pairing status.
 */
using System;

namespace Telvimex.BLELib.Gatt
{
    public class DevicePairStateEventArgs : EventArgs
    {
        public IGattDevice Device { get; set; }

        public PairStatus Status { get; set; }
    }
}
