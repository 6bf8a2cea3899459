/*
 * Loads the app's built-in settings from a JSON resource embedded in this assembly and parses them
 * with Newtonsoft.Json into the private CoreConfiguration shape. Some of those values are exposed
 * as read-only properties. The properties and ConfigureDefaultUserSettingsValues all read the
 * single CoreConfig instance set during construction, so a manager can be used as soon as it
 * exists. ConfigureDefaultUserSettingsValues copies configuration into an IUserSettings. The URL,
 * analytics and SSL values are copied only when one of them is blank; the release features, OpenID
 * and AWS values are copied every time.
 */
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Core.Configuration
{
    public class ConfigurationManager : IConfigurationManager
    {
        /// <summary>
        /// Must match the embedded resource name exactly. GetManifestResourceStream returns null
        /// for an unknown name, and the StreamReader below then throws ArgumentNullException.
        /// </summary>
        private const string ResourceName = "Telvimex.AccuChekConnect.Core.Configuration.configuration.json";

        #region Constructors
        /// <summary>
        /// Reads the whole resource as text and parses it once. Both using blocks dispose the
        /// reader and the stream before the constructor returns.
        /// </summary>
        public ConfigurationManager()
        {
            using (var resourceStream = typeof(ConfigurationManager).GetTypeInfo().Assembly.GetManifestResourceStream(ResourceName))
            {
                using (var resourceStreamReader = new StreamReader(resourceStream))
                {
                    SetConfiguration(resourceStreamReader.ReadToEnd());
                }
            }
        }

        /// <summary>
        /// Takes JSON text directly instead of the embedded resource, so code in the same assembly
        /// can build a manager from any configuration string.
        /// </summary>
        internal ConfigurationManager(string jsonConfiguration)
        {
            SetConfiguration(jsonConfiguration);
        }
        #endregion
        
        #region Properties
        public string WebUrl
        {
            get
            {
                return CoreConfig.WebUrl;
            }
        }

        public string WebBrowserUrl
        {
            get
            {
                return CoreConfig.WebBrowserUrl;
            }
        }

        public string RetirementUrl
        {
            get
            {
                return CoreConfig.RetirementUrl;
            }
        }

        public string RegistrationUrl
        {
            get
            {
                return CoreConfig.RegistrationUrl;
            }
        }

        public string ActivationUrl
        {
            get
            {
                return CoreConfig.ActivationUrl;
            }
        }

        public string GoogleAnalyticsAndroid
        {
            get
            {
                return CoreConfig.GoogleAnalyticsAndroid;
            }
        }

        public string GoogleAnalyticsIos
        {
            get
            {
                return CoreConfig.GoogleAnalyticsIos;
            }
        }

        public bool ValidateSsl
        {
            get
            {
                return CoreConfig.ValidateSsl;
            }
        }

        /// <summary>
        /// Assigned only by SetConfiguration. Every public property and
        /// ConfigureDefaultUserSettingsValues read from it.
        /// </summary>
        private CoreConfiguration CoreConfig { get; set; }
        #endregion
        
        #region Public methods
        /// <summary>
        /// Treats the seven string settings as one group. A single null, empty or whitespace value
        /// replaces all of them and ValidateSSL too, so a blank ActivationUrl also resets a stored
        /// WebUrl to the configured one. When all seven are filled, the user's values, including
        /// ValidateSSL, are kept.
        /// </summary>
        public void ConfigureDefaultUserSettingsValues(IUserSettings userSettings)
        {
            if (string.IsNullOrWhiteSpace(userSettings.WebUrl) ||
                string.IsNullOrWhiteSpace(userSettings.WebBrowserUrl) ||
                string.IsNullOrWhiteSpace(userSettings.RegistrationUrl) ||
                string.IsNullOrWhiteSpace(userSettings.RetirementUrl) ||
                string.IsNullOrWhiteSpace(userSettings.ActivationUrl) ||
                string.IsNullOrWhiteSpace(userSettings.GoogleAnalyticsAndroid) ||
                string.IsNullOrWhiteSpace(userSettings.GoogleAnalyticsiOS))
            {
                userSettings.WebUrl = WebUrl;
                userSettings.WebBrowserUrl = WebBrowserUrl;
                userSettings.RetirementUrl = RetirementUrl;
                userSettings.RegistrationUrl = RegistrationUrl;
                userSettings.ActivationUrl = ActivationUrl;
                userSettings.GoogleAnalyticsAndroid = GoogleAnalyticsAndroid;
                userSettings.GoogleAnalyticsiOS = GoogleAnalyticsIos;
                userSettings.ValidateSSL = ValidateSsl;
            }
            // These values are written on every call, whatever the check above decided. A missing
            // release_features section yields an empty ReleaseFeatureConfiguration rather than
            // null, and its DevFeatures is then null.
            userSettings.ReleaseFeatures = CoreConfig.ReleaseFeatures ?? new ReleaseFeatureConfiguration();
            userSettings.OpenIdApiKey = CoreConfig.OpenIdApiKey;
            userSettings.OpenIdClientId = CoreConfig.OpenIdClientId;
            userSettings.OpenIdHostAccessUri = CoreConfig.OpenIdHostAccessUri;
            userSettings.OpenIdHostApiManagerUri = CoreConfig.OpenIdHostApiManagerUri;
            userSettings.OpenIdRedirectUri = CoreConfig.OpenIdRedirectUri;
            userSettings.AwsCredentialClientId = CoreConfig.AwsCredentialClientId;
            userSettings.AwsCredentialClientSecret = CoreConfig.AwsCredentialClientSecret;
            userSettings.AwsKmsIdKey = CoreConfig.AwsKmsIdKey;
        }
        #endregion

        #region Private methods
        private void SetConfiguration(string jsonConfiguration)
        {
            // JSON keys map to properties through the JsonProperty attributes below. Absent keys
            // leave strings null, ValidateSsl false and the nullable dev values null.
            CoreConfig = JsonConvert.DeserializeObject<CoreConfiguration>(jsonConfiguration);
        }
        #endregion

        #region Nested classes
        /// <summary>
        /// Mirrors the JSON layout of the configuration resource, with snake_case keys mapped to
        /// the properties.
        /// </summary>
        private class CoreConfiguration
        {
            [JsonProperty("web_url")]
            public string WebUrl { get; set; }

            [JsonProperty("web_browser_url")]
            public string WebBrowserUrl { get; set; }

            [JsonProperty("registration_url")]
            public string RegistrationUrl { get; set; }

            [JsonProperty("retirement_url")]
            public string RetirementUrl { get; set; }

            [JsonProperty("activation_url")]
            public string ActivationUrl { get; set; }

            [JsonProperty("google_analytics_android")]
            public string GoogleAnalyticsAndroid { get; set; }

            [JsonProperty("google_analytics_ios")]
            public string GoogleAnalyticsIos { get; set; }

            [JsonProperty("validate_ssl")]
            public bool ValidateSsl { get; set; }

            [JsonProperty("release_features")]
            public ReleaseFeatureConfiguration ReleaseFeatures { get; set; }

            [JsonProperty("open_id_api_key")]
            public string OpenIdApiKey { get; set; }

            [JsonProperty("open_id_redirect_uri")]
            public string OpenIdRedirectUri { get; set; }

            [JsonProperty("open_id_host_access_uri")]
            public string OpenIdHostAccessUri { get; set; }

            [JsonProperty("open_id_host_api_manager_uri")]
            public string OpenIdHostApiManagerUri { get; set; }

            [JsonProperty("open_id_client_id")]
            public string OpenIdClientId { get; set; }

            [JsonProperty("aws_credential_client_id")]
            public string AwsCredentialClientId { get; set; }

            [JsonProperty("aws_credential_client_secret")]
            public string AwsCredentialClientSecret { get; set; }

            [JsonProperty("aws_kms_id_key")]
            public string AwsKmsIdKey { get; set; }
        }

        /// <summary>
        /// Exposes the deserialized dev_features object through IReleaseFeatures. DevFeatures
        /// returns that same instance, or null when the JSON has no dev_features key.
        /// </summary>
        private class ReleaseFeatureConfiguration : IReleaseFeatures
        {
            [JsonProperty("dev_features")]
            public DevFeatureConfiguration DevFeatureConfiguration { get; set; }

            public IDevFeatures DevFeatures
            {
                get
                {
                    return DevFeatureConfiguration;
                }
            }
        }

        /// <summary>
        /// Both values are nullable, so an absent key can be told apart from zero or false.
        /// </summary>
        private class DevFeatureConfiguration : IDevFeatures
        {
            [JsonProperty("mock_meter_bg")]
            public int? MockMeterBg { get; set; }
            [JsonProperty("mock_meter_bg_high_flag")]
            public bool? MockMeterBgHighFlag { get; set; }
        }
        #endregion
    }
}
