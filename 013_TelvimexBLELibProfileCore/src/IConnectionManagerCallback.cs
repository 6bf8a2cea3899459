/*
 * A callback contract that reports profile connection and disconnection, pairing responses and
 * unpaired scan results, each with the profile or device involved.
 */
using Telvimex.BLELib.Gatt;

namespace Telvimex.BLELib.Profile.Core
{
    public interface IConnectionManagerCallback
    {
        void OnProfileConnected(IProfile profile, DeviceType type);
        void OnProfileDisconnected(IProfile profile);
        void OnDevicePairedResponse(IGattDevice device, DevicePairStateEventArgs args, DeviceType devtype);
        void OnUnPairedDeviceFound(IGattDevice device, ScanRecord srecord);
    }
}
