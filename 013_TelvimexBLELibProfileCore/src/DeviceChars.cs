/*
 * Indexes the device information characteristics from 0 upward; none comes after PnpId and takes
 * the value 9.
 */
namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// The device information characteristics.
    /// </summary>
    public enum DeviceChars : int
    {
        ManufacturerName = 0,
        ModelNumber,
        SerialNumber,
        HardwareRevision,
        FirmwareRevision,
        SoftwareRevision,
        SystemID,
        RegDataCertList,
        PnpId,
        none
    }
}
