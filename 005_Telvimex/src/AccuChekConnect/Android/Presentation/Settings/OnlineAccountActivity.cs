/*
 * Binds the online account screen to OnlineAccountViewModel. Username, password and the account
 * name are bound as text, and login, create account, picture upload and online site run the view
 * model's commands. UpdateView reruns whenever the association state or the login-data check
 * changes, swapping between the login controls and the account name.
 */
using System.ComponentModel;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Settings;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings
{
    /// <summary>
    /// Logs the app in to the online account, or opens the account creation page; once logged in
    /// it shows the account's name.
    /// </summary>
    [Activity]
    public class OnlineAccountActivity : ActivityBase
    {
        [InjectView(Resource.Id.online_account_username)]
        private EditText _usernameText;

        [InjectView(Resource.Id.online_account_password)]
        private EditText _passwordText;

        [InjectView(Resource.Id.online_account_login)]
        private Button _loginButton;

        [InjectView(Resource.Id.online_account_create)]
        private Button _createButton;

        [InjectView(Resource.Id.online_account_name)]
        private TextView _accountName;

        [InjectView(Resource.Id.online_account_picture_upload)]
        private CheckBox _pictureUploadCheckBox;

        [InjectView(Resource.Id.online_account_online_site)]
        private Button _onlineSiteButton;

        private OnlineAccountViewModel _viewModel;

        public OnlineAccountViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<OnlineAccountViewModel>());

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override MenuViewModel GetMenuItems() => ViewModel.MenuViewModel;

        protected override bool HasActionBarBackButton => true;

        protected override string LabelTitle => AppResources.SettingsWebAccount;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_online_account);

            // Username and password feed the view model, which works out HasRequiredLoginData from
            // them, and that in turn enables the login button in UpdateView.
            Bindings.BindText(ViewModel, vm => vm.Username, _usernameText);
            Bindings.BindText(ViewModel, vm => vm.Password, _passwordText);
            // The friendly name shown once the app is associated with an account; it is hidden
            // until then by UpdateView.
            Bindings.BindText(ViewModel, vm => vm.AssociationFriendlyName, _accountName);
            Bindings.BindCommand(ViewModel.LoginCommand, _loginButton);
            Bindings.BindCommand(ViewModel.CreateAccountCommand, _createButton);
            _pictureUploadCheckBox.Text = AppResources.SettingsWebAccountPictureUploadWifiOnly;
            _onlineSiteButton.Text = AppResources.SettingsWebAccountOnlineSite;
            // The box only mirrors the stored method: checked exactly when uploads are limited to
            // Wi-Fi. Any other method leaves it unchecked.
            Bindings.OneWayBind(ViewModel, vm => vm.PictureUploadMethod, method => _pictureUploadCheckBox.Checked = method == PictureUploadSettings.UploadOnWifiOnly);
            // Tapping the box does not set the method itself; it runs the toggle command, and the
            // one-way binding above then sets Checked from the method that results.
            Bindings.BindCommand(ViewModel.TogglePictureUploadMethodCommand, _pictureUploadCheckBox);
            Bindings.BindCommand(ViewModel.NavigateToOnlineSiteCommand, _onlineSiteButton);
            // Watches both properties, so a login that succeeds, or a change to the username or
            // password fields, reruns UpdateView.
            Bindings.OneWayBind(ViewModel, vm => vm.IsAssociated, vm => vm.HasRequiredLoginData, UpdateView);
        }

        /// <summary>
        /// Associated: username, password, login and create are gone and the account name is
        /// visible. Not associated: the reverse.
        /// </summary>
        private void UpdateView()
        {
            bool associated = ViewModel.IsAssociated;
            var loginVisibility = associated ? ViewStates.Gone : ViewStates.Visible;
            _usernameText.Visibility = loginVisibility;
            _passwordText.Visibility = loginVisibility;
            _loginButton.Visibility = loginVisibility;
            _createButton.Visibility = loginVisibility;
            _accountName.Visibility = associated ? ViewStates.Visible : ViewStates.Gone;
            // Enabled follows the login-data check even while the button is hidden, so it is
            // already correct when the login controls come back.
            _loginButton.Enabled = ViewModel.HasRequiredLoginData;
        }
    }
}
