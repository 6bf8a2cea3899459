/*
 * Extends the device connection event data with the state held before this change.
 */
using Android.Bluetooth;
using Android.Runtime;

namespace Telvimex.BLELib.Gatt.Droid
{
    public class ConnectionStateEventArgs : DeviceConnectionEventArgs
    {
        public DeviceState PreviousState { get; set; }
    }

}
