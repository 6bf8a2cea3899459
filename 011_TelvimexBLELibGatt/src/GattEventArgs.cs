/*
 * Base event data with an integer error code, where the Success constant marks zero.
 */
using System;

namespace Telvimex.BLELib.Gatt
{
    public class GattEventArgs : EventArgs
    {
        public const int Success = 0;

        public int ErrorCode { get; set; }
    }
}
