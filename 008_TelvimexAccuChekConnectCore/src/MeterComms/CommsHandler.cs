/*
 * Runs the app's side of meter communication over the platform BLE handler. It listens to the
 * handler's raw discovery, pairing, connection and data events, and keeps a private state that
 * decides which of three sub-handlers gets each incoming response: pairing, record download or
 * target-range sync. The sub-handlers are chained through their Final events. After pairing comes
 * record download; a successful download leads to the sync step, and the end of sync or a failed
 * download disconnects, returns the manager to Ready mode and tells the record receiver. Once the
 * retirement manager reports retirement, every event and Final callback is logged and dropped.
 */
using System;
using System.Threading.Tasks;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Devices;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Profile.Core;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.Core.MeterComms
{
    public class CommsHandler : ICommsHandler, IDisposable
    {
        /// <summary>
        /// Raised once per unpaired-device report from the platform handler, unless retired; the
        /// args carry the advertised name and, for a known meter, its serial number.
        /// </summary>
        public event EventHandler<DeviceInfoEventArgs> DeviceDiscovered;
        /// <summary>
        /// Raised before the failing device is disconnected, so subscribers see the failure while
        /// the link still exists.
        /// </summary>
        public event EventHandler<DeviceInfoEventArgs> PairingFailed;
        /// <summary>
        /// Raised only after the connected device type is stored and the record receiver is told of
        /// the connection.
        /// </summary>
        public event EventHandler<DeviceInfoEventArgs> PairingCompleted;

        //asyncrhronous task handling for UI
        private readonly TaskFactory _taskFactory = new TaskFactory(TaskScheduler.Default);

        private readonly IDialogBuilder _dialogBuilder;
        /// <summary>
        /// The single source of the four raw events and the target of every mode switch and
        /// disconnect made here.
        /// </summary>
        private readonly IPlatformCommsHandler _commsHandler;
        private readonly IMeterRecordReceiver _meterRecordReceiver;
        private readonly IRetirementManager _retirementManager;
        private readonly PairingCommsHandler _pairingCommsHandler;
        private readonly GetMeterRecordsCommsHandler _getMeterRecordsCommsHandler;
        private readonly SyncTargetRangeCommsHandler _syncTargetRangeCommsHandler;

        /// <summary>
        /// The meter of the current session, set by PairMeter or by a Connected event; the
        /// finalizers dereference it, so one of those must happen before any Final event fires.
        /// </summary>
        private MacAddress _meterMacAddress;
        /// <summary>
        /// Starts as Inactive, the enum's first member, so data that arrives before any session is
        /// logged and ignored.
        /// </summary>
        private State _state;
        /// <summary>
        /// Stays Undefined until a Paired or Connected event supplies the real type, which is then
        /// passed to every sub-handler.
        /// </summary>
        private DeviceType _connectedDeviceType = DeviceType.Undefined;
        private enum State
        {
            Inactive,
            Pairing,
            MeterRecords,
            SyncTargetRange
        }

        public CommsHandler(
            IDialogBuilder dialogBuilder,
            IPlatformCommsHandler commsHandler,
            IMeterRecordReceiver meterRecordReceiver,
            IRetirementManager retirementManager,
            PairingCommsHandler pairingCommsHandler,
            GetMeterRecordsCommsHandler getMeterRecordsCommsHandler,
            SyncTargetRangeCommsHandler syncTargetRangeCommsHandler)
        {
            _dialogBuilder = dialogBuilder;
            _commsHandler = commsHandler;
            _meterRecordReceiver = meterRecordReceiver;

            _pairingCommsHandler = pairingCommsHandler;
            _getMeterRecordsCommsHandler = getMeterRecordsCommsHandler;
            _syncTargetRangeCommsHandler = syncTargetRangeCommsHandler;

            _retirementManager = retirementManager;

            // Subscriptions are attached once here and never detached; Dispose only shuts down the
            // platform handler.
            RegisterEventHandlers();
        }

        #region Mgr 2.0 stuff
        public void Init()
        {
           _commsHandler.Init();
        }

        public void StartScanning()
        {
            Logger.Log<CommsHandler>("Start Scanning");
            _commsHandler.SwitchMode(ManagerMode.Scan);
        }

        public void StopScanning()
        {
            Logger.Log<CommsHandler>("Stop Scanning");
            _commsHandler.SwitchMode(ManagerMode.Ready);
        }

        /// <summary>
        /// Stores the address so that later finalizers disconnect this meter; the outcome arrives
        /// asynchronously through the PairStatusChanged handler, not as a return value.
        /// </summary>
        public void PairMeter(MacAddress macAddress)
        {
            Logger.Log<CommsHandler>("PairMeter => " + macAddress.Value);

            _meterMacAddress = macAddress;
            var config = new GlucoseMeterPairConfiguration();

            _commsHandler.PairDevice(macAddress.Value, config);
        }

        public delegate void FinalEvent(bool successful);

        /// <summary>
        /// State is switched to Pairing before delegating so that meter responses during setup
        /// reach the pairing handler; the device type is whatever the latest Paired or Connected
        /// event stored.
        /// </summary>
        public Task<MeterSetUpResult> PerformMeterSetUpAsync(PairingOptions meterOptions)
        {
            _state = State.Pairing;
            return _pairingCommsHandler.PerformMeterSetUpAsync(meterOptions, _connectedDeviceType);
        }

        /// <summary>
        /// Works only while the sync step is active. In any other state, a fail alert is shown from
        /// a task on the default scheduler after blocking that pool thread for one second.
        /// </summary>
        public void SyncAppTargetRangeToMeterIfValueStream()
        {
            if (_state == State.SyncTargetRange)
            {
                _syncTargetRangeCommsHandler.SyncAppTargetRangeToValueStream();
            }
            else
            {
                _taskFactory.StartNew(delegate
                {
                    Task.Delay(1000).Wait();
                    _dialogBuilder.ShowAlert(Localization.App.AppResources.SyncTargetRangeFailTitle, Localization.App.AppResources.SyncTargetRangeFailText, Localization.App.AppResources.OkButton);
                });
            }
        }

        /// <summary>
        /// Does nothing outside the sync state, so it is harmless to call after the session has
        /// moved on.
        /// </summary>
        public void NoSyncAppTargetRangeToMeterUninitProcedure()
        {
            if (_state == State.SyncTargetRange)
            {
                _syncTargetRangeCommsHandler.NoSyncAppTargetRangeToMeterUninitProcedure();
            }
        }

        public void Dispose()
        {
            _commsHandler.UnInit();
        }
        #endregion

        /// <summary>
        /// Looks up the advertised address in the record receiver. A registered meter contributes
        /// its serial number; an unknown one is flagged with WasMeterFound false.
        /// </summary>
        private void CommsHandler_UnPairedDeviceFound(string deviceIdentifier, DiscoveredDeviceArgs e)
        {
            if (_retirementManager.HasRetired)
            {
                Logger.Log<CommsHandler>("CommsHandler_UnPairedDeviceFound - Dropping Due To Retirement");
                return;
            }

            Logger.Log<CommsHandler>("Unpaired device found => " + e.DeviceIdentifier);

            var macAddress = new MacAddress(deviceIdentifier);
            var registeredMeter = _meterRecordReceiver.GetMeterInfo(macAddress);

            var deviceInfo = new DeviceInfo
                {
                    MacAddress = macAddress,
                    Name = e.Record.DeviceName
                };

            if (registeredMeter != null)
            {
                deviceInfo.SerialNumber = registeredMeter.SerialNumber;
            }
            else
            {
                deviceInfo.WasMeterFound = false;
            }

            DeviceDiscovered.Raise(this, new DeviceInfoEventArgs(deviceInfo));
        }

        /// <summary>
        /// Only the PairingFailed and Paired statuses cause any action; any other status is logged,
        /// looked up and then ignored.
        /// </summary>
        private void CommsHandler_PairStatusChanged(string deviceIdentifier, PairStatusArgs e)
        {
            if (_retirementManager.HasRetired)
            {
                Logger.Log<CommsHandler>("CommsHandler_PairStatusChanged - Dropping Due To Retirement");
                return;
            }

            Logger.Log<CommsHandler>("Pair status changed => " + e.DeviceIdentifier + " = " + e.Status);

            var macAddress = new MacAddress(deviceIdentifier);
            var registeredMeter = _meterRecordReceiver.GetMeterInfo(macAddress);

            var deviceInfo = new DeviceInfo();

            // A registered meter's model number is copied into the args; an unknown address marks
            // WasMeterFound false, mirroring the discovery handler.
            if (registeredMeter != null)
            {
                deviceInfo.ModelNumber = registeredMeter.ModelNumber;
            }
            else
            {
                deviceInfo.WasMeterFound = false;
            }

            if (e.Status == PairStatus.PairingFailed)
            {
                PairingFailed.Raise(this, new DeviceInfoEventArgs(deviceInfo));
                _commsHandler.Disconnect(deviceIdentifier);        
            }
            else if (e.Status == PairStatus.Paired)
            {
                // The type is stored before the event is raised, so a subscriber that calls
                // PerformMeterSetUpAsync from PairingCompleted passes the right device type.
                _connectedDeviceType = e.DeviceType;
                _meterRecordReceiver.OnDeviceConnected(macAddress);
                PairingCompleted.Raise(this, new DeviceInfoEventArgs(deviceInfo));
            }
        }

        /// <summary>
        /// A Connected event starts a record download directly, skipping pairing, because an
        /// already-paired meter reconnects this way.
        /// </summary>
        private void CommsHandler_ConnectionStateChanged(object sender, ConnectionStateArgs e)
        {
            if (_retirementManager.HasRetired)
            {
                Logger.Log<CommsHandler>("CommsHandler_ConnectionStateChanged - Dropping Due To Retirement");
                return;
            }

            Logger.Log<CommsHandler>("Handling ConnectionStateChanged event => " + e.DeviceIdentifier + " = " + e.State);

            if (e.State == DeviceState.Connected)
            {
                _meterMacAddress = new MacAddress(e.DeviceIdentifier);
                _connectedDeviceType = e.DeviceType;

                _meterRecordReceiver.OnDeviceConnected(_meterMacAddress);

                _state = State.MeterRecords;
                _getMeterRecordsCommsHandler.VerifyMeterStatsAndDownloadRecords(_meterMacAddress, _connectedDeviceType);
            }
            else if (e.State == DeviceState.Disconnected)
            {
                // On disconnect the state becomes MeterRecords, not Inactive, so data from a later
                // reconnection is routed to the download handler. Both active sub-handlers are
                // told to disconnect before the receiver is notified.
                _state = State.MeterRecords;
                _getMeterRecordsCommsHandler.Disconnect();
                _syncTargetRangeCommsHandler.Disconnect();
                _meterRecordReceiver.OnDeviceDisconnected();
            }
        }

        /// <summary>
        /// Routes each response by the current state; the same bytes go to exactly one sub-handler,
        /// so changing _state mid-session changes who parses the next reply.
        /// </summary>
        private void CommsHandler_DataReceived(string deviceIdentifier, ResponseDataArgs e)
        {
            if (_retirementManager.HasRetired)
            {
                Logger.Log<CommsHandler>("CommsHandler_DataReceived - Dropping Due To Retirement");
                return;
            }

            Logger.Log<CommsHandler>("CommsHandler_DataReceived");

            switch (_state)
            {
                case State.Inactive:
                    Logger.Log<CommsHandler>("No responses from meter can be processed in the inactive state");
                    break;
                case State.Pairing:
                    _pairingCommsHandler.HandleResponse(deviceIdentifier, e);
                    break;
                case State.MeterRecords:
                    _getMeterRecordsCommsHandler.HandleResponse(deviceIdentifier, e);
                    break;
                case State.SyncTargetRange:
                    _syncTargetRangeCommsHandler.HandleResponse(deviceIdentifier, e);
                    break;
            }
        }

        private void RegisterEventHandlers()
        {
            _commsHandler.ConnectionStateChanged += CommsHandler_ConnectionStateChanged;
            _commsHandler.DataReceived += CommsHandler_DataReceived;
            _commsHandler.PairStatusChanged += CommsHandler_PairStatusChanged;
            _commsHandler.UnPairedDeviceFound += CommsHandler_UnPairedDeviceFound;

            // Each sub-handler signals completion through Final; these callbacks advance the state
            // machine from pairing to records to sync.
            _pairingCommsHandler.Final += FinalizePairingCommsHandler;
            _getMeterRecordsCommsHandler.Final += FinalizeGetMeterRecordsCommsHander;
            _syncTargetRangeCommsHandler.Final += FinalizeSyncTargetRangeCommsHandler;
        }

        private void FinalizePairingCommsHandler()
        {
            if (_retirementManager.HasRetired)
            {
                Logger.Log<CommsHandler>("FinalizePairingCommsHandler - Dropping Due To Retirement");
                return;
            }

            Logger.Log<CommsHandler>("FinalizePairingCommsHandler");

            // Pairing has finished, so the state moves to MeterRecords before the download begins;
            // replies that come back at once are then routed correctly.
            _state = State.MeterRecords;
            _getMeterRecordsCommsHandler.VerifyMeterStatsAndDownloadRecords(_meterMacAddress, _connectedDeviceType);
        }

        private void FinalizeGetMeterRecordsCommsHander(bool successful)
        {
            if (_retirementManager.HasRetired)
            {
                Logger.Log<CommsHandler>("FinalizeGetMeterRecordsCommsHander - Dropping Due To Retirement");
                return;
            }

            Logger.Log<CommsHandler>("FinalizeGetMeterRecordsCommsHander");

            // On success the session moves into the sync step rather than ending, and the sync
            // handler decides whether any UI is needed. On failure the meter is disconnected,
            // scanning is left in Ready mode and the receiver is told that communication has
            // finished.
            if (successful)
            {
                Logger.Log<CommsHandler>("FinalizeGetMeterRecordsCommsHander-Successful");

                _state = State.SyncTargetRange;
                _syncTargetRangeCommsHandler.ActivateSyncUIOnValueStreamMismatch(_meterMacAddress, _connectedDeviceType);
            }
            else
            {
                Logger.Log<CommsHandler>("FinalizeGetMeterRecordsCommsHander-Failure");

                _commsHandler.Disconnect(_meterMacAddress.Value);
                _commsHandler.SwitchMode(ManagerMode.Ready);
                OnComplete();
            }
        }

        private void FinalizeSyncTargetRangeCommsHandler(bool successful)
        {
            if (_retirementManager.HasRetired)
            {
                Logger.Log<CommsHandler>("FinalizeSyncTargetRangeCommsHandler - Dropping Due To Retirement");
                return;
            }

            Logger.Log<CommsHandler>("FinalizeSyncTargetRangeCommsHandler");

            // The state is reset to MeterRecords, not Inactive, before disconnecting, matching the
            // Disconnected path so that a reconnection downloads records first.
            _state = State.MeterRecords;
            _commsHandler.Disconnect(_meterMacAddress.Value);
            _commsHandler.SwitchMode(ManagerMode.Ready);
            OnComplete();
        }

        /// <summary>
        /// The one place where the end of a session is reported; it is reached from a failed
        /// download or from the end of sync.
        /// </summary>
        private void OnComplete()
        {
            _meterRecordReceiver.OnDeviceCommunicationCompleted();
        }

        /// <summary>
        /// Maps a BLE device type to the app's meter type; for example, GlucoseMSL gives
        /// ValueStream and GlucoseBridge gives Bridge. Undefined and HrmDevice both give Unknown,
        /// while GlucoseMeter and any unlisted value throw ArgumentOutOfRangeException.
        /// </summary>
        public static MeterType GetMeterType(DeviceType deviceType)
        {

            switch (deviceType)
            {
                case DeviceType.Undefined:
                    return MeterType.Unknown;
                case DeviceType.GlucoseMeter:
                    throw new ArgumentOutOfRangeException("Unknown device type: " + deviceType);
                case DeviceType.GlucoseBridge:
                    return MeterType.Bridge;
                case DeviceType.GlucoseMSL:
                    return MeterType.ValueStream;
                case DeviceType.GlucoseMainStream:
                    return MeterType.MainStream;
                case DeviceType.GlucoseUnitedStatesMeter:
                    return MeterType.UnitedStatesMeter;
                case DeviceType.HrmDevice:
                    return MeterType.Unknown;
                default:
                    throw new ArgumentOutOfRangeException("Unknown device type: " + deviceType);
            }
        }
    }
}
