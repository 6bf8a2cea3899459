/*
 * Guides the user through turning Bluetooth on. It first requests the runtime permissions
 * Bluetooth needs and returns at once if there is no adapter or the adapter is already enabled;
 * otherwise it asks for confirmation, calls BluetoothAdapter.Enable and waits for the adapter's
 * state broadcast. A nested receiver completes a TaskCompletionSource shared with ExecuteBtLoop,
 * and _waitingOnStateChange tells it whether a wait is in progress. After a failed attempt the
 * user is offered Try Again until Bluetooth is on or they cancel.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Android.Bluetooth;
using Android.Content;
using AndroidX.Core.App;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.ObleVo.Android.Presentation;
using Telvimex.ObleVo.Localization.App;
using Telvimex.Logging;
using Build = Android.OS.Build;

namespace Telvimex.ObleVo.Android.MeterComms
{
    public class EnableBluetoothWorkflow : IEnableBluetoothWorkflow
    {
        private readonly IDialogBuilder _dialogBuilder;
        private readonly IActivityTracker _activityTracker;

        /// <summary>
        /// True only from the start of an enable attempt until the finally block of ExecuteBtLoop;
        /// the receiver ignores broadcasts outside that window.
        /// </summary>
        private bool _waitingOnStateChange;
        private BroadcastReceiver _receiver;
        /// <summary>
        /// Replaced with a new source before each attempt and after each awaited result; the
        /// receiver completes whichever source is current.
        /// </summary>
        private TaskCompletionSource<State> _completionSource;

        /// <summary>
        /// Below Android 12, fine location is the only permission requested at runtime.
        /// </summary>
        private readonly string[] FineLocationPermissionGroup = {Manifest.Permission.AccessFineLocation};
        /// <summary>
        /// Requested on Android 12 and later: the connect and scan permissions plus fine location.
        /// </summary>
        private readonly string[] BluetoothV31Permissions =
        {
            Manifest.Permission.BluetoothConnect,
            Manifest.Permission.BluetoothScan,
            Manifest.Permission.AccessFineLocation
        };

        public EnableBluetoothWorkflow(IDialogBuilder dialogBuilder, IActivityTracker activityTracker)
        {
            _dialogBuilder = dialogBuilder;
            _activityTracker = activityTracker;
        }

        /// <summary>
        /// Outcomes: no adapter gives Cancelled, an adapter already on gives Enabled, and declining
        /// the first dialog gives Cancelled. After an attempt that does not reach On, each Try
        /// Again checks IsEnabled first, so a user who turned Bluetooth on elsewhere gets Enabled
        /// without a new attempt. Cancel returns the last attempt's result, which is always
        /// Cancelled at that point.
        /// </summary>
        public async Task<EnableBluetoothResult> ExecuteAsync(string confirmationTitle, string confirmationMessage, string tryAgainMessage)
        {
            if (BluetoothAdapter.DefaultAdapter == null)
            {
                return EnableBluetoothResult.Cancelled;
            }
            // Sends the permission request and continues at once; the user's answer arrives later
            // through the activity, not here.
            TryToGetPermissions();
            if (BluetoothAdapter.DefaultAdapter.IsEnabled)
            {
                return EnableBluetoothResult.Enabled;
            }

            EnableBluetoothResult result = EnableBluetoothResult.Cancelled;

            if ((await _dialogBuilder.ShowConfirmOrCancelDialog(
                    confirmationTitle,
                    confirmationMessage,
                    AppResources.TurnOnButton,
                    AppResources.CancelButton)) == ConfirmCancelDialogResult.Confirmed)
            {
                result = await ExecuteBtLoop();

                while (result != EnableBluetoothResult.Enabled)
                {
                    if ((await _dialogBuilder.ShowConfirmOrCancelDialog(
                            confirmationTitle,
                            tryAgainMessage,
                            AppResources.TryAgainButton,
                            AppResources.CancelButton)) == ConfirmCancelDialogResult.Confirmed)
                    {
                        if (BluetoothAdapter.DefaultAdapter.IsEnabled)
                        {
                            return EnableBluetoothResult.Enabled;
                        }
                        result = await ExecuteBtLoop();
                    }
                    else
                    {
                        return result;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// From Android 12, the three-permission set is requested under code 1005; from Android 6
        /// to 11, only fine location under code 1002. Below Android 6, permissions are granted at
        /// install, so nothing is requested.
        /// </summary>
        private void TryToGetPermissions()
        {
            if (Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.S)
            {
                GetPermissions(BluetoothV31Permissions, 1005);
            }
            else if (Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.M)
            {
                GetPermissions(FineLocationPermissionGroup, 1002);
            }
        }

        /// <summary>
        /// Does nothing when every permission in the group is already granted. If any is missing
        /// and the system advises a rationale for any of them, a rationale dialog comes before the
        /// request; otherwise the system request runs directly. permissionId is the request code
        /// the activity receives along with the result.
        /// </summary>
        public void GetPermissions(string[] permissionGroup, int permissionId)
        {
            var context = _activityTracker.CurrentActivity.Context;

            //is the permission granted?
            if (permissionGroup.Where(g => context.CheckSelfPermission(g) != global::Android.Content.PM.Permission.Granted).Any())
            {
                //has the user previously denied permission?  then show rationale
                if (permissionGroup.Where(g => ActivityCompat.ShouldShowRequestPermissionRationale((global::Android.App.Activity)_activityTracker.CurrentActivity, g)).Any())
                {
                    ShowPermissionRationales(permissionGroup, permissionId);
                }
                else //this may have been the first request to the device, thus no need to show rationale
                {
                    ActivityCompat.RequestPermissions((global::Android.App.Activity)_activityTracker.CurrentActivity, permissionGroup, permissionId);
                }
            }

        }

        /// <summary>
        /// The dialog cannot be cancelled, so the only way out is the positive button, which then
        /// makes the actual permission request.
        /// </summary>
        private void ShowPermissionRationales(string[] permissionGroup, int permissionId)
        {
            var requestLocationPermissionRationaleDialog = new global::Android.App.AlertDialog.Builder(_activityTracker.CurrentActivity.Context);
            requestLocationPermissionRationaleDialog.SetTitle(AppResources.PermissionsRequestTitle);
            requestLocationPermissionRationaleDialog.SetMessage(AppResources.PermissionsRequestCoarseLocation);
            requestLocationPermissionRationaleDialog.SetPositiveButton(AppResources.PermissionsRequestPositiveButtonText, (senderAlert, args) =>
            {
                ActivityCompat.RequestPermissions((global::Android.App.Activity)_activityTracker.CurrentActivity, permissionGroup, permissionId);
            });
            requestLocationPermissionRationaleDialog.SetCancelable(false);
            requestLocationPermissionRationaleDialog.Show();
        }

        /// <summary>
        /// One enable attempt: register for adapter state broadcasts, show a busy dialog, call
        /// Enable, then await the receiver until the state is On (Enabled) or Off (Cancelled). If
        /// Enable returns false, the wait is skipped and Cancelled is returned. The finally block
        /// unregisters and disposes the receiver and clears the waiting flag on every exit,
        /// including an exception.
        /// </summary>
        private async Task<EnableBluetoothResult> ExecuteBtLoop()
        {
            IntentFilter intentFilter = new IntentFilter();
            intentFilter.AddAction(BluetoothAdapter.ActionStateChanged);
            // Registered before Enable is called, so the state broadcast that Enable triggers
            // cannot arrive unobserved.
            _receiver = new BtStateChangeReceiver(this);

            _activityTracker.CurrentActivity.Context.RegisterReceiver(_receiver, intentFilter);
            try
            {
                using (_dialogBuilder.ShowBusyDialog(string.Empty, AppResources.EnablingBluetooth))
                {
                    _waitingOnStateChange = true;
                    // The flag and the source are set before Enable, so a broadcast that arrives
                    // straight after the call finds a live source.
                    _completionSource = new TaskCompletionSource<State>();

                    if (BluetoothAdapter.DefaultAdapter.Enable())
                    {
                        var result = State.TurningOn;
                        // Example: Enable returns true and the adapter broadcasts TurningOn, which
                        // the receiver ignores, then On; the receiver completes the source with
                        // On, the loop exits and Enabled is returned.
                        while (result != State.Off && result != State.On)
                        {
                            result = await _completionSource.Task;
                            _completionSource = new TaskCompletionSource<State>();
                        }

                        switch (result)
                        {
                            case State.Off:
                                return EnableBluetoothResult.Cancelled;
                            case State.On:
                                return EnableBluetoothResult.Enabled;
                        }
                    }
                }
            }
            finally
            {
                _activityTracker.CurrentActivity.Context.UnregisterReceiver(_receiver);
                _waitingOnStateChange = false;
                _receiver.Dispose();
                _receiver = null;
            }

            return EnableBluetoothResult.Cancelled;
        }

        private sealed class BtStateChangeReceiver : BroadcastReceiver
        {
            private readonly EnableBluetoothWorkflow _enclosing;


            public BtStateChangeReceiver(EnableBluetoothWorkflow _enclosing)
            {
                this._enclosing = _enclosing;
            }

            /// <summary>
            /// Ends the wait only for the state-changed action while a wait is active; TrySetResult
            /// leaves an already completed source unchanged, so a second end state that arrives
            /// before the loop renews the source is dropped.
            /// </summary>
            public override void OnReceive(Context context, Intent intent)
            {
                var action = intent.Action;
                if(_enclosing._waitingOnStateChange && action.Equals(BluetoothAdapter.ActionStateChanged))
                {
                    // A missing ExtraState reads as -1, which matches neither On nor Off and so is
                    // ignored.
                    var state = (State)intent.Extras.GetInt(BluetoothAdapter.ExtraState, -1);
                    // Only On or Off ends the wait, so an end state that follows a turning state
                    // before the loop awaits again is not lost.
                    if (state == State.On || state == State.Off)
                    {
                        _enclosing._completionSource.TrySetResult(state);
                    }
                }
                else
                {
                    Telvimex.Logging.Logger.Log<EnableBluetoothWorkflow>("recieved BT state change, but we're not waiting for a change");
                }
            }
        }
    }
}
