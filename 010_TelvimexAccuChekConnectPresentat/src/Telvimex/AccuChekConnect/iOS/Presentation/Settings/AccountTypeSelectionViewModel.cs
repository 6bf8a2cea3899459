/*
 * View model for the online-account settings screen: it reports which web backend the user is
 * logged into, handles logout and reacts to data passed in by navigation. Logout asks for
 * confirmation and deletes the current web association. On any result other than the two failure
 * values, it resets the upload agent, blanks the cached pending credentials and asks the view to
 * refresh. Incoming account-deletion data triggers the same logout path and then navigates back,
 * while an incoming activation code is refused with an alert when an association already exists.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Web;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.Settings;

namespace Telvimex.AccuChekConnect.iOS.Presentation.Settings
{
    public class AccountTypeSelectionViewModel : AccountViewModelBase,
        IAcceptData<AccountActivationCode>, IAcceptData<AccountDeletedData>
    {
        private readonly IDialogBuilder _dialogBuilder;
        private readonly AccountCredentialsCache _credentialsCache;
        private readonly WebAuthBackendManager _webAuthBackendManager;
        private readonly ISettingsNavigator _settingsNavigator;

        public ICommand SelectAccuChekAccountCommand { get; set; }
        public ICommand SelectSmartPixAccountCommand { get; set; }
        public ICommand LogoutCommand { get; set; }
        public ICommand OpenEmailCommand { get; }
        /// <summary>
        /// Set by the view from outside; it is invoked after a successful association delete and
        /// skipped when null.
        /// </summary>
        public ICommand RefreshViewCommand { get; set; }
        public ICommand NavigateToDeleteAccountCommand { get; }

        /// <summary>
        /// Read from the base class's association manager, and only put into text when the BrideZa
        /// backend is active.
        /// </summary>
        public string Username => _webAssociationManager.Association.WebAccountUsername;

        public AccountTypeSelectionViewModel(IUserSettings userSettings, IWebAssociationManager webAssociationManager,
            AccountCredentialsCache accountCredentialsCache, IDialogBuilder dialogBuilder,
            IWebBrowser webBrowser, WebAuthBackendManager webAuthBackendManager,
            ISettingsNavigator settingsNavigator)
            : base(userSettings, webAssociationManager, webBrowser)
        {
            _dialogBuilder = dialogBuilder;
            _credentialsCache = accountCredentialsCache;
            _webAuthBackendManager = webAuthBackendManager;
            _settingsNavigator = settingsNavigator;
            LogoutCommand = new AsyncCommand(Logout);
            NavigateToDeleteAccountCommand = new DelegateCommand(GoToDeleteAccount);
        }

        public bool IsAccountPending()
        {
            // Pending means the BrideZa backend is current and the credentials cache still holds
            // data.
            return IsUsingBrideZaBackend() && _credentialsCache.HasData;
        }

        public bool IsUsingBrideZaBackend()
        {
            return _webAuthBackendManager.GetCurrentUploadAgent() == WebAuthBackend.BrideZaWebUploadAgent;
        }

        public async Task Logout()
        {
            // Only an explicit Confirm logs out, and any other dialog result leaves the
            // association untouched. The message separates the details from the question with two
            // line breaks.
            if (
                (await _dialogBuilder.ShowConfirmOrCancelDialog(AppResources.Logout,
                    $"{AppResources.LogoutDetails}{Environment.NewLine + Environment.NewLine}" +
                    $"{AppResources.LogoutConfirmationQuestion}",
                    AppResources.Yes, AppResources.No)) == ConfirmCancelDialogResult.Confirm)
            {
                await LogoutAsync();
            }
        }

        /// <summary>
        /// Goes back only after the logout attempt completes; a failure result from the delete
        /// still shows its message and then navigates back.
        /// </summary>
        public async void SetData(AccountDeletedData accountDeleted)
        {
            if (accountDeleted.AccountDeleted)
            {
                await LogoutAsync();
            
                _settingsNavigator.GoBack();
            }
        }

        public void SetData(AccountActivationCode activationCode)
        {
            // An existing association blocks activation, so an alert with a backend-specific
            // message is shown and the activation screen is not opened.
            if (IsAssociated)
            {
                _dialogBuilder.ShowAlert(AppResources.ActivateYourAccountTitle,
                    GetCannotActivateWhenLoggedInMessage(),
                    AppResources.OkButton);
                return;
            }
            _settingsNavigator.ActivateOnlineAccount(activationCode);
        }
        
        public string GetLoggedInAsText()
        {
            // BrideZa shows the account username, while any other upload agent, including none,
            // gets the fixed SmartPix text.
            if (IsUsingBrideZaBackend())
            {
                return AppResources.LoggedInAs + " " + Username;
            }
            return AppResources.LoggedInToSmartPixOnline;
        }

        private string GetCannotActivateWhenLoggedInMessage()
        {
            if (IsUsingBrideZaBackend())
            {
                return string.Format(AppResources.CannotActivateWhenLoggedInMessage, Username);
            }
            return AppResources.CannotActivateWhenLoggedIntoSmartPixMessage;
        }

        private async Task LogoutAsync()
        {
            HandleDeleteAssociationResult(await _webAssociationManager.DeleteCurrentAssociationAsync());
        }

        private void GoToDeleteAccount()
        {
            _settingsNavigator.ShowDeleteOnlineAccount();
        }

        /// <summary>
        /// Only NoNetworkError and Failure are treated as errors; every other value falls to
        /// default and is handled as a successful logout.
        /// </summary>
        private void HandleDeleteAssociationResult(DeleteAssociationResult result)
        {
            switch (result)
            {
                case DeleteAssociationResult.NoNetworkError:
                    DisplayNoNetworkError();
                    break;
                case DeleteAssociationResult.Failure:
                    DisplayConnectionIssueMessage();
                    break;
                default:
                    _webAuthBackendManager.UpdateWebUploadAgent(WebAuthBackend.NoWebUploadAgent);
                    // Clearing runs before the refresh so the view re-reads state after the cache
                    // is blanked.
                    ClearCacheAndCredentials();
                    RefreshViewCommand?.Execute(null);
                    break;
            }
        }

        private void ClearCacheAndCredentials()
        {
            _credentialsCache.Update(PendingAccountData.Blank);
        }
        
        private void DisplayNoNetworkError()
        {
            // A missing network is reported with a toast, whereas other failures get an alert that
            // needs dismissing.
            _dialogBuilder.ShowToast(AppResources.NotCurrentlyConnectedMessage);
        }

        private void DisplayConnectionIssueMessage()
        {
            _dialogBuilder.ShowAlert(AppResources.ConnectionIssue,
                AppResources.ConnectionIssueMessage, AppResources.OkButton);
        }
    }
}
