/*
 * Power state of the device manager, with an explicit invalid value.
 */
namespace Telvimex.BLELib.Gatt
{
    public enum DeviceManagerState
    {
        DeviceManagerStatePoweredOn,
        DeviceManagerStatePoweredOff,
        DeviceManagerStateInvalid,
    }
}
