namespace Telvimex.AccuChekConnect.Core
{
    /// <summary>
    /// Facts about the installed app and the device it runs on.
    /// </summary>
    public interface IApplicationMetadata
    {
        string GTIN { get; }
        string ApplicationVersion { get; }
        UserInterfaceType UserInterfaceType { get; }
        string AppInstallUniqueId { get; }
        void SetAppInstallUniqueId(string id);
        string DeviceOID { get; }
        void SetDeviceOID(string id);
        string ClassId { get; }
        string CountryCode { get; }
        string GetThreeLetterISOCountryCode();
    }
}
