/*
 * Lets the user pick which kind of device to pair, and gets the Bluetooth or location permissions
 * that pairing needs before any pairing screen opens. Permissions are requested while bindings are
 * set up in OnCreate. The answer comes back in OnRequestPermissionsResult, matched by request code
 * 1002 (fine location only) or 1005 (Bluetooth set). Once permission is granted,
 * StartBluetoothService starts the background services. Each device button is bound to a
 * view-model command that opens the matching instructions screen. Results from later pairing
 * screens reach this activity through the OnActivityResult override inherited from
 * PairingActivityBase.
 */
using System.ComponentModel;
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using AndroidX.Core.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.MeterPairing;
using AppResources = Telvimex.AccuChekConnect.Localization.App.AppResources;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings.Pairing
{
    [Activity]
    public class ChoosePairingDeviceActivity : PairingActivityBase
    {
        [InjectView(Resource.Id.choose_connect_device_header)]
        private TextView _title;
        [InjectView(Resource.Id.pair_accu_chek_combo_bridge_header)]
        private TextView _pairBridgeAndMainStream;
        [InjectView(Resource.Id.pair_accu_chek_combo_bridge_button)]
        private LinearLayout _pairBridgeAndMainStreamButton;
        [InjectView(Resource.Id.pair_value_stream_header)]
        private TextView _pairValueStream;
        [InjectView(Resource.Id.pair_value_stream_button)]
        private LinearLayout _pairValueStreamButton;
        [InjectView(Resource.Id.pair_us_meter_header)]
        private TextView _pairUsMeter;
        [InjectView(Resource.Id.pair_us_meter_button)]
        private LinearLayout _pairUsMeterButton;
        [InjectView(Resource.Id.choose_device_ok)]
        private Button _okButton;
        [InjectView(Resource.Id.choose_device_cancel)]
        private Button _backButton;
        [InjectView(Resource.Id.divider)]
        private LinearLayout _divider;
        /// <summary>
        /// Single permission requested on API 23 up to, but not including, API 31, together with
        /// request code 1002.
        /// </summary>
        readonly string[] FineLocationPermissionGroup = new[] { Manifest.Permission.AccessFineLocation };
        /// <summary>
        /// Permission set requested on API 31 and later, together with request code 1005; fine
        /// location is included alongside the Bluetooth scan and connect permissions.
        /// </summary>
        readonly string[] BluetoothV31Permissions = new[] { Manifest.Permission.BluetoothConnect, Manifest.Permission.BluetoothScan, Manifest.Permission.AccessFineLocation };

        protected override bool HasActionBarBackButton => true;
        protected override string LabelTitle => AppResources.SettingsPair;

        private ChoosePairingDeviceViewModel _viewModel;
        /// <summary>
        /// Created on first access and cached, so every binding below uses the same view-model
        /// instance.
        /// </summary>
        public ChoosePairingDeviceViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<ChoosePairingDeviceViewModel>());
        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        public override string AnalyticsScreenName => "Meter Pair Select Meter";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The layout has to be set before any of the view fields are touched in the setup
            // calls that follow.
            SetContentView(Resource.Layout.ChoosePairingDeviceActivity);
            // This screen moves on through the device buttons, so the shared layout's Next button
            // and its divider are hidden.
            _okButton.Visibility = global::Android.Views.ViewStates.Gone;
            _divider.Visibility = global::Android.Views.ViewStates.Gone;
            SetUpLocalization();
            SetUpBindings();
            SetUpListeners();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            Telvimex.Logging.Logger.Log("Value Stream OnActivityResult called");
            // A retry result is not passed to the base class, so this activity does not finish
            // itself; the chooser stays open for another attempt.
            if (resultCode != RetryResult)
                base.OnActivityResult(requestCode, resultCode, data);
        }

        protected override MenuViewModel GetMenuItems() => MenuHelper.MenuIrrelevant();

        void SetUpBindings()
        {
            // Runs before the commands are bound, so the permission prompt appears as soon as the
            // screen is created.
            TryToGetPermissions();
            Bindings.BindCommand(ViewModel.BridgeAndMainStreamInstructions, _pairBridgeAndMainStreamButton);
            Bindings.BindCommand(ViewModel.ValueStreamInstructions, _pairValueStreamButton);
            Bindings.BindCommand(ViewModel.UsMeterInstructions, _pairUsMeterButton);
        }

        void SetUpLocalization()
        {
            _title.Text = AppResources.SettingsPairingChooseDeviceTitle;
            _pairBridgeAndMainStream.Text = AppResources.ChooseDeviceScreenPairBridgeAndMainStream;
            _pairValueStream.Text = AppResources.ChooseDeviceScreenPairValueStream;
            _pairUsMeter.Text = AppResources.ChooseDeviceScreenPairUsMeter;
            _backButton.Text = AppResources.BackButton;
            _okButton.Text = AppResources.NextButton;
        }

        void SetUpListeners()
        {
            _backButton.Click += (sender, args) => OnBackPressed();
        }

        private void TryToGetPermissions()
        {
            // Checked from newest to oldest so that API 31 and later get the Bluetooth set. Below
            // API 23 nothing is requested, because those permissions are granted at install time.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.S)
                GetPermissions(BluetoothV31Permissions, 1005);
            else if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                GetPermissions(FineLocationPermissionGroup, 1002);
        }

        /// <summary>
        /// Shows one non-cancelable explanation dialog; its only button repeats the same permission
        /// request with the same request code.
        /// </summary>
        private void ShowPermissionRationales(string[] permissionGroup, int permissionId)
        {
            var b = new AlertDialog.Builder(Context)
                .SetTitle(AppResources.PermissionsRequestTitle)
                .SetMessage(AppResources.PermissionsRequestCoarseLocation)
                .SetPositiveButton(AppResources.PermissionsRequestPositiveButtonText, (senderAlert, args) =>
                {
                    ActivityCompat.RequestPermissions(this, permissionGroup, permissionId);
                })
                .SetCancelable(false);
            b.Create().Show();
        }

        public void GetPermissions(string[] permissionGroup, int permissionId)
        {
            // Does nothing when every permission in the group is already granted. In that case no
            // result callback follows, so StartBluetoothService is not reached from this path.
            if (permissionGroup.Where(g => Context.CheckSelfPermission(g) != Permission.Granted).Any())
            {
                // If the system says an explanation should be shown for any permission in the
                // group, the request goes through the rationale dialog; otherwise it is made
                // directly.
                if (permissionGroup.Where(g => ActivityCompat.ShouldShowRequestPermissionRationale(this, g)).Any())
                    ShowPermissionRationales(permissionGroup, permissionId);
                else
                    ActivityCompat.RequestPermissions(this, permissionGroup, permissionId);
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Request 1002 holds a single permission, so only the first grant result is checked.
            // An empty array, which means the request was interrupted, counts as a denial.
            if (requestCode == 1002)
            {
                if (grantResults.Length == 0 || grantResults[0] != Permission.Granted)
                {
                    var c = new AlertDialog.Builder(Context)
                        .SetTitle(AppResources.PermissionsRequestTitle)
                        .SetMessage(string.Format(AppResources.PermisionsRequestDeniedMessage,
                                                  AppResources.PermissionsRequestCoarseLocation,
                                                  AppResources.PermisionsRequestDeniedAndroidSettingsMessage))
                        .SetPositiveButton(
                            AppResources.PermisionsRequestDeniedAndroidSettingsButton,
                            (senderAlert, args) =>
                            {
                                // The chooser is closed first, then the app's system settings page
                                // is opened so the user can grant the permission by hand.
                                OnBackPressed();
                                OpenPermissionsSettings(this);
                            })
                        .SetNegativeButton(AppResources.CancelButton, (senderAlert, args) => OnBackPressed())
                        .SetCancelable(false);
                    c.Create().Show();
                }
                else
                {
                    StartBluetoothService();
                }
            }
            else if (requestCode == 1005)
            {
                // Every entry must be granted. Enumerable.All is true for an empty array, so an
                // empty result array also starts the services.
                if (grantResults.All(r => r == Permission.Granted))
                    StartBluetoothService();
                else
                    OnBackPressed();
            }
        }

        public static void OpenPermissionsSettings(Activity activity)
        {
            // Opens the system app-details settings page for this package.
            var intent = new Intent(global::Android.Provider.Settings.ActionApplicationDetailsSettings, Uri.Parse("package:" + activity.PackageName));
            intent.AddCategory(global::Android.Content.Intent.CategoryDefault);
            // NewTask lets the settings page start in its own task.
            intent.SetFlags(global::Android.Content.ActivityFlags.NewTask);
            activity.StartActivity(intent);
        }

        private void StartBluetoothService()
        {
            // Starts the domain service with only the second flag set, then the Bluetooth manager
            // service with a visible notification.
            Android.Application.OnBootBroadcastReceiver.StartDomainService(ApplicationContext, startBriDomainService: false, startMsDomainService: true);
            Android.Application.OnBootBroadcastReceiver.StartBTManagerService(ApplicationContext, withNotification: true);
        }
    }
}
