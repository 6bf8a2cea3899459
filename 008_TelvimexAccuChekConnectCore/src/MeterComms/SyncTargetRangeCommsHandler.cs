/*
 * Keeps the single target blood-glucose range on a Combo meter in line with the app's settings by
 * sending BLE requests through the platform comms handler. ActivateSyncUIOnValueStreamMismatch
 * reads the meter's range after a configured delay, and HandleResponse, routed by a private state,
 * compares the reply with the app's values in mg/dL. A match, an inactive range or no usable data
 * ends the flow at once. A meter range outside valid bounds is overwritten with the app's range,
 * while a valid but different one is shown or notified. That flow resumes only when
 * SyncAppTargetRangeToValueStream or NoSyncAppTargetRangeToMeterUninitProcedure is called. Flows
 * end by raising Final, a write's outcome goes into TargetRangeSuccess, and a lock keeps the
 * write-failure alert to one per attempt.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using Telvimex.AccuChekConnect.Core.Application;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.BLELib.Profile.Core;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.Core.MeterComms
{
    public class SyncTargetRangeCommsHandler
    {
        /// <summary>
        /// Fills both bounds of the two range slots the sync does not use, next to the single
        /// Active range it writes.
        /// </summary>
        private const ushort UnusedField = 0xFFFF;

        private readonly IUserSettings _userSettings;
        private readonly TaskFactory _taskFactory;
        private readonly ICommunicationDelayConfiguration _delayConfiguration;
        private readonly IPlatformCommsHandler _commsHandler;
        private readonly ITargetRangeNavigator _targetRangeNavigator;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly IApplicationState _applicationState;
        private readonly ISyncTargetRangeDialogBuilder _syncTargetRangeDialogBuilder;
        private readonly RequestFactory _requestFactory;
        /// <summary>
        /// Starts as Inactive, the enum's default, and only Activate and Sync change it;
        /// HandleResponse uses it to pick a handler.
        /// </summary>
        private State _state;
        private MacAddress _meterMacAddress;
        private DeviceType _meterDeviceType;
        /// <summary>
        /// True while the current write attempt may still show its failure alert. The task thread,
        /// Disconnect and response handling all clear it under _failDialogLock.
        /// </summary>
        private bool _showFailDialog;
        private readonly object _failDialogLock;

        public SyncTargetRangeCommsHandler(
            IUserSettings userSettings,
            ICommunicationDelayConfiguration delayConfiguration,
            IPlatformCommsHandler commsHandler,
            ITargetRangeNavigator targetRangeNavigator,
            IDialogBuilder dialogBuilder,
            IApplicationState applicationState,
            ISyncTargetRangeDialogBuilder syncTargetRangeDialogBuilder)
        {
            _userSettings = userSettings;
            _delayConfiguration = delayConfiguration;
            _commsHandler = commsHandler;
            _targetRangeNavigator = targetRangeNavigator;
            _dialogBuilder = dialogBuilder;
            _applicationState = applicationState;
            _syncTargetRangeDialogBuilder = syncTargetRangeDialogBuilder;

            // TaskScheduler.Default puts the delayed request work on the thread pool instead of
            // the caller's synchronization context.
            _taskFactory = new TaskFactory(TaskScheduler.Default);
            _requestFactory = new RequestFactory();
            // The unchecked cast lets the constant -1 compile whatever the enum's underlying type;
            // until Activate stores a real type, the Combo checks compare against this value.
            _meterDeviceType = unchecked((DeviceType)(-1));

            _failDialogLock = new object();
        }

        /// <summary>
        /// Ends a flow: true for a non-Combo meter, a skipped write, a matching or inactive range,
        /// or a successful write; false for a failed send or a failed or missing write response. It
        /// is invoked without a null check, so a handler must be attached before any public method
        /// runs.
        /// </summary>
        public event CommsHandler.FinalEvent Final;

        /// <summary>
        /// Any type other than Combo ends at once with Final(true). For a Combo meter, the read
        /// runs on a pool thread that blocks for the configured delay. A failed send logs and
        /// raises Final(false) from that thread, while a sent request is finished later by
        /// HandleResponse.
        /// </summary>
        public void ActivateSyncUIOnValueStreamMismatch(MacAddress macAddress, DeviceType deviceType)
        {
            if (deviceType != DeviceType.Combo)
            {
                Final(true);
                return;
            }

            // State and meter identity are stored before the task starts, so a response arriving
            // afterwards reaches the get handler, and a later Sync writes to this MAC address.
            _state = State.WaitForGetTargetRangeResponse;
            _meterMacAddress = macAddress;
            _meterDeviceType = deviceType;

            var requests = new List<BleRequest> { _requestFactory.GetTargetRangeSettings() };

            _taskFactory.StartNew(() =>
                {
                    var delay = _delayConfiguration.GetSyncTargetRangeDelay(deviceType);
                    Logger.Log<SyncTargetRangeCommsHandler>("Delaying before performing get target range  => " + delay);
                    Task.Delay(delay).Wait();

                    if (!RequestData(requests, macAddress))
                    {
                        Logger.Log<SyncTargetRangeCommsHandler>("Error trying to Get Target Range from meter - GetData returned false");
                        Final(false);
                    }
                });
        }

        /// <summary>
        /// Writes the app's range to the meter as the single Active range. It needs Activate to
        /// have stored a Combo meter first; otherwise it only marks NotSynced and raises
        /// Final(true).
        /// </summary>
        public void SyncAppTargetRangeToValueStream()
        {
            if (_meterDeviceType != DeviceType.Combo)
            {
                _commsHandler.TargetRangeSuccess = TargetRangeSyncStatus.NotSynced;
                Final(true);
                return;
            }

            // Both bounds are captured on the calling thread before the task runs.
            // Convert.ToUInt16 throws OverflowException for values below 0 or above 65535.
            var low = Convert.ToUInt16(_userSettings.BgTargetLow.ValueInMgdl());
            var high = Convert.ToUInt16(_userSettings.BgTargetHigh.ValueInMgdl());

            // Re-armed for each attempt so this attempt can show its failure alert once; the
            // status stays NotSynced until a write response reports otherwise.
            _showFailDialog = true;
            _state = State.WaitForSetTargetRangeResponse;
            _commsHandler.TargetRangeSuccess = TargetRangeSyncStatus.NotSynced;

            _taskFactory.StartNew(() =>
                {
                    var requests = new List<BleRequest>
                        {
                            _requestFactory.SetTargetRangeSettings(
                                TargetRangeStatus.Active,
                                new RPCTargetRange { LowRange = low, HighRange = high },
                                new RPCTargetRange { LowRange = UnusedField, HighRange = UnusedField },
                                new RPCTargetRange { LowRange = UnusedField, HighRange = UnusedField })
                        };

                    if (!RequestData(requests, _meterMacAddress))
                    {
                        // The flag check under the lock shows the alert at most once per attempt.
                        // If a failed send shows it here and clears the flag, a later Disconnect
                        // or failed response shows nothing more.
                        lock (_failDialogLock)
                        {
                            if (_showFailDialog)
                            {
                                _showFailDialog = false;
                                _dialogBuilder.ShowAlert(AppResources.SyncTargetRangeFailTitle, AppResources.SyncTargetRangeFailText, AppResources.OkButton);
                            }
                        }

                        Final(false);
                    }
                });
        }

        /// <summary>
        /// Ends the flow without writing to the meter, leaving TargetRangeSuccess as NotSynced.
        /// </summary>
        public void NoSyncAppTargetRangeToMeterUninitProcedure()
        {
            _commsHandler.TargetRangeSuccess = TargetRangeSyncStatus.NotSynced;
            Final(true);
            return;
        }

        /// <summary>
        /// Shows the failure alert only while a write is pending and nothing has cleared the flag
        /// yet; it raises no Final, so the flow's end still comes from a response or a failed send.
        /// </summary>
        public void Disconnect()
        {
            lock (_failDialogLock)
            {
                if (_state == State.WaitForSetTargetRangeResponse && _showFailDialog)
                {
                    _showFailDialog = false;
                    _dialogBuilder.ShowAlert(AppResources.SyncTargetRangeFailTitle, AppResources.SyncTargetRangeFailText, AppResources.OkButton);
                }
            }
        }

        /// <summary>
        /// deviceId is used only for logging in the get handler; the set handler ignores it.
        /// </summary>
        public void HandleResponse(string deviceId, ResponseDataArgs dataArgs)
        {
            switch (_state)
            {
                case State.WaitForGetTargetRangeResponse:
                    HandleGetTargetRangeResponse(deviceId, dataArgs);
                    break;
                case State.WaitForSetTargetRangeResponse:
                    HandleSetTargetRangeResponse(deviceId, dataArgs);
                    break;
                // The state a new handler has before Activate or Sync is called; responses are
                // then logged and dropped.
                case State.Inactive:
                    Logger.Log<SyncTargetRangeCommsHandler>("Cannot handle reponses while in inactive state");
                    break;
            }
        }

        /// <summary>
        /// Only SetTargetRangeSettings responses count, and the last one decides the result and
        /// status. With none, the result stays false and Final(false) is raised while
        /// TargetRangeSuccess keeps the NotSynced set by Sync.
        /// </summary>
        private void HandleSetTargetRangeResponse(string deviceId, ResponseDataArgs e)
        {
            var result = false;

            foreach (var response in e.ResponseList)
            {
                if (response.RequestType == BleRequest.Type.SetTargetRangeSettings)
                {
                    if (response.IsSuccess)
                    {
                        result = true;

                        lock (_failDialogLock)
                        {
                            _showFailDialog = false;
                        }

                        _commsHandler.TargetRangeSuccess = TargetRangeSyncStatus.Succeeded;
                    }
                    else
                    {
                        result = false;

                        lock (_failDialogLock)
                        {
                            if (_showFailDialog)
                            {
                                _showFailDialog = false;
                                _dialogBuilder.ShowAlert(AppResources.SyncTargetRangeFailTitle, AppResources.SyncTargetRangeFailText, AppResources.OkButton);
                            }
                        }

                        _commsHandler.TargetRangeSuccess = TargetRangeSyncStatus.Failed;
                    }
                }
            }

            Final(result);
            return;
        }

        private void HandleGetTargetRangeResponse(string deviceId, ResponseDataArgs e)
        {
            Logger.Log<SyncTargetRangeCommsHandler>("Data received for get target range response => " + deviceId);

            TargetRangeResponseData targetRangeResponseData = null;

            // Only successful GetTargetRangeSettings responses with data are kept, and a later one
            // overwrites an earlier; any other response type is logged and ignored.
            foreach (var response in e.ResponseList)
            {
                Logger.Log<SyncTargetRangeCommsHandler>("Request = " + response.RequestType + ", IsSuccess = " + response.IsSuccess);
                if (response.RequestType == BleRequest.Type.GetTargetRangeSettings)
                {
                    if (response.IsSuccess && response.Data != null)
                    {
                        // Data must be a TargetRangeResponseData here, or the cast throws
                        // InvalidCastException.
                        targetRangeResponseData = (TargetRangeResponseData)response.Data;
                    }
                }
                else
                {
                    Logger.Log<SyncTargetRangeCommsHandler>("Unknown data response for Get target range response handler => " + response.RequestType);
                }
            }

            // If any condition fails, the flow ends with Final(true) and nothing changes. For
            // example, a meter reporting Active 70–180 against app 70–180 ends here, while Active
            // 70–180 against app 70–160 goes to the mismatch path, which raises no Final itself.
            if (_meterDeviceType == DeviceType.Combo && 
                targetRangeResponseData != null && 
                targetRangeResponseData.TargetRangeStatus == TargetRangeStatus.Active &&
                TargetRangeDoesNotMatchApp(targetRangeResponseData.SingleTargetRange))
            {
                HandleTargetRangeMismatch(targetRangeResponseData.SingleTargetRange);
                return;
            }
            
            Final(true);
            return;
        }

        /// <summary>
        /// True when either bound differs; for example, meter 70–180 against app 70–160 is a
        /// mismatch because the highs differ.
        /// </summary>
        private bool TargetRangeDoesNotMatchApp(TargetRangeData meterTargetRange)
        {
            // Compares the raw meter values with the app values converted to mg/dL and rounded to
            // whole mg/dL by ValueInMgdl(), so an mmol/L app value matches when it rounds to them.
            return meterTargetRange.TargetLow != _userSettings.BgTargetLow.ValueInMgdl() ||
                   meterTargetRange.TargetHigh != _userSettings.BgTargetHigh.ValueInMgdl();
        }

        /// <summary>
        /// Meter values are wrapped as mg/dL so the UI can show them beside the app's settings.
        /// While the app is active the user sees an alert or the target range screen; otherwise a
        /// notification is sent.
        /// </summary>
        private void HandleTargetRangeMismatch(TargetRangeData meterTargetRange)
        {
            var lowMeterBg = new Bg(meterTargetRange.TargetLow, BloodGlucoseUnit.Mgdl);
            var highMeterBg = new Bg(meterTargetRange.TargetHigh, BloodGlucoseUnit.Mgdl);

            if (!IsMeterTargetRangeValid(meterTargetRange))
            {
                // An invalid meter range is overwritten without asking, and the write starts
                // before the alert or notification appears, so its failure alert can follow this
                // one.
                SyncAppTargetRangeToValueStream();

                if (_applicationState.IsApplicationActive)
                {
                    _dialogBuilder.ShowAlert(
                        AppResources.InvalidTargetRangesSyncedTitle,
                        AppResources.InvalidTargetRangesSyncedText,
                        AppResources.OkButton);
                }
                else
                {
                    _syncTargetRangeDialogBuilder.SendNotification(AppResources.InvalidTargetRangesSyncedText);
                }
                return;
            }

            if (_applicationState.IsApplicationActive)
            {
                _targetRangeNavigator.ShowTargetRangeMessage(lowMeterBg, highMeterBg, _userSettings.BgTargetLow, _userSettings.BgTargetHigh);
            }
            else
            {
                _syncTargetRangeDialogBuilder.SendNotification(lowMeterBg, highMeterBg, _userSettings.BgTargetLow, _userSettings.BgTargetHigh);
            }
        }

        /// <summary>
        /// Both bounds, read as mg/dL, must lie within their single-target ranges; one bound out of
        /// range is enough to make the range invalid.
        /// </summary>
        private static bool IsMeterTargetRangeValid(TargetRangeData meterTargetRange)
        {
            var lowMeterBg = new Bg(meterTargetRange.TargetLow, BloodGlucoseUnit.Mgdl);
            var highMeterBg = new Bg(meterTargetRange.TargetHigh, BloodGlucoseUnit.Mgdl);

            return BloodGlucoseRanges.SingleTargetLowValidRange.ContainsValue(lowMeterBg) &&
                BloodGlucoseRanges.SingleTargetHighValidRange.ContainsValue(highMeterBg);
        }

        /// <summary>
        /// Both callers treat false as a failed request and end the flow with Final(false); on
        /// true, the reply arrives later through HandleResponse.
        /// </summary>
        private bool RequestData(List<BleRequest> requests, MacAddress deviceId)
        {
            Logger.Log<SyncTargetRangeCommsHandler>("RequestData");
            return _commsHandler.GetData(requests, deviceId.Value);
        }

        /// <summary>
        /// Inactive is declared first, so it is the default value a new handler starts with.
        /// </summary>
        private enum State
        {
            Inactive,
            WaitForGetTargetRangeResponse,
            WaitForSetTargetRangeResponse
        }
    }
}
