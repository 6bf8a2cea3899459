/*
 * Drives an OpenID web login screen. The view is given InitialLoginUrl and RedirectUri, and it
 * passes an access code to LoginWithToken. The login manager fetches credentials and calls back
 * here, where they are serialized to JSON, stored as a web association and announced on the
 * TinyMessenger hub as a successful authentication. The class also manages a single busy dialog
 * and shows network alerts for the view.
 */
using System;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Web;
using Telvimex.AccuChekConnect.Core.Web.Model;
using Telvimex.AccuChekConnect.Localization.App;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public class SmartPixAccountViewModel : ScreenViewModel
    {
        private readonly OpenIdLoginManager openIdLoginManager;
        private readonly ITinyMessengerHub tinyMessenger;
        private readonly IWebSettings webSettings;
        private readonly ISettingsNavigator settingsNavigator;
        private readonly INetworkMonitor networkMonitor;
        private readonly IDialogBuilder dialogBuilder;
        private readonly IWebAssociationManager webAssociationManager;
        /// <summary>
        /// Holds the currently open busy dialog, or null when none is shown; HideLoadingDialog ends
        /// it by disposing it.
        /// </summary>
        private IDisposable busyDialog;

        public string AuthenticationKey { get; set; }
        public Action OnAuthComplete { get; set; }

        public SmartPixAccountViewModel(OpenIdLoginManager openIdLoginManager, ITinyMessengerHub tinyMessenger, IWebSettings webSettings,
            ISettingsNavigator settingsNavigator, INetworkMonitor networkMonitor, IDialogBuilder dialogBuilder, IWebAssociationManager webAssociationManager)
        {
            this.openIdLoginManager = openIdLoginManager;
            this.tinyMessenger = tinyMessenger;
            this.webSettings = webSettings;
            this.settingsNavigator = settingsNavigator;
            this.networkMonitor = networkMonitor;
            this.dialogBuilder = dialogBuilder;
            this.webAssociationManager = webAssociationManager;
        }

        public string InitialLoginUrl
        {
            get { return openIdLoginManager.InitialLoginUrl; }
        }

        public string RedirectUri
        {
            get { return openIdLoginManager.RedirectUri; }
        }

        public void LoginWithToken(string accessCode)
        {
            // Runs once the login manager has fetched credentials. The whole credential object is
            // passed as JSON into ServerAssociationCredentials, alongside fixed literal values for
            // the other fields.
            Action<OpenIdCredentials> onCredentialsFetched = resultCredentials =>
                {
                    string serverCredentialsJson = JsonConvert.SerializeObject(resultCredentials);
                    var serverCredentials = new ServerAssociationCredentials("123",
                                                                         "test.user@mail.example", serverCredentialsJson,
                                                                         new Uri("https://google.com/"),
                                                                         new Uri("https://google.com/"));
                    SaveGetAssociationResult(serverCredentials, "123",
                                                         "test.user@mail.example", "123", "123");
                    // Published only after SaveAssociation returns, so AUTH_SUCCESS subscribers
                    // find the association already saved.
                    tinyMessenger.Publish(new AuthenticationStateMessage(this, AuthenticationStateAction.AUTH_SUCCESS));
                };

            // Wait blocks the calling thread until the login task finishes; a failure in that task
            // surfaces here as an AggregateException.
            openIdLoginManager.LoginWithToken(accessCode, onCredentialsFetched).Wait();
        }

        public void OnNavigationError()
        {
            DisplayNetworkError(() => { });
        }

        private void DisplayNetworkError(Action onOkCallback)
        {
            dialogBuilder.ShowAlert(AppResources.HcpNetworkUnavailableTitle, AppResources.HcpNetworkUnavailable,
                                    AppResources.OkButton, onOkCallback);
        }

        public void HideLoadingDialog()
        {
            // Together with the null check in ShowLoadingDialog, this keeps at most one busy
            // dialog open, and repeated hide calls do nothing.
            if (busyDialog != null)
            {
                busyDialog.Dispose();
                busyDialog = null;
            }
        }

        public void ShowLoadingDialog()
        {
            if (busyDialog == null)
            {
                busyDialog = dialogBuilder.ShowBusyDialog(AppResources.PleaseWait, AppResources.SmartPixLoading);
            }
        }

        /// <summary>
        /// Unlike DisplayNetworkError, this alert is shown without an OK callback.
        /// </summary>
        public void ShowNetworkConnectionError()
        {
            dialogBuilder.ShowAlert(AppResources.ConnectionIssue, AppResources.ConnectionIssueMessage, AppResources.OkButton);
        }

        private void SaveGetAssociationResult(ServerAssociationCredentials serverCredentials, string patientGuid, string username, string associationFriendlyName, string deviceModelName)
        {
            // The device model name is stored in web settings before the association is saved.
            webSettings.SetDeviceModelName(deviceModelName);

            var associationInfo = new AssociationInfo(serverCredentials, username, associationFriendlyName, patientGuid);
            webAssociationManager.SaveAssociation(associationInfo);
        }
    }
}
