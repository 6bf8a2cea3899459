/*
 * Provides web URLs and a device model name backed by key/value user settings storage.
 * CreateAccountUrl and LoginUrl return a stored value when one exists and otherwise fall back to a
 * URL built from the client configuration. The remaining URLs are always built fresh from
 * BaseAddress. DeviceModelName falls back to the app's short name when the stored value is null or
 * empty, and writes that name back to storage.
 */
using System;
using Telvimex.AccuChekConnect.Core.Web.Client;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public class WebSettings : IWebSettings
    {
        private readonly IUserSettingsStorage _storage;
        private readonly IWebClientConfiguration _clientConfiguration;

        public string CreateAccountUrl
        {
            // DefaultCreateAccountUrl is passed as an argument, so it is built on every read even
            // when a stored value exists.
            get { return _storage.GetString("congo_CreateAccountUrl", DefaultCreateAccountUrl); }
            set { _storage.SetString("congo_CreateAccountUrl", value); }
        }

        private string DefaultCreateAccountUrl
        {
            // A leading slash makes the path replace any path on BaseAddress: a base whose path is
            // /app/ gives the host plus /ui-embedded/guest/registration.jsf.
            get { return new Uri(_clientConfiguration.BaseAddress, "/ui-embedded/guest/registration.jsf").ToString(); }
        }

        public string DeleteAccountBaseUrl
        {
            get { return new Uri(_clientConfiguration.BaseAddress, "/ui/v2/personal/profile/account_edit.jsf").ToString(); }
        }

        public string DeleteAccountUrl
        {
            get { return new Uri(_clientConfiguration.BaseAddress, "/ui/v2/personal/profile/account_edit.jsf#patient-info:actions").ToString(); }
        }

        public string HomeUrl
        {
            get { return new Uri(_clientConfiguration.BaseAddress, "/ui/v2/personal/home.jsf").ToString(); }
        }

        public string AccountDeletedUrl
        {
            // Without a leading slash, this path resolves against BaseAddress's path. A base
            // ending in /app/ yields /app/ui/guest/..., while a base without a trailing slash has
            // its last segment replaced.
            get { return new Uri(_clientConfiguration.BaseAddress, "ui/guest/close-personal-account.jsf").ToString(); }
        }

        public string LoginUrl
        {
            get { return _storage.GetString("congo_LoginUrl", DefaultLoginUrl); }
            set { _storage.SetString("congo_LoginUrl", value); }
        }

        private string DefaultLoginUrl
        {
            // Built from BaseBrowserAddress, unlike the other URLs, which use BaseAddress.
            get { return new Uri(_clientConfiguration.BaseBrowserAddress, "/ui/guest/login.jsf").ToString(); }
        }

        public string DeviceModelName
        {
            get
            {
                string deviceModelName = _storage.GetString("congo_association_device_model_name", null);
                // Null and empty both trigger the fallback, so the empty string written by
                // ClearDeviceModelName is replaced on the next read.
                if (string.IsNullOrEmpty(deviceModelName))
                {
                    deviceModelName = AppResources.ShortAppName;
                    // Persisting the fallback means later reads take the stored value instead of
                    // repeating this branch.
                    SetDeviceModelName(deviceModelName);
                }
                return deviceModelName;
            }
        }

        public WebSettings(IUserSettingsStorage storage, IWebClientConfiguration clientConfiguration)
        {
            _storage = storage;
            _clientConfiguration = clientConfiguration;
        }

        public void ClearDeviceModelName()
        {
            // Stores an empty string rather than removing the key; the next DeviceModelName read
            // treats it as unset.
            SetDeviceModelName(string.Empty);
        }

        public void SetDeviceModelName(string deviceModelName)
        {
            _storage.SetString("congo_association_device_model_name", deviceModelName);
        }
    }
}
