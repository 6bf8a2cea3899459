/*
 * Connection lifecycle of a device, including the transitional connecting and disconnecting
 * states.
 */
namespace Telvimex.BLELib.Gatt
{
    public enum DeviceState
    {
        Disconnected,
        Connecting,
        Connected,
        Disconnecting,
    }
}
