/*
 * Event data pairing a device with the date value from a completed read request.
 */
using System;

namespace Telvimex.BLELib.Gatt
{
    public class ReadRequestCompletedEventArgs : EventArgs
    {
        public IGattDevice Device { get; set; }

        public DateTime date { get; set; }
    }
}
