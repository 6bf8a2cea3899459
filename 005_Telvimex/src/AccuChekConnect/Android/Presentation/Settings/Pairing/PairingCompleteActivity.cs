/*
 * Shows the success screen after a meter is paired. Its texts come from PairingCompleteViewModel.
 * The screen sends the meter settings when it resumes, and it routes Close and the back key
 * through the same view-model command. Two one-way bindings follow the view model: one updates
 * whether the sync-time note is visible, and the other goes to a registration-state handler.
 */
using System.ComponentModel;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.MeterPairing;
using AppResources = Telvimex.AccuChekConnect.Localization.App.AppResources;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings.Pairing
{
    /// <summary>
    /// Rotation and screen-size changes are declared as handled, so Android does not recreate the
    /// activity and OnCreate is not run again for them.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation , Exported=false)]
    public class PairingCompleteActivity : PairingActivityBase
    {
        [InjectView(Resource.Id.pair_success_header)] readonly TextView _pairSuccessHeader;
        [InjectView(Resource.Id.pair_success_title)] readonly TextView _pairSuccessTitle;
        [InjectView(Resource.Id.view_sync_details_text)] readonly TextView _viewSyncDetailsText;
        [InjectView(Resource.Id.sync_time_enabled_text)] readonly TextView _syncTimeEnabledText;
        [InjectView(Resource.Id.view_sync_details_button)] readonly LinearLayout _viewSyncDetailsButton;
        [InjectView(Resource.Id.pairing_complete_continue)] readonly Button _backButton;
        [InjectView(Resource.Id.divider)] readonly LinearLayout _divider;
        /// <summary>
        /// Wraps the call that sends meter settings. Execute is called on every OnResume and
        /// Dispose in OnDestroy.
        /// </summary>
        readonly OneShot _sendMeterSettings;

        protected override bool HasActionBarBackButton => true;
        protected override string LabelTitle => AppResources.SettingsPair;
        
        PairingCompleteViewModel _viewModel;
        public PairingCompleteViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<PairingCompleteViewModel>());
        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        public override string AnalyticsScreenName => "Meter Pair Success";

        public PairingCompleteActivity()
        {
            // Assigned in the constructor because the field is readonly. The lambda reads
            // ViewModel only when it runs, which happens after OnCreate.
            _sendMeterSettings = new OneShot(() => { ViewModel.SendMeterSettingsAsync(); });
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.PairingCompleteActivity);
            _pairSuccessHeader.Text = ViewModel.TitleText;
            _pairSuccessTitle.Text = ViewModel.MessageText;
            _viewSyncDetailsText.Text = ViewModel.SyncDetailsButtonText;
            _syncTimeEnabledText.Text = ViewModel.SyncTimeEnabledText;
            // Hidden at first; the SyncTimeEnabled binding below decides whether it is shown.
            _syncTimeEnabledText.Visibility = global::Android.Views.ViewStates.Gone;
            _backButton.Text = AppResources.Close;
            Bindings.BindCommand(ViewModel.CloseCommand, _backButton);
            Bindings.BindCommand(ViewModel.SyncDetailsCommand, _viewSyncDetailsButton);
            Bindings.OneWayBind<PairingCompleteViewModel, bool>( ViewModel, vm => vm.CanRegisterMeter,
                HandleRegistrationState );
            Bindings.OneWayBind<PairingCompleteViewModel, bool>( ViewModel, vm => vm.SyncTimeEnabled,
                UpdateSyncTimeEnabledTextVisibility);
        }

        protected override void OnResume()
        {
            base.OnResume();
            _sendMeterSettings.Execute();
        }

        protected override MenuViewModel GetMenuItems() => MenuHelper.MenuIrrelevant();

        /// <summary>
        /// Back goes through CloseCommand instead of the default finish, so the back key and the
        /// Close button end the same way.
        /// </summary>
        public override void OnBackPressed()
        {
            ViewModel.CloseCommand.Execute(null);
        }

        protected override void OnDestroy()
        {
            // Disposed before base.OnDestroy so the wrapped send is released while the activity is
            // still being torn down.
            _sendMeterSettings.Dispose();
            base.OnDestroy();
        }

        void HandleRegistrationState( bool canRegisterMeter )
        {
        }

        void UpdateSyncTimeEnabledTextVisibility( bool syncTimeEnabled )
        {
            // Gone rather than Invisible, so the note takes no layout space when sync time is off.
            _syncTimeEnabledText.Visibility = syncTimeEnabled ? global::Android.Views.ViewStates.Visible : global::Android.Views.ViewStates.Gone;
        }
    }
}
