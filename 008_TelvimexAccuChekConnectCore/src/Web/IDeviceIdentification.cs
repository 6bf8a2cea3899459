/*
 * Identifies a device by model number, brand name and serial number.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    public interface IDeviceIdentification
    {
        string ModelNumber { get; }
        string BrandName { get; }
        string SerialNumber { get; }
    }
}
