/*
 * Holds web endpoint URLs, mostly read-only, plus a device model name that changes only through
 * SetDeviceModelName and ClearDeviceModelName.
 */
namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public interface IWebSettings
    {
        string HomeUrl { get; }

        string DeleteAccountUrl { get; }

        string DeleteAccountBaseUrl { get; }

        string AccountDeletedUrl { get; }

        string CreateAccountUrl { get; set; }

        string LoginUrl { get; set; }

        string DeviceModelName { get; }

        void ClearDeviceModelName();

        void SetDeviceModelName(string deviceModelName);
    }
}
