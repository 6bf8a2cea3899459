/*
 * A menu entry for syncing with a meter over Bluetooth. Selection records an analytics event, then
 * checks the Bluetooth status in a fixed order and gives exactly one response: an unsupported
 * alert, the enable-Bluetooth workflow, a no-paired-meters alert, or a timed scanning dialog.
 */
namespace Telvimex.AccuChekConnect.Presentation.Menu
{
    using System;
    using System.Threading.Tasks;
    using Core;
    using Core.MeterComms;
    using Core.Navigation;
    using Core.Utilities.Analytics;
    using Localization.App;

    public partial class PullFromMeterMenuItemViewModel : MenuItemViewModel
    {
        private readonly IEventTracker _eventTracker;
        private readonly IBluetoothStatus _bluetoothStatus;
        private readonly IPairingNavigator _pairingNavigator;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly IEnableBluetoothWorkflow _enableBluetoothWorkflow;

        public PullFromMeterMenuItemViewModel(IBluetoothStatus bluetoothStatus,
            IPairingNavigator pairingNavigator,
            IEventTracker eventTracker,
            IDialogBuilder dialogBuilder,
            IEnableBluetoothWorkflow enableBluetoothWorkflow)
            : base(AppResources.SyncBt, MenuItem.PullFromMeter)
        {
            _bluetoothStatus = bluetoothStatus;
            _pairingNavigator = pairingNavigator;
            _eventTracker = eventTracker;
            _dialogBuilder = dialogBuilder;
            _enableBluetoothWorkflow = enableBluetoothWorkflow;
        }

        /// <summary>
        /// These getters query the status service on each access, so every selection sees the
        /// current adapter state.
        /// </summary>
        private bool BluetoothNotSupported
        {
            get { return !_bluetoothStatus.IsBluetoothAdapterSupported; }
        }

        private bool BluetoothNotEnabled
        {
            get { return !_bluetoothStatus.IsBluetoothEnabled; }
        }

        private bool BluetoothNotAllowed
        {
            get { return !_bluetoothStatus.IsBluetoothAllowed; }
        }

        private bool NoPairedMeters
        {
            get { return !_bluetoothStatus.HasPairings; }
        }

        protected override void ItemSelected()
        {
            _eventTracker.TrackEvent("ui", "uiButton", "menuSyncWithMeterClick", 1);

            // The first true condition wins: an unsupported adapter is reported even if it is also
            // off, and pairings are only checked once Bluetooth is supported, enabled and allowed.
            if (BluetoothNotSupported)
            {
                ShowBluetoothNotSupportedAlert();
            }
            else if (BluetoothNotEnabled || BluetoothNotAllowed)
            {
                ShowEnableBluetoothDialog();
            }
            else if (NoPairedMeters)
            {
                ShowNoPairedDevicesAlert();
            }
            else
            {
                ShowSearchingForMeterDialog();
            }
        }

        private void ShowBluetoothNotSupportedAlert()
        {
            _dialogBuilder.ShowAlert(
                string.Empty,
                AppResources.BluetoothUnsupported,
                AppResources.OkButton);
        }

        private void ShowEnableBluetoothDialog()
        {
            // The returned task is not awaited, so ItemSelected returns while the workflow is
            // still running.
            _enableBluetoothWorkflow.ExecuteAsync(
                AppResources.TurnOnBluetoothTitle,
                AppResources.TurnOnBluetoothDescription,
                AppResources.BluetoothTurnOnError);
        }

        private void ShowSearchingForMeterDialog()
        {
            // The dialog stays until its handle is disposed; the continuation does that ten
            // seconds after it appears, independent of any scan outcome.
            var busyDialog = _dialogBuilder.ShowBusyDialog(AppResources.ScanningTitle, AppResources.MeterNearbyMessage);
            Task.Delay(TimeSpan.FromSeconds(10)).ContinueWith(_ => busyDialog.Dispose());
        }
    }
}
