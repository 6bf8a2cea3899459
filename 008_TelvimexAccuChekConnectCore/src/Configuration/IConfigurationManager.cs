/*
 * Exposes the app's configured service addresses and analytics ids, a flag for SSL validation, and
 * a hook that writes configured defaults into user settings.
 */
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Core.Configuration
{
    /// <summary>
    /// The app's shipped configuration: service addresses and release features.
    /// </summary>
    public interface IConfigurationManager
    {
        string WebUrl { get; }
        string WebBrowserUrl { get; }
        string RetirementUrl { get; }
        string RegistrationUrl { get; }
        string ActivationUrl { get; }
        string GoogleAnalyticsAndroid { get; }
        string GoogleAnalyticsIos { get; }
        bool ValidateSsl { get; }
        /// <summary>
        /// Writes the configuration's default values into the given settings object.
        /// </summary>
        void ConfigureDefaultUserSettingsValues(IUserSettings userSettings);
    }
}
