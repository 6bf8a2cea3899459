using Telvimex.BLELib.Gatt;

namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// Filters the discovered scan devices which needs to be registered with the bonding layer as indicated
    /// during the CreateBondingLayer.
    /// </summary>
    public interface IScanFilter
    {
        /// <summary>
        /// This method checks if the device needs to be registered with the bonding layer.
        /// </summary>
        /// <param name="record"> The scan advertisement.</param>
        /// <returns></returns>
        DeviceType GetDeviceType(ScanRecord record);
    }
}
