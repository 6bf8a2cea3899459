/*
 * Links the app to a web account by sending a username, a password and an optional activation code
 * to the association manager. The credentials come from the bound properties, which are typed in
 * or loaded from the pending-account cache. LoginAsync trims and checks the credentials and awaits
 * the association under a busy dialog. HandleCreateAssociationResult then turns the result into a
 * message or, on success, into an upload-agent switch, a status refresh and a full upload. The two
 * SetData overloads feed this path through shared fields: the stored activation code and the
 * one-shot pending-dialog flag.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Core.Web;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    /// <summary>
    /// Sets up and manages the link between the local device and the web account.
    /// </summary>
    [SuppressMessage("TestCoverage", "CodeQuality:SourceFile:001-000-012",
        Justification = "Reviewed")]
#pragma warning disable CoverageExclude // Application code
    public class OnlineAccountViewModel : AccountViewModelBase, IAcceptData<AccountActivationCode>,
                                          IAcceptData<PendingAccountData>
    {
        private readonly IDialogBuilder _dialogBuilder;
        private readonly IEmailClient _emailClient;
        private readonly IWebScheduler _webScheduler;
        private readonly ISettingsNavigator _settingsNavigator;
        private readonly AccountCredentialsCache _credentialsCache;
        private readonly IEventTracker _eventTracker;
        private readonly IWebAuthBackendManager _webAuthBackendManager;

        /// <summary>
        /// Set by SetData(PendingAccountData) and cleared when ShowPendingDataDialog shows the
        /// dialog, so each pending-data delivery shows the dialog at most once, whether
        /// automatically or by a later manual call.
        /// </summary>
        private bool _shouldShowPendingDialog;
        private bool _isAccountPending;
        /// <summary>
        /// Passed to every CreateAssociationAsync call. Only SetData(AccountActivationCode) assigns
        /// it and nothing here resets it, so later manual logins reuse the last code received.
        /// </summary>
        private AccountActivationCode _accountActivationCode = AccountActivationCode.None;
        /// <summary>
        /// Both credentials start as empty strings rather than null, so LoginAsync can call Trim
        /// and the login check can run before anything has been typed.
        /// </summary>
        private string _username = string.Empty;
        private string _password = string.Empty;

        private string _associationFriendlyName;

        /// <summary>
        /// Initializes a new instance of the <see cref="OnlineAccountViewModel" /> class.
        /// </summary>
        /// <param name="menuViewModelFactory">Factory to create corresponding Menu view model</param>
        /// <param name="userSettings">User Settings instance</param>
        /// <param name="dialogBuilder">Dialog builder instance</param>
        /// <param name="webBrowser">Web browser instance</param>
        /// <param name="emailClient">Email client instance</param>
        /// <param name="webAssociationManager">Web association manager instance</param>
        /// <param name="webScheduler">Web scheduler instance</param>
        /// <param name="settingsNavigator">Settings navigator instance</param>
        /// <param name="accountCredentialsCache">Account credentials cache instance</param>
        /// <param name="eventTracker">Event tracker instance</param>
        /// <param name="webAuthBackendManager">Web authorization backend manager</param>
        public OnlineAccountViewModel(IMenuViewModelFactory menuViewModelFactory, IUserSettings userSettings,
                                      IDialogBuilder dialogBuilder, IWebBrowser webBrowser,
                                      IEmailClient emailClient, IWebAssociationManager webAssociationManager,
                                      IWebScheduler webScheduler, ISettingsNavigator settingsNavigator,
                                      AccountCredentialsCache accountCredentialsCache, IEventTracker eventTracker,
                                      IWebAuthBackendManager webAuthBackendManager)
            : base(userSettings, webAssociationManager, webBrowser)
        {
            _dialogBuilder = dialogBuilder;
            _emailClient = emailClient;
            _webScheduler = webScheduler;
            _settingsNavigator = settingsNavigator;
            _credentialsCache = accountCredentialsCache;
            _eventTracker = eventTracker;
            _webAuthBackendManager = webAuthBackendManager;

            // The menu for this screen offers push to web, pull from meter and instructions, in
            // that order.
            MenuViewModel = menuViewModelFactory.Create(
                MenuItem.PushToWeb,
                MenuItem.PullFromMeter,
                MenuItem.Instructions);

            CreateAccountCommand = new DelegateCommand(CreateAccount);
            OpenEmailCommand = new DelegateCommand(OpenEmail);
            LoginCommand = new AsyncCommand(LoginAsync);

            // Order matters: the username is first read from the current association, then
            // overwritten by cached pending credentials if the cache has any.
            UpdateAssociationStatus();
            LoadCredentialsFromCache();
        }

        /// <summary>
        /// This flag is used to control automatic display of the pending account data dialog.
        /// You can use this to inhibit the pending account data dialog so that it doesn't get
        /// displayed when SetData() is called with pending account data.  After setting this flag to false
        /// you can then call ShowPendingDataDialog() to manually display the dialog if you need to.
        /// </summary>
        public bool AutoShowPendingDialog { get; set; } = true;

        public bool IsAccountPending
        {
            get
            {
                return _isAccountPending;
            }
            private set
            {
                RaiseAndSetIfChanged(ref _isAccountPending, value);
            }
        }

        public string Username
        {
            get { return _username; }
            set
            {
                RaiseAndSetIfChanged(ref _username, value);
                // HasRequiredLoginData is computed on each read, so every credential change must
                // raise its notification explicitly or bound login buttons would not re-enable.
                RaisePropertyChanged(nameof(HasRequiredLoginData));
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                RaiseAndSetIfChanged(ref _password, value);
                RaisePropertyChanged(nameof(HasRequiredLoginData));
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the required login data, username and password is present
        /// </summary>
        public bool HasRequiredLoginData => CheckIfLoginDataIsPresent();

        /// <summary>
        /// Property for Account Name
        /// </summary>
        public string AssociationFriendlyName
        {
            get
            {
                return _associationFriendlyName;
            }

            set
            {
                RaiseAndSetIfChanged(ref _associationFriendlyName, value);
            }
        }

        public ICommand CreateAccountCommand { get; }

        public ICommand OpenEmailCommand { get; }

        public AsyncCommand LoginCommand { get; }

        public MenuViewModel MenuViewModel { get; }

        /// <summary>
        /// A change of association flips IsAssociated, which is part of HasRequiredLoginData, so
        /// that property is re-announced before the base handling runs.
        /// </summary>
        protected override void OnAssociationChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(nameof(HasRequiredLoginData));
            base.OnAssociationChanged(sender, e);
        }

        /// <summary>
        /// As async void, callers cannot await this or catch its exceptions. If the app is already
        /// linked, the code is neither stored nor used, and an alert names the linked username
        /// instead.
        /// </summary>
        public async void SetData(AccountActivationCode activationCode)
        {
            if (IsAssociated)
            {
                string message = string.Format(
                    AppResources.CannotActivateWhenLoggedInMessage,
                    _webAssociationManager.Association.WebAccountUsername);
                _dialogBuilder.ShowAlert(
                    AppResources.ActivateYourAccountTitle,
                    message,
                    AppResources.OkButton);

                return;
            }

            _accountActivationCode = activationCode;
            // Logs in with whatever credentials are currently in the properties, for example those
            // loaded from the pending cache. If they are blank, only a prompt toast appears.
            await LoginAsync();
        }

        /// <summary>
        /// Sets the data on this viewmodel with the pending account data that was captured when the activation link was opened
        /// </summary>
        /// <param name="data">The pending account data</param>
        public void SetData(PendingAccountData data)
        {
            // The cache is updated first so that LoadCredentialsFromCache reads the new username
            // and password and marks the account as pending.
            _credentialsCache.Update(data);
            LoadCredentialsFromCache();
            _shouldShowPendingDialog = true;

            if (AutoShowPendingDialog)
            {
                ShowPendingDataDialog();
            }
        }

        /// <summary>
        /// Shows the pending data dialog
        /// </summary>
        public void ShowPendingDataDialog()
        {
            if (_shouldShowPendingDialog)
            {
                _shouldShowPendingDialog = false;
                // The message includes the cached email address. The OK button does nothing; the
                // second button opens the email client so the activation mail can be found.
                _dialogBuilder.ShowOptionsAlert(AppResources.ActivateYourAccountTitle,
                                                string.Format(AppResources.ConnectOnlineEmailSent,
                                                              _credentialsCache.AccountData.Email),
                                                AppResources.OkButton, () => { },
                                                AppResources.ActivationCodeNeededEmailButton, OpenEmail);
            }
        }

        private void LoadCredentialsFromCache()
        {
            // With an empty cache, the properties and IsAccountPending are left unchanged, so
            // nothing typed is erased.
            if (_credentialsCache.HasData)
            {
                Username = _credentialsCache.AccountData.Username;
                Password = _credentialsCache.AccountData.Password;
                IsAccountPending = true;
            }
        }

        private void CreateAccount()
        {
            // Records the create-account tap for analytics, with an empty label and a value of 1,
            // before navigating to the account creation screen.
            _eventTracker.TrackEvent("webAccount", "createAccount", "", 1);

            _settingsNavigator.ShowCreateOnlineAccount();
        }

        private void OpenEmail()
        {
            _emailClient.OpenEmailClient();
        }

        private bool CheckIfLoginDataIsPresent()
        {
            // An existing association counts as enough on its own. Otherwise both fields need
            // non-whitespace text: Username "ann" with Password "  " gives false.
            return IsAssociated || (!string.IsNullOrWhiteSpace(Username) &&
                                    (!string.IsNullOrWhiteSpace(Password)));
        }

        private async Task LoginAsync()
        {
            // Trimmed values are written back through the setters, so the view shows them and
            // change notifications fire. For example, " bob " becomes "bob", and a whitespace-only
            // entry becomes empty and hits the toast below.
            Username = Username.Trim();
            Password = Password.Trim();

            // The checks stop at the first missing field, so only one toast shows, with the
            // username checked before the password.
            if (string.IsNullOrWhiteSpace(Username))
            {
                _dialogBuilder.ShowToast(AppResources.PleaseEnterUsername);
                return;
            }

            if (string.IsNullOrWhiteSpace(Password))
            {
                _dialogBuilder.ShowToast(AppResources.PleaseEnterPassword);
                return;
            }

            CreateAssociationResult result;
            // The busy dialog is scoped to the await alone, so it is disposed before any result
            // alert or toast is shown, even if the call throws.
            using (_dialogBuilder.ShowBusyDialog(AppResources.PleaseWait,
                                                 AppResources.CreateAssociationDialogMessage))
            {
                result = await _webAssociationManager.CreateAssociationAsync(Username, Password,
                                                                             _accountActivationCode);
            }
            // A thrown exception skips this line, so no result message appears in that case.
            HandleCreateAssociationResult(result);
        }

        private void HandleCreateAssociationResult(CreateAssociationResult result)
        {
            switch (result)
            {
                case CreateAssociationResult.Success:
                    // On success the web upload agent is switched first, then the displayed name
                    // and username are refreshed from the new association, and only then is all
                    // local data scheduled for upload.
                    _webAuthBackendManager.UpdateWebUploadAgent(WebAuthBackend.BrideZaWebUploadAgent);
                    UpdateAssociationStatus();
                    _webScheduler.SendAllDataToWeb();
                    break;

                case CreateAssociationResult.NoNetworkError:
                    DisplayNoNetworkError();
                    break;

                case CreateAssociationResult.InvalidCredentials:
                    DisplayLoginIssueMessage();
                    break;

                case CreateAssociationResult.AccountPending:
                    DisplayAccountPendingMessage();
                    break;

                case CreateAssociationResult.Failure:
                    DisplayConnectionIssueMessage();
                    break;

                // Any result value not listed above shows no message and just refreshes the
                // displayed association status.
                default:
                    UpdateAssociationStatus();
                    break;
            }
        }

        private void UpdateAssociationStatus()
        {
            // Both bound properties are overwritten from the association, which replaces any
            // username typed in the field.
            AssociationFriendlyName = _webAssociationManager.Association.AssociationFriendlyName;
            Username = _webAssociationManager.Association.WebAccountUsername;
            if (!IsAssociated)
            {
                // An account that is not linked falls back to the Wi-Fi-only picture upload default
                PictureUploadMethod = PictureUploadSettings.UploadOnWifiOnly;
            }
        }

        /// <summary>
        /// A missing network is reported as a brief toast, while the other failures below use modal
        /// alerts with a single OK button.
        /// </summary>
        private void DisplayNoNetworkError()
        {
            _dialogBuilder.ShowToast(AppResources.NotCurrentlyConnectedMessage);
        }

        /// <summary>
        /// Used for the generic Failure result, as distinct from bad credentials or a pending
        /// account.
        /// </summary>
        private void DisplayConnectionIssueMessage()
        {
            _dialogBuilder.ShowAlert(AppResources.ConnectionIssue, AppResources.ConnectionIssueMessage,
                                     AppResources.OkButton);
        }

        /// <summary>
        /// Shown for InvalidCredentials; the entered credentials stay in the fields so the user can
        /// correct them.
        /// </summary>
        private void DisplayLoginIssueMessage()
        {
            _dialogBuilder.ShowAlert(AppResources.IncorrectLogin, AppResources.LoginFailMessage,
                                     AppResources.OkButton);
        }

        /// <summary>
        /// Shown when the account exists but is not activated yet. It reuses the title of the
        /// activation dialogs.
        /// </summary>
        private void DisplayAccountPendingMessage()
        {
            _dialogBuilder.ShowAlert(AppResources.ActivateYourAccountTitle, AppResources.AccountPendingErrorMessage,
                                     AppResources.OkButton);
        }
    }
#pragma warning restore CoverageExclude // Application code
}
