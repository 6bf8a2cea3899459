/*
 * Prompts the user about Bluetooth when a meter is registered and Bluetooth is off. With airplane
 * mode on it only shows an informational alert; otherwise it runs the shared enable-Bluetooth
 * workflow and logs its result. Nothing happens when no meter is registered or Bluetooth is
 * already on. The airplane check reads a device setting through the current activity's context, so
 * an activity must be current at that point.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.Provider;
using Telvimex.AccuChekConnect.Android.Presentation;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.Logging;
using static Android.Provider.Settings;
using static Android.Provider.Settings.System;

namespace Telvimex.AccuChekConnect.Android.MeterComms
{
    public class EnableBluetoothForReminders : IEnableBluetoothForReminders
    {
        private readonly IBluetoothStatus _bluetoothStatus;
        private readonly IRegisteredMeterRepository _registeredMeterRepository;
        private readonly IEnableBluetoothWorkflow _enableBluetoothWorkflow;
        private readonly IActivityTracker _activityTracker;
        private readonly IDialogBuilder _dialogBuilder;

        public EnableBluetoothForReminders(
            IBluetoothStatus bluetoothStatus,
            IRegisteredMeterRepository registeredMeterRepository,
            IEnableBluetoothWorkflow enableBluetoothWorkflow,
            IActivityTracker activityTracker,
            IDialogBuilder dialogBuilder)
        {
            _bluetoothStatus = bluetoothStatus;
            _registeredMeterRepository = registeredMeterRepository;
            _enableBluetoothWorkflow = enableBluetoothWorkflow;
            _activityTracker = activityTracker;
            _dialogBuilder = dialogBuilder;
        }

        public async Task ExecuteAsync()
        {
            if (HasMeterPairing())
            {
                // Bluetooth state is read once and reused, so both branches decide on the same
                // value.
                bool isBluetoothEnabled = IsBluetoothEnabled();

                if (IsAirplaneModeEnabled() && isBluetoothEnabled == false)
                {
                    ShowAirplaneDialog();
                }
                else if (isBluetoothEnabled == false)
                {
                    await ShowBluetoothDisabledDialog();
                }
            }
        }

        private bool HasMeterPairing()
        {
            // A non-null most recent registered meter counts as having a pairing.
            return _registeredMeterRepository.GetMostRecentRegisteredMeter() != null;
        }

        private bool IsBluetoothEnabled()
        {
            return _bluetoothStatus.IsBluetoothEnabled;
        }

        private bool IsAirplaneModeEnabled()
        {
            // Reads the "airplane_mode_on" value through Settings.System.GetInt; a missing value
            // defaults to 0, which counts as off, and only 1 counts as on.
            return GetInt(GetContext().ContentResolver, "airplane_mode_on", 0) == 1;
        }

        private void ShowAirplaneDialog()
        {
            _dialogBuilder.ShowAlert(
                AppResources.ReminderAirplaneModeDialogTitle,
                AppResources.ReminderAirplaneModeDialogBody,
                AppResources.OkButton);
        }

        private async Task ShowBluetoothDisabledDialog()
        {
            // Only the outcome is logged; the caller is not told whether Bluetooth ended up on.
            EnableBluetoothResult result = await _enableBluetoothWorkflow.ExecuteAsync(
                AppResources.ReminderBluetoothDialogTitle,
                AppResources.ReminderBluetoothDialogBody,
                AppResources.ReminderBluetoothErrorDialogBody);
            Logger.Log<EnableBluetoothForReminders>("Result from prompting to enable Bluetooth - " + result);
        }

        private Context GetContext()
        {
            // Throws if no activity is current, since CurrentActivity is used directly.
            return _activityTracker.CurrentActivity.Context;
        }
    }
}
