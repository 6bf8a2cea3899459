using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Web;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Android.Platform
{
    /// <summary>
    /// When the online account's sign-in can no longer be renewed, tells the user that the sign-in
    /// failed.
    /// </summary>
    public class RefreshFailureHandler : IRefreshFailureHandler
    {
        private readonly IDialogBuilder _dialogBuilder;

        public RefreshFailureHandler(IDialogBuilder dialogBuilder)
        {
            _dialogBuilder = dialogBuilder;
        }

        public void HandleRefreshFailureEvent()
        {
            _dialogBuilder.ShowAlert(AppResources.SettingsWebAccount, AppResources.LoginFailMessage, AppResources.OkButton);
        }
    }
}
