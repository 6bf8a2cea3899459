/*
 * Connection event data: the affected device, an error message and the inherited error code.
 */
namespace Telvimex.BLELib.Gatt
{
    public class DeviceConnectionEventArgs : GattEventArgs
    {
        public IGattDevice Device { get; set; }

        public string ErrorMessage { get; set; }
    }
}
