/*
 * Switches one screen between a logged-in and a logged-out state, driven by the view model's
 * IsAssociated flag. OnCreate sets the button labels, gives the view model the two commands it
 * calls back into the view with, and binds the buttons and the flag. UpdateView then sets the text
 * and the visibilities from the flag, both when the flag changes and on every resume. The view
 * model is created on first use of ViewModel and kept for the activity's life.
 */
using System.ComponentModel;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.iOS.Presentation.Settings;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings
{
    /// <summary>
    /// The online account entry screen: while logged in it shows who is logged in with logout and
    /// delete; otherwise it offers the online account login.
    /// </summary>
    [Activity]
    public class AccountTypeSelectionActivity : ActivityBase
    {
        [InjectView(Resource.Id.account_type_logged_in)]
        private TextView _loggedInText;

        [InjectView(Resource.Id.account_type_select_online)]
        private Button _selectOnlineButton;

        [InjectView(Resource.Id.account_type_logout)]
        private Button _logoutButton;

        [InjectView(Resource.Id.account_type_delete)]
        private Button _deleteButton;

        private AccountTypeSelectionViewModel _viewModel;

        /// <summary>
        /// Created on first access and cached, so the bindings in OnCreate and every later
        /// UpdateView work on the same instance.
        /// </summary>
        public AccountTypeSelectionViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<AccountTypeSelectionViewModel>());

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override MenuViewModel GetMenuItems() => MenuHelper.DefaultMenuWithoutSettings();

        protected override bool HasActionBarBackButton => true;

        protected override string LabelTitle => AppResources.SettingsWebAccount;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_account_type_selection);
            _selectOnlineButton.Text = AppResources.SettingsWebAccount;
            _logoutButton.Text = AppResources.Logout;
            _deleteButton.Text = AppResources.DeleteAccount;

            // The view supplies the commands the view model leaves to it.
            ViewModel.SelectAccuChekAccountCommand = new DelegateCommand(() => StartActivity(typeof(OnlineAccountActivity)));
            // Lets the view model make the screen redraw itself through UpdateView.
            ViewModel.RefreshViewCommand = new DelegateCommand(UpdateView);

            // Binds the command object assigned above, so the assignment has to come first; the
            // property's current value is what gets passed here.
            Bindings.BindCommand(ViewModel.SelectAccuChekAccountCommand, _selectOnlineButton);
            Bindings.BindCommand(ViewModel.LogoutCommand, _logoutButton);
            Bindings.BindCommand(ViewModel.NavigateToDeleteAccountCommand, _deleteButton);
            // Calls UpdateView whenever IsAssociated changes while the screen is open.
            Bindings.OneWayBind(ViewModel, vm => vm.IsAssociated, UpdateView);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Redraws on every return to the screen, since the login state may have changed on a
            // screen opened from here.
            UpdateView();
        }

        private void UpdateView()
        {
            bool associated = ViewModel.IsAssociated;
            // Associated shows the logged-in text and the logout button and hides the select
            // button; not associated shows only the select button. The text is also cleared when
            // hidden, so no old name stays in the view.
            _loggedInText.Text = associated ? ViewModel.GetLoggedInAsText() : string.Empty;
            _loggedInText.Visibility = associated ? ViewStates.Visible : ViewStates.Gone;
            _selectOnlineButton.Visibility = associated ? ViewStates.Gone : ViewStates.Visible;
            _logoutButton.Visibility = associated ? ViewStates.Visible : ViewStates.Gone;
            // Only an online account made through the app's own backend can be deleted from here.
            _deleteButton.Visibility = associated && ViewModel.IsUsingBrideZaBackend() ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
