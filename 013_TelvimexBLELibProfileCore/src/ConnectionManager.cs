/*
 * Wraps GATT services in profile services, runs device scanning, pairing and connection, and
 * tracks the glucose service's state. ConnectionManager subscribes to the device manager's events
 * on init and forwards each one to its current mode helper, either data-transfer or pairing. When
 * a device pairs or connects, it resolves the device type from scan records, builds a profile and
 * reports it to the callback. DeviceInfoService starts characteristic reads and maps each value
 * update to a DeviceChars kind, then raises one event. StateManager gates record access requests
 * by its current state object, and Initialized returns a task that completes when initialization
 * succeeds, fails or the device disconnects.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// Reads the characteristics of the standard Device Information Service.
    /// </summary>
    public class DeviceInfoService : AbstractService
    {
        /// <summary>
        /// Starts as an empty delegate so RiseDeviceInfoReceivedEvent can invoke it without a null
        /// check. SetMeaurementEventHandler replaces it outright rather than adding another
        /// handler.
        /// </summary>
        private event EventHandler<DeviceInfoEventArgs> DeviceInfoReceived = delegate { };

        public DeviceInfoService(IGattService gattService) : base(gattService)
        {
        }

        /// <summary>
        /// Connection changes need no work here, because reads only start when one of the Read
        /// methods is called.
        /// </summary>
        public override void OnDeviceConnected()
        {
        }

        public override void OnDeviceDisconnected()
        {
        }

        /// <summary>
        /// Each Read method returns whether a read was started, not the value itself. The value
        /// arrives later through CharValueUpdated and DeviceInfoReceived. The result is false when
        /// the service lacks the characteristic or ReadValue returns false.
        /// </summary>
        public bool ReadManufacturerName()
        {
            return ReadCharacteristic(BleUuid.DIS.Characteristic.Manufacturer);
        }

        public bool ReadModelNumber()
        {
            return ReadCharacteristic(BleUuid.DIS.Characteristic.Model);
        }

        public bool ReadSerialNumber()
        {
            return ReadCharacteristic(BleUuid.DIS.Characteristic.SerialNumber);
        }

        public bool ReadHardwareRevision()
        {
            return ReadCharacteristic(BleUuid.DIS.Characteristic.HardwareRevision);
        }

        public bool ReadFirmwareRevision()
        {
            return ReadCharacteristic(BleUuid.DIS.Characteristic.FirmwareRevision);
        }

        public bool ReadSoftwareRevision()
        {
            return ReadCharacteristic(BleUuid.DIS.Characteristic.SoftwareRevision);
        }

        public bool ReadSystemID()
        {
            return ReadCharacteristic(BleUuid.DIS.Characteristic.SystemID);
        }

        public bool ReadRegDataCertList()
        {
            return ReadCharacteristic(BleUuid.DIS.Characteristic.RegDataCertList);
        }

        public bool ReadPnpId()
        {
            return ReadCharacteristic(BleUuid.DIS.Characteristic.PnpId);
        }

        /// <summary>
        /// Subscribes once to value updates of the characteristic and starts a read.
        /// </summary>
        private bool ReadCharacteristic(Guid characteristicId)
        {
            bool started = false;
            IGattCharacteristic characteristic = GattService.GetCharacteristic(characteristicId);
            if (characteristic != null)
            {
                // Removing the handler before adding it leaves at most one subscription per
                // characteristic. Without the removal, repeated reads of the same characteristic
                // would stack handlers and raise DeviceInfoReceived several times per update.
                characteristic.ValueUpdated -= CharValueUpdated;
                characteristic.ValueUpdated += CharValueUpdated;
                // The handler is attached before the read starts, so an update raised while
                // ReadValue is still running still reaches CharValueUpdated.
                started = characteristic.ReadValue();
            }
            return started;
        }

        private void CharValueUpdated(object sender, CharacteristicEventArgs e)
        {
            // Starts as none, so an update from any characteristic other than the nine matched
            // below raises no event at all.
            DeviceChars devChar = DeviceChars.none;

            if (BleUuid.DIS.Characteristic.Manufacturer.Equals(e.Characteristic.ID))
            {
                devChar = DeviceChars.ManufacturerName;
            }
            else if (BleUuid.DIS.Characteristic.Model.Equals(e.Characteristic.ID))
            {
                devChar = DeviceChars.ModelNumber;
            }
            else if (BleUuid.DIS.Characteristic.SerialNumber.Equals(e.Characteristic.ID))
            {
                devChar = DeviceChars.SerialNumber;
            }
            else if (BleUuid.DIS.Characteristic.HardwareRevision.Equals(e.Characteristic.ID))
            {
                devChar = DeviceChars.HardwareRevision;
            }
            else if (BleUuid.DIS.Characteristic.FirmwareRevision.Equals(e.Characteristic.ID))
            {
                devChar = DeviceChars.FirmwareRevision;
            }
            else if (BleUuid.DIS.Characteristic.SoftwareRevision.Equals(e.Characteristic.ID))
            {
                devChar = DeviceChars.SoftwareRevision;
            }
            else if (BleUuid.DIS.Characteristic.SystemID.Equals(e.Characteristic.ID))
            {
                devChar = DeviceChars.SystemID;
            }
            else if (BleUuid.DIS.Characteristic.RegDataCertList.Equals(e.Characteristic.ID))
            {
                devChar = DeviceChars.RegDataCertList;
            }
            else if (BleUuid.DIS.Characteristic.PnpId.Equals(e.Characteristic.ID))
            {
                devChar = DeviceChars.PnpId;
            }

            // info stays null when ErrorCode is nonzero, but the event is still raised so
            // listeners learn about failed reads. For example, a SerialNumber update with
            // ErrorCode 5 yields args with devChars SerialNumber, disInfo null and ErrorCode 5.
            IData info = null;
            if (devChar != DeviceChars.none)
            {
                if (e.ErrorCode == 0)
                {
                    // A fresh parser is made for each update, and DeviceCharType is set before
                    // Parse so the parser knows which characteristic's format to decode.
                    DeviceInfoParser parser = new DeviceInfoParser();
                    parser.DeviceCharType = devChar;
                    info = parser.Parse(e.Characteristic.Value);
                }

                DeviceInfoEventArgs args = new DeviceInfoEventArgs();
                args.ErrorCode = e.ErrorCode;
                args.devChars = devChar;
                args.disInfo = info;
                RiseDeviceInfoReceivedEvent(this, args);
            }
        }

        /// <summary>
        /// Replaces any handler set earlier instead of adding to it. A null argument leaves the
        /// current handler, or the initial empty delegate, in place.
        /// </summary>
        public void SetMeaurementEventHandler(EventHandler<DeviceInfoEventArgs> eveHandler)
        {
            if (eveHandler != null)
            {
                DeviceInfoReceived = eveHandler;
            }
        }

        /// <summary>
        /// Invokes the handler synchronously on whatever thread delivered the characteristic update
        /// to CharValueUpdated.
        /// </summary>
        internal void RiseDeviceInfoReceivedEvent(object sender, DeviceInfoEventArgs args)
        {
            DeviceInfoReceived(sender, args);
        }
    }

    /// <summary>
    /// Payload of DeviceInfoReceived. disInfo is the parsed value, or null when the read failed.
    /// devChars says which characteristic it came from, and ErrorCode is copied from the update,
    /// with 0 meaning success.
    /// </summary>
    public class DeviceInfoEventArgs : EventArgs
    {
        public IData disInfo { get; set; }

        public DeviceChars devChars { get; set; }

        public int ErrorCode { get; set; }
    }

    /// <summary>
    /// Base class of all profile services wrapping a GATT service.
    /// </summary>
    public abstract class AbstractService : IService
    {
        public abstract void OnDeviceConnected();

        public abstract void OnDeviceDisconnected();

        /// <summary>
        /// Calls AttachService, so GattService is already set before a derived constructor's body
        /// runs. AttachService can also be called later to swap the underlying GATT service.
        /// </summary>
        protected AbstractService(IGattService service)
        {
            AttachService(service);
        }

        public void AttachService(IGattService service)
        {
            GattService = service;
        }

        public IGattService GattService { get; protected set; }

        /// <summary>
        /// Dispatches on the device's state. A null device and any state other than Connected or
        /// Disconnected, such as Connecting, are ignored.
        /// </summary>
        public void OnConnectionStateChange(IGattDevice device)
        {
            if (device != null)
            {
                switch (device.State)
                {
                    case DeviceState.Disconnected:
                        OnDeviceDisconnected();
                        break;
                    case DeviceState.Connected:
                        OnDeviceConnected();
                        break;
                }
            }
        }

        /// <summary>
        /// By default, initialization succeeds with nothing to do; derived services can override
        /// it.
        /// </summary>
        public virtual bool Initialize()
        {
            return true;
        }

        /// <summary>
        /// Passes straight through to GattService.GetCharacteristic. DeviceInfoService treats a
        /// null result from that call as a missing characteristic.
        /// </summary>
        public virtual IGattCharacteristic GetCharacteristics(Guid charGuid)
        {
            return GattService.GetCharacteristic(charGuid);
        }
    }

    /// <summary>
    /// Handles scanning, pairing and connection of devices and keeps their profiles.
    /// </summary>
    public class ConnectionManager
    {
        /// <summary>
        /// CurrentModeHelper receives every forwarded device event. ConneciontModeHelper holds the
        /// data-transfer helper built in InitConnectionManager, which is reused on each switch back
        /// to DataTransfer. Pairing, in contrast, gets a new helper on every switch into it.
        /// </summary>
        internal ConnectionManagerMode CurrentModeHelper;
        protected ConnectionManagerMode ConneciontModeHelper;
        /// <summary>
        /// ProfileMaps is keyed by the device Identifier, so a later profile for the same device
        /// replaces the earlier one. ScanrecordMaps keeps the latest scan record per device, which
        /// is later used to resolve device types.
        /// </summary>
        protected Dictionary<string, IProfile> ProfileMaps = new Dictionary<string, IProfile>();
        protected Dictionary<string, ScanRecord> ScanrecordMaps = new Dictionary<string, ScanRecord>();
        /// <summary>
        /// Serialises init, uninit, mode switches, pairing and scanner start and stop. The device
        /// event handlers, GetProfile and Disconnect do not take this lock.
        /// </summary>
        private readonly object lockObject = new object();

        public ConnectionManager(IGattDeviceManager manager, IConnectionManagerCallback callback)
        {
            GattDeviceManager = manager;
            Callback = callback;
        }

        /// <summary>
        /// Returns null for an unknown identifier, because TryGetValue leaves the out value at its
        /// default. A null identifier makes the dictionary throw ArgumentNullException.
        /// </summary>
        public IProfile GetProfile(string deviceIdentifier)
        {
            IProfile profile;
            ProfileMaps.TryGetValue(deviceIdentifier, out profile);
            return profile;
        }

        protected ScanRecord GetScanRecord(string deviceIdentifier)
        {
            ScanRecord scanRecord;
            ScanrecordMaps.TryGetValue(deviceIdentifier, out scanRecord);
            return scanRecord;
        }

        private void AddProfile(IProfile profile)
        {
            ProfileMaps[profile.GattDevice.Identifier] = profile;
        }

        private void AddScanRecord(string deviceIdentifier, ScanRecord record)
        {
            ScanrecordMaps[deviceIdentifier] = record;
        }

        protected IGattDeviceManager GattDeviceManager { get; set; }

        public ManagerMode CurrentMode { get; protected set; }

        public IConnectionManagerCallback Callback { get; protected set; }

        protected bool IsManagerInitailized { get; set; }

        /// <summary>
        /// Does its work only while IsManagerInitailized is false. It first calls
        /// UnInitConnectionManager to clear old state and unsubscribe, so handlers are never
        /// attached twice. The nested lock there is fine because Monitor locks are reentrant.
        /// </summary>
        public void InitConnectionManager()
        {
            lock (lockObject)
            {
                if (!IsManagerInitailized)
                {
                    UnInitConnectionManager();
                    ConneciontModeHelper = new ConnectionManagerDataTrasferMode(GattDeviceManager, HandleProfileConnected);
                    GattDeviceManager.DeviceConnected += OnDeviceConnected;
                    GattDeviceManager.DeviceDisconnected += OnDeviceDisconnected;
                    GattDeviceManager.DeviceFailedToConnect += OnDeviceFailedToConnect;
                    GattDeviceManager.DeviceManagerStateChanged += OnDeviceManagerStateChange;
                    GattDeviceManager.DevicePairStateChange += OnDevicePairStateChange;
                    GattDeviceManager.DeviceDiscovered += OnDeviceDiscovered;
                    // Setting Invalid forces SwitchMode to see DataTransfer as a change and take
                    // the freshly built ConneciontModeHelper. Otherwise, a re-init with
                    // CurrentMode still DataTransfer would keep the old helper.
                    CurrentMode = ManagerMode.Invalid;
                    SwitchMode(ManagerMode.DataTransfer);
                    StartScan();
                    IsManagerInitailized = true;
                }
            }
        }

        /// <summary>
        /// Reports each profile in ProfileMaps as disconnected before clearing both maps. Removing
        /// handlers that were never added is harmless, which is why InitConnectionManager can call
        /// this first.
        /// </summary>
        public void UnInitConnectionManager()
        {
            lock (lockObject)
            {
                foreach (IProfile profile in ProfileMaps.Values)
                {
                    Callback.OnProfileDisconnected(profile);
                }
                ProfileMaps.Clear();
                ScanrecordMaps.Clear();
                GattDeviceManager.DeviceConnected -= OnDeviceConnected;
                GattDeviceManager.DeviceDisconnected -= OnDeviceDisconnected;
                GattDeviceManager.DeviceFailedToConnect -= OnDeviceFailedToConnect;
                GattDeviceManager.DeviceManagerStateChanged -= OnDeviceManagerStateChange;
                GattDeviceManager.DevicePairStateChange -= OnDevicePairStateChange;
                GattDeviceManager.DeviceDiscovered -= OnDeviceDiscovered;
                Stopscan();
                IsManagerInitailized = false;
            }
        }

        /// <summary>
        /// Returns true for every mode except Invalid, even the current one, and in each of those
        /// cases it restarts the scan. A mode other than DataTransfer or Pairing updates
        /// CurrentMode but leaves CurrentModeHelper unchanged. Example: calling SwitchMode(Pairing)
        /// while already in Pairing keeps the same helper, returns true and rescans.
        /// </summary>
        public bool SwitchMode(ManagerMode mode)
        {
            bool switched = false;
            lock (lockObject)
            {
                if (mode != ManagerMode.Invalid)
                {
                    if (CurrentMode != mode)
                    {
                        CurrentMode = mode;
                        if (CurrentMode == ManagerMode.DataTransfer)
                        {
                            CurrentModeHelper = ConneciontModeHelper;
                        }
                        else if (CurrentMode == ManagerMode.Pairing)
                        {
                            CurrentModeHelper = new ConnectionManagerPairingMode(GattDeviceManager, HandleUnPairedDeviceFound, OnDevicePairStateChange);
                        }
                    }
                    switched = true;
                    Stopscan();
                    StartScan();
                }
            }
            return switched;
        }

        /// <summary>
        /// Delegates to the current mode helper. The base ConnectionManagerMode returns false, so
        /// pairing works only through a helper that overrides PairDevice.
        /// </summary>
        public virtual bool PairDevice(IGattDevice device, PairConfiguration configuration)
        {
            lock (lockObject)
            {
                return CurrentModeHelper.PairDevice(device, configuration);
            }
        }

        /// <summary>
        /// Does nothing for an identifier with no profile. The profile itself is not removed from
        /// ProfileMaps here.
        /// </summary>
        public void Disconnect(string deviceIdentifier)
        {
            IProfile profile = GetProfile(deviceIdentifier);
            if (profile != null)
            {
                GattDeviceManager.DisconnectDevice(profile.GattDevice);
            }
        }

        /// <summary>
        /// Runs the start on a background task, which takes the lock itself. When called from a
        /// method already holding the lock, the scan therefore starts only after that method
        /// releases it.
        /// </summary>
        private void StartScan()
        {
            Task.Factory.StartNew(() =>
            {
                lock (lockObject)
                {
                    GattDeviceManager.StartScanningForServices(ConfigurationManager.GetDiscoverServiceList());
                }
            });
        }

        private void Stopscan()
        {
            lock (lockObject)
            {
                GattDeviceManager.StopScanningForDevices();
            }
        }

        /// <summary>
        /// Stores the record before forwarding the event, so UpdateProfileObject can later resolve
        /// the device type from it.
        /// </summary>
        private void OnDeviceDiscovered(object sender, DeviceDiscoveredEventArgs e)
        {
            AddScanRecord(e.Device.Identifier, e.Record);
            CurrentModeHelper.OnDeviceDiscovered(sender, e);
        }

        /// <summary>
        /// A connection that happens during a scan restarts scanning, and the event is then
        /// forwarded to the current mode helper.
        /// </summary>
        private void OnDeviceConnected(object sender, DeviceConnectionEventArgs e)
        {
            if (GattDeviceManager.IsScanning)
            {
                Stopscan();
                StartScan();
            }
            CurrentModeHelper.OnDeviceConnected(sender, e);
        }

        /// <summary>
        /// The mode helper is notified first. A device with a profile then has its profile told of
        /// the state change, and Callback hears OnProfileDisconnected. The profile stays in
        /// ProfileMaps afterwards.
        /// </summary>
        private void OnDeviceDisconnected(object sender, DeviceConnectionEventArgs e)
        {
            CurrentModeHelper.OnDeviceDisconnected(sender, e);
            IProfile profile = GetProfile(e.Device.Identifier);
            if (profile != null)
            {
                profile.OnConnectionStateChange(e.Device);
                Callback.OnProfileDisconnected(profile);
            }
        }

        private void OnDeviceFailedToConnect(object sender, DeviceConnectionEventArgs e)
        {
            CurrentModeHelper.OnDeviceConectFailed(sender, e);
        }

        private void OnDevicePairStateChange(object sender, DevicePairStateEventArgs e)
        {
            // A null argument is dropped; a failed pairing is reported like a completed one.
            if (e != null)
            {
                CurrentModeHelper.OnPairComplete(e.Device);
                Tuple<IProfile, DeviceType> profileInfo = UpdateProfileObject(e.Device);
                // -1 is used whenever UpdateProfileObject returned null: the device was null, its
                // type resolved to Unknown, or the factory returned nothing.
                DeviceType deviceType = profileInfo != null ? profileInfo.Item2 : (DeviceType)(-1);
                Callback.OnDevicePairedResponse(e.Device, e, deviceType);
            }
        }

        /// <summary>
        /// The helper sees the state change first. Powered off stops scanning, powered on starts
        /// it, and any other state causes no scan change here.
        /// </summary>
        private void OnDeviceManagerStateChange(object sender, DeviceManagerStateChangedEventArgs e)
        {
            CurrentModeHelper.OnDeviceManagerStateChange(sender, e);
            if (e.State == DeviceManagerState.DeviceManagerStatePoweredOff)
            {
                Stopscan();
                return;
            }
            if (e.State == DeviceManagerState.DeviceManagerStatePoweredOn)
            {
                StartScan();
            }
        }

        private static DeviceMap GetDeviceMap()
        {
            return DeviceMap.Instance;
        }

        /// <summary>
        /// Resolution order: a fresh record with a known type wins and is saved in the shared
        /// DeviceMap. Otherwise, a record saved earlier for the same device is tried, and failing
        /// that the result is Unknown. Example: a reconnect with no new scan record passes null and
        /// falls back to the saved record.
        /// </summary>
        private static DeviceType GetDeviceTypeFromScanRecord(string device, ScanRecord record)
        {
            DeviceType deviceType = DeviceType.Unknown;
            if (record == null)
            {
                ScanRecord storedRecord;
                if (GetDeviceMap().TryGet(device, out storedRecord))
                {
                    deviceType = ConfigurationManager.Instance.GetDeviceType(storedRecord);
                }
            }
            else
            {
                deviceType = ConfigurationManager.Instance.GetDeviceType(record);
                if (deviceType != DeviceType.Unknown)
                {
                    GetDeviceMap().Add(device, record);
                }
                else
                {
                    ScanRecord storedRecord;
                    if (GetDeviceMap().TryGet(device, out storedRecord))
                    {
                        deviceType = ConfigurationManager.Instance.GetDeviceType(storedRecord);
                    }
                }
            }
            return deviceType;
        }

        /// <summary>
        /// The type from the scan record is passed through ConfirmDeviceType with the device before
        /// the factory is asked for a profile, and only for a known type. The profile is stored
        /// only when it is non-null and its type is known, but the factory's tuple is returned
        /// either way.
        /// </summary>
        private Tuple<IProfile, DeviceType> UpdateProfileObject(IGattDevice device)
        {
            if (device == null)
            {
                return null;
            }

            ScanRecord scanRecord = GetScanRecord(device.Identifier);
            DeviceType deviceType = GetDeviceTypeFromScanRecord(device.Identifier, scanRecord);
            deviceType = ConfigurationManager.Instance.ConfirmDeviceType(deviceType, device);

            Tuple<IProfile, DeviceType> profileInfo = null;
            if (deviceType != DeviceType.Unknown)
            {
                profileInfo = ProfileFactory.GetNewProfile(device, deviceType);
            }
            if (profileInfo != null && profileInfo.Item1 != null && profileInfo.Item2 != DeviceType.Unknown)
            {
                AddProfile(profileInfo.Item1);
            }
            return profileInfo;
        }

        private void HandleProfileConnected(IGattDevice device)
        {
            Tuple<IProfile, DeviceType> profileInfo = UpdateProfileObject(device);
            // Fires when either the profile or the type is present, so the callback may receive a
            // null profile alongside a known type.
            if (Callback != null && profileInfo != null && (profileInfo.Item1 != null || profileInfo.Item2 != DeviceType.Unknown))
            {
                Callback.OnProfileConnected(profileInfo.Item1, profileInfo.Item2);
            }
        }

        private void HandleUnPairedDeviceFound(IGattDevice device, ScanRecord srecord)
        {
            Callback.OnUnPairedDeviceFound(device, srecord);
        }

        /// <summary>
        /// Connected goes to the data-transfer helper only in DataTransfer mode. Disconnected goes
        /// to it in any mode, where the base DisconnectDevice acts only on Connected or Connecting
        /// devices. Every other state is ignored.
        /// </summary>
        public void HandleDeviceConnectedToTimeServer(IGattDevice device, DeviceState connectionState)
        {
            if (device != null)
            {
                lock (lockObject)
                {
                    if (CurrentMode == ManagerMode.DataTransfer && ConneciontModeHelper != null && connectionState == DeviceState.Connected)
                    {
                        ConneciontModeHelper.ConnectDevice(device);
                        return;
                    }
                    if (connectionState == DeviceState.Disconnected)
                    {
                        ConneciontModeHelper.DisconnectDevice(device);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Behaviour of the connection manager in a particular mode.
    /// </summary>
    public abstract class ConnectionManagerMode
    {
        public abstract void OnDeviceManagerStateChange(object sender, DeviceManagerStateChangedEventArgs e);

        public abstract void OnDeviceConnected(object sender, DeviceConnectionEventArgs e);

        public abstract void OnDeviceDisconnected(object sender, DeviceConnectionEventArgs e);

        public abstract void OnDeviceConectFailed(object sender, DeviceConnectionEventArgs e);

        public abstract void OnDeviceDiscovered(object sender, DeviceDiscoveredEventArgs e);

        protected IGattDeviceManager GattDeviceManager { get; set; }

        protected ConnectionManagerMode(IGattDeviceManager manager)
        {
            GattDeviceManager = manager;
        }

        /// <summary>
        /// The base reports false, meaning not handled. A mode class must override this to connect
        /// devices.
        /// </summary>
        public virtual bool ConnectDevice(IGattDevice device)
        {
            return false;
        }

        /// <summary>
        /// Acts only on Connected or Connecting devices, so a device that is already disconnected
        /// gets no second disconnect request.
        /// </summary>
        public virtual void DisconnectDevice(IGattDevice device)
        {
            if (device != null)
            {
                if (device.State == DeviceState.Connected || device.State == DeviceState.Connecting)
                {
                    GattDeviceManager.DisconnectDevice(device);
                }
            }
        }

        public virtual bool PairDevice(IGattDevice device, PairConfiguration configuration)
        {
            return false;
        }

        public virtual void OnPairComplete(IGattDevice device)
        {
        }
    }

    /// <summary>
    /// Tracks the state of the glucose service and gates record access requests.
    /// </summary>
    public class StateManager
    {
        public GlucoseService GlucoseService;
        /// <summary>
        /// The source behind the task handed out by Initialized. Before each replacement, the
        /// previous source is completed with false.
        /// </summary>
        private TaskCompletionSource<bool> testSource;

        public StateManager(GlucoseService service)
        {
            CurrentState = new NotConnectedState(this);
            this.GlucoseService = service;
        }

        /// <summary>
        /// The old state's cleanUp runs before the switch. ChangeState never calls execute, so
        /// callers do that when the new state has work on entry.
        /// </summary>
        public void ChangeState(IState state)
        {
            CurrentState.cleanUp();
            CurrentState = state;
        }

        public IState CurrentState { get; private set; }

        public void OnInitilized()
        {
            // Only ConnectedState moves to ReadyToProcessState here; from any other state, only
            // the pending task is completed.
            if (CurrentState.GetType() == typeof(ConnectedState))
            {
                ChangeState(new ReadyToProcessState(this));
                CurrentState.execute();
            }
            // The pending Initialized task is completed whether or not the state moved to ready.
            // The result set here is true.
            if (testSource != null)
            {
                testSource.TrySetResult(true);
            }
        }

        public void OnInitilizationFailed()
        {
            // Completes any pending Initialized task with false and leaves the current state
            // unchanged.
            SignalTaskCompletionSource();
        }

        public void OnConnected()
        {
            // Acts only from NotConnectedState. Repeated Initialized calls while already Connected
            // or Ready therefore do not re-run ConnectedState's execute.
            if (CurrentState.GetType() == typeof(NotConnectedState))
            {
                ChangeState(new ConnectedState(this));
                CurrentState.execute();
            }
        }

        private void SignalTaskCompletionSource()
        {
            // TrySetResult does nothing on a task that is already completed, so signalling after
            // OnInitilized set true leaves the result true.
            if (testSource != null)
            {
                testSource.TrySetResult(false);
            }
        }

        /// <summary>
        /// The earlier pending task is resolved as false before the new source is made, then
        /// OnConnected runs. If the state is already ReadyToProcessState, the new task stays
        /// pending until OnInitilized, OnInitilizationFailed, OnDisconnected or another Initialized
        /// call.
        /// </summary>
        public Task<bool> Initialized()
        {
            SignalTaskCompletionSource();
            testSource = new TaskCompletionSource<bool>();
            OnConnected();
            return testSource.Task;
        }

        /// <summary>
        /// Starts a request only when CheckErrorCode gives Success. The returned status reflects
        /// the state before the request began.
        /// </summary>
        public virtual RacpRequestStatusCodes StartRequest(byte[] buffer)
        {
            RacpRequestStatusCodes status = CheckErrorCode();
            if (status == RacpRequestStatusCodes.Success)
            {
                RequestProcessState requestState = new RequestProcessState(this, buffer);
                ChangeState(requestState);
                CurrentState.execute();
            }
            return status;
        }

        /// <summary>
        /// States are matched by exact type. Any state type not listed here yields Success, which
        /// is also the initial value.
        /// </summary>
        protected RacpRequestStatusCodes CheckErrorCode()
        {
            RacpRequestStatusCodes status = RacpRequestStatusCodes.Success;
            if (CurrentState.GetType() == typeof(ReadyToProcessState))
            {
                status = RacpRequestStatusCodes.Success;
            }
            else if (CurrentState.GetType() == typeof(NotConnectedState))
            {
                status = RacpRequestStatusCodes.NotConnected;
            }
            else if (CurrentState.GetType() == typeof(ConnectedState))
            {
                status = RacpRequestStatusCodes.NotInitilaized;
            }
            else if (CurrentState.GetType() == typeof(RequestProcessState))
            {
                status = RacpRequestStatusCodes.BusyWithOtherComamnd;
            }
            return status;
        }

        public void OnRequestResponseReceived()
        {
            // Returns to ready once a response arrives, without calling execute on the new state.
            if (CurrentState.GetType() == typeof(RequestProcessState))
            {
                ChangeState(new ReadyToProcessState(this));
            }
        }

        public void OnDisconnected()
        {
            // Any pending Initialized task is completed with false first. NotConnectedState itself
            // is left as it is.
            SignalTaskCompletionSource();
            if (CurrentState.GetType() == typeof(RequestProcessState)
                || CurrentState.GetType() == typeof(ReadyToProcessState)
                || CurrentState.GetType() == typeof(ConnectedState))
            {
                ChangeState(new NotConnectedState(this));
            }
        }
    }

    /// <summary>
    /// Does nothing on entry or exit. StateManager leaves this state only through OnConnected.
    /// </summary>
    public class NotConnectedState : AbstractState<StateManager>
    {
        public NotConnectedState(StateManager mgr) : base(mgr)
        {
        }

        public override void execute()
        {
        }

        public override void cleanUp()
        {
        }
    }
}
