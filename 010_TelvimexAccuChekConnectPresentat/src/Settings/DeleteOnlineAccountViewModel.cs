/*
 * Supports a web page screen where the user deletes their online account. It hands the view the
 * URLs, a certificate validation flag and a script that presses the page's delete control. It
 * shows a network alert when the page fails to load, and navigates back with a deleted flag once
 * the view reports the account is gone. The view decides the order of these calls; this class only
 * reacts to them.
 */
using System;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Web;
using Telvimex.AccuChekConnect.Core.Web.Client;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public class DeleteOnlineAccountViewModel : ScreenViewModel
    {
        private readonly IUserSettings _userSettings;
        private readonly ISettingsNavigator _navigator;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly INetworkMonitor _networkMonitor;
        private readonly IWebSettings _webSettings;
        public const string JavascriptDateTimeFormat = @"yyyy-MM-dd";
        private bool _handlingNetworkError = false;

        public DeleteOnlineAccountViewModel(IApplicationMetadata applicationMetadata, IWebSettings webSettings,
            IWebClientConfiguration configuration, IUserSettings userSettings, ISettingsNavigator settingsNavigator,
            IDialogBuilder dialogBuilder, INetworkMonitor networkMonitor)
        {
            _userSettings = userSettings;
            _navigator = settingsNavigator;
            _dialogBuilder = dialogBuilder;
            _networkMonitor = networkMonitor;
            _webSettings = webSettings;
            // Url is captured once here, while DeleteAccountUrl below reads the web settings on
            // every access.
            Url = webSettings.DeleteAccountUrl;
            // Copied once from the client configuration; later changes to that configuration are
            // not seen.
            ValidateSslCertificates = configuration.ValidateServerCertificate;
        }

        public string Url { get; private set; }

        public string ScreenTitle
        {
            get
            {
                return AppResources.DeleteAccount;
            }
        }

        public bool ValidateSslCertificates { get; private set; }

        public string AccountDeletedUrl
        {
            get { return _webSettings.AccountDeletedUrl; }
        }

        public string DeleteAccountUrl
        {
            get { return _webSettings.DeleteAccountUrl; }
        }
        public string DeleteAccountBaseUrl
        {
            get { return _webSettings.DeleteAccountBaseUrl; }
        }
        public string HomeUrl
        {
            get { return _webSettings.HomeUrl; }
        }

        /// <summary>
        /// Returns a javascript: URL that clicks the element with that id. It only has an effect
        /// once a page containing that element is loaded.
        /// </summary>
        public string TapDeleteButtonJavascript()
        {
            return "javascript: { document.getElementById('patient-info:showCloseAcountDialog').click()};";
        }

        public void DisplayPageLoadFailedError()
        {
            // No alert is shown while _handlingNetworkError is true. The callback passed here does
            // nothing when OK is pressed.
            if (!_handlingNetworkError)
            {
                DisplayNetworkError(() => { });   
            }

        }

        private void DisplayNetworkError(Action onOkCallback)
        {
            _dialogBuilder.ShowAlert(AppResources.HcpNetworkUnavailableTitle, AppResources.HcpNetworkUnavailable,
                                     AppResources.OkButton, onOkCallback);
        }

        public void HandleAccountDeleted()
        {
            // Passes AccountDeletedData with AccountDeleted set to true back through the settings
            // navigator.
            _navigator.GoBack(new AccountDeletedData { AccountDeleted = true });
        }
    }
}
