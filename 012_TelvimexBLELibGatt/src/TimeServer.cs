/*
 * Runs a GATT server with one service holding a readable, notifiable time characteristic. It
 * answers reads with the local time and raises events for start, stop, completed reads and
 * connection changes. StartTimeServer subscribes to adapter state changes and opens the server
 * only when the adapter is on and the state is None, then adds the service on a background task.
 * TimeServerGattCallback marks the state Started when the service is added and calls
 * RiseTimeServerStartedEvent, which on Lollipop and later creates and starts a ServerAutoConnect.
 * Turning the adapter off stops the server, and turning it on starts it again. Devices asked to
 * auto-connect while not Disconnected wait in a pending set until the server reports their
 * disconnect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Java.Util;
using Telvimex.BLELib.Gatt.Core;
using Telvimex.BLELib.Gatt.Droid;

namespace Telvimex.BLELib.Gatt
{
    public class TimeServer : ITimeServer
    {
		/// <summary>
		/// Each event starts with an empty handler, so raising it needs no null check when there
		/// are no subscribers.
		/// </summary>
		public event EventHandler TimeServerStarted = delegate { }; 
		public event EventHandler TimeServerStoped = delegate { };
		public event EventHandler<ReadRequestCompletedEventArgs> ReadRequestCompleted = delegate { };
		public event EventHandler<TimeServerConnectionEventArgs> DeviceConnectedToTimeServer = delegate { }; 

		/// <summary>
		/// Identifiers of devices that asked for auto-connect while not Disconnected. They are
		/// connected on their next disconnect from the server.
		/// </summary>
		private HashSet<string> PendingConnectionList = new HashSet<string>();
		/// <summary>
		/// Read and written only under _lock: None means no server, Starting means the server is
		/// open with the service pending, and Started is set by the callback once the service is
		/// added.
		/// </summary>
		private ServiceState _currentState;
		private object _lock = new object ();
		private DeviceManager _manager;
		protected BluetoothGattServer _gattServer;
		protected readonly BluetoothGattServerCallback _btGattServerCb;

        public TimeServer ()
        {
			// The callback is created once and reused by every OpenGattServer call, so restarts
			// report to this same instance.
			_btGattServerCb = new TimeServerGattCallback(this);
			_manager = DeviceManager.Instance;
        }

		private ServerAutoConnect sAutoConnect = null;
		public void InitateAutoConnect(IGattDevice pdevice)
		{
			try{	
			Device dev = pdevice as Device;
				if(dev != null && dev.NativeBluetoothDevice != null)
				{
					// A Disconnected device is handed to ServerAutoConnect at once, which does
					// nothing while sAutoConnect is null (before the first start or below
					// Lollipop). Any other state defers the device to the pending set, which
					// UpdateConnectionList handles on the next disconnect.
					if(dev.State == DeviceState.Disconnected)
					{
							if(sAutoConnect != null)
							{
								sAutoConnect.ConnectDevice(dev.NativeBluetoothDevice);
							}
							}
						else {
						AddPendingList(pdevice.Identifier);
					}
				}
			}
			catch(Exception ex)
			{
				Telvimex.BLELib.Gatt.Droid.Log.Error(ex.Message,ex);
			}
		}

		public void CancelAutoConnect(IGattDevice pdevice)
		{
			try{
            Device dev = pdevice as Device;
            // The pending entry is dropped first, so a later disconnect will not reconnect the
            // device.
            RemovePendingList(pdevice.Identifier);
				if(dev !=null && dev.NativeBluetoothDevice != null && sAutoConnect != null) {
					sAutoConnect.DisconnectDevice (dev.NativeBluetoothDevice);
				}
			}
			catch(Exception ex)
			{
				Telvimex.BLELib.Gatt.Droid.Log.Error(ex.Message,ex);
			}
		}

		private Android.Bluetooth.BluetoothDevice GetGattDeviceFromIdentifier(string identifier)
		{
			Android.Bluetooth.BluetoothDevice bleDevice = null;
			try{
				BluetoothManager BluetoothManager = (BluetoothManager)Application.Context.GetSystemService(global::Android.Content.Context.BluetoothService);
				if(BluetoothManager != null && BluetoothManager.Adapter != null){
					// GetRemoteDevice throws for a malformed address; the empty catch turns that
					// into null, and DeviceFactory.GetDevice then also returns null.
					bleDevice = BluetoothManager.Adapter.GetRemoteDevice(identifier);
				}
			}
			catch{
			}
			return bleDevice;
		}

		public void InitateAutoConnect(string pdevice)
		{
			try{	
				Android.Bluetooth.BluetoothDevice bleDevice = GetGattDeviceFromIdentifier(pdevice);
				Device device = DeviceFactory.Instance.GetDevice(bleDevice);

					InitateAutoConnect(device);
			}
			catch(Exception ex)
			{
				Telvimex.BLELib.Gatt.Droid.Log.Error(ex.Message,ex);
			}
		}

		public void CancelAutoConnect(string pdevice)
		{
			try{
				Android.Bluetooth.BluetoothDevice bleDevice = GetGattDeviceFromIdentifier(pdevice);
				Device device = DeviceFactory.Instance.GetDevice(bleDevice);

				CancelAutoConnect(device);
			}
			catch(Exception ex)
			{	
				Telvimex.BLELib.Gatt.Droid.Log.Error(ex.Message,ex);
			}
		}

		private void UpdateConnectionList(string devId)
		{
			lock(PendingConnectionList)
			{
				if(PendingConnectionList.Contains(devId))
				{
					// RemovePendingList locks the same set again, which works because Monitor
					// locks are re-entrant on the same thread; the entry is removed even if no
					// bonded device matches.
					RemovePendingList(devId);
					foreach(var dev in _manager.GetBondedDevices())
					{
						Device device = dev as Device;
						// Addresses are compared case-insensitively, so a pending
						// "aa:bb:cc:dd:ee:ff" matches a bonded "AA:BB:CC:DD:EE:FF".
						if(device != null && device.NativeBluetoothDevice != null && device.NativeBluetoothDevice.Address.ToLower().Equals(devId.ToLower()))
						{
							if(sAutoConnect != null)
							{
								sAutoConnect.ConnectDevice(device.NativeBluetoothDevice);
                                break;                                
                            }
						}
					}
				}
			}
		}
		private void AddPendingList(string meterId)
		{
			lock(PendingConnectionList)
			{
				PendingConnectionList.Add(meterId);
			}
		}

		private void RemovePendingList(string meterId)
		{
			lock(PendingConnectionList)
			{
				PendingConnectionList.Remove(meterId);
			}
		}
        public void SetCurrentState (ServiceState state)
        {
			lock (_lock) {
				_currentState = state;
			}
		}

        public ServiceState GetCurrentState ()
        {
            lock (_lock) {
			return _currentState;
		}
		}

        private bool StartServerHelper ()
        {
            bool result = false;
			lock (_lock) {
			// The server starts only from None, so a call while Starting or Started returns false;
			// the nested GetCurrentState re-enters _lock on the same thread.
			if (GetCurrentState () == ServiceState.None) {
				if (_gattServer != null) {
					StopServerHelper ();
				}
				var context = Application.Context;
                BluetoothManager bluetoothManager = (BluetoothManager)context.GetSystemService (Context.BluetoothService);
                if (bluetoothManager != null && bluetoothManager.Adapter != null && bluetoothManager.Adapter.State == State.On)
                {
                    _gattServer = bluetoothManager.OpenGattServer(context, _btGattServerCb);
                    // The service is added on a background task, so the result here only says that
                    // the server opened; Started comes later from the callback.
                    Task.Factory.StartNew(() =>
                            {
                                InitServices();
                            });
                    // OpenGattServer returns null on failure, and the state then stays None.
                    result = _gattServer != null;
                    if (result)
                    {
                        SetCurrentState(ServiceState.Starting);
				}
			}
            }
			}
			return result;
		}

        public bool StartTimeServer ()
        {
            // Unsubscribing before subscribing means repeated starts leave exactly one handler
            // attached.
            _manager.DeviceManagerStateChanged -= HandleOnBtAdapterStateChange;
            _manager.DeviceManagerStateChanged += HandleOnBtAdapterStateChange;
            return StartServerHelper();            
        }
        private void StopServerHelper ()
        {
            Telvimex.BLELib.Gatt.Droid.Log.Debug(" on stop GattServer = " + _gattServer + " .");
			lock (_lock) {
				if (sAutoConnect != null) {
					sAutoConnect.UnInit ();
				}
				// The server is closed and the stopped event raised only when a server exists and
				// the state is not None; the state is reset to None in every case.
				if (_gattServer != null && GetCurrentState () != ServiceState.None) {
					_gattServer.ClearServices ();
					_gattServer.Close ();
					_gattServer = null;
                    RiseTimeServerStoppedEvent();
                }
                SetCurrentState(ServiceState.None);
            }
		}

        public void StopTimeServer ()
        {
            _manager.DeviceManagerStateChanged -= HandleOnBtAdapterStateChange;
            StopServerHelper();
        }

        protected bool SendResponse (BluetoothDevice device, int requestId, int offset, byte[] buffer)
        {
            bool result = false;
			// With a null server, device or buffer nothing is sent and the result is false.
			if (_gattServer != null && device != null && buffer != null) {
				result = _gattServer.SendResponse (device, requestId, GattStatus.Success, offset, buffer);
			}
            return result;
        }

        protected void InitServices ()
        {
			if (_gattServer != null) {
				using (var service = new BluetoothGattService (UUID.FromString ("00001805-0000-1000-8000-00805f9b34fb"), GattServiceType.Primary)) {
					var currentTimeCharacteristic = GetCurrentTimeCharacteristic ();
					service.AddCharacteristic (currentTimeCharacteristic);

					// An existing service with the same UUID is removed first, so repeated
					// InitServices calls leave one copy on the server.
					BluetoothGattService remDup = _gattServer.GetService(UUID.FromString("00001805-0000-1000-8000-00805f9b34fb"));
					if(remDup != null)
					{
						_gattServer.RemoveService(remDup);
						System.Console.WriteLine("Previous Current Service is removed.");
					}

					_gattServer.AddService (service);
				}

			}
		}

		private static BluetoothGattCharacteristic GetCurrentTimeCharacteristic()
		{
			// Clients can read the characteristic or subscribe to it, and the attached descriptor
			// accepts writes only.
			var currentTimeCharacteristic = new BluetoothGattCharacteristic(
					UUID.FromString("00002A2B-0000-1000-8000-00805f9b34fb"),GattProperty.Notify| GattProperty.Read,GattPermission.Read);

			var descriptor = new BluetoothGattDescriptor(
			UUID.FromString("00002902-0000-1000-8000-00805f9b34fb"), GattDescriptorPermission.Write);

			currentTimeCharacteristic.AddDescriptor(descriptor);
			return currentTimeCharacteristic;
		}

        protected internal BluetoothGattServer GetGattServer ()
        {
            return _gattServer;
        }

		//http://developer.bluetooth.org/gatt/characteristics/Pages/CharacteristicViewer.aspx?u=org.bluetooth.characteristic.current_time.xml
        public void SendCurrentTimeResponse (BluetoothDevice device, int offset, int requestId)
        {
			var dateTime = DateTime.Now;

			Telvimex.BLELib.Gatt.Droid.Log.Debug("TIME IS :" + dateTime.ToString());

			byte[] buffer = TimeUtility.GetTimeData(dateTime);

			Telvimex.BLELib.Gatt.Droid.Log.Debug("TIME BUFFER IS :" + BitConverter.ToString(buffer));

            // The result of SendResponse is not checked, so ReadRequestCompleted is raised even
            // when nothing was sent; the event's date is a second DateTime.Now reading.
            SendResponse (device, requestId, offset, buffer);

            ReadRequestCompletedEventArgs temp = new ReadRequestCompletedEventArgs();
			IGattDevice ndevice = DeviceFactory.Instance.GetDevice (device);
            temp.Device = ndevice;
            DateTime time = DateTime.Now;
            temp.date = time;
            CompletedReadRequest (temp);
        }

        public bool IsServerRunning ()
        {
            return (GetCurrentState () != ServiceState.None);
        }

        public void RiseTimeServerStartedEvent ()
        {
            // A new ServerAutoConnect is created on each start and stays null below Lollipop;
            // StopServerHelper uninitialises the previous one.
            InitilizeAutoConnect();
			if (sAutoConnect != null) {
				sAutoConnect.Init ();
			}
			TimeServerStarted (this, new EventArgs ());
        }

        public void RiseTimeServerStoppedEvent ()
        {
			TimeServerStoped (this, new EventArgs ());
        }

        public void CompletedReadRequest(ReadRequestCompletedEventArgs args)
        {
            ReadRequestCompleted(this, args);
        }

        private void HandleOnBtAdapterStateChange (object sender, DeviceManagerStateChangedEventArgs args)
        {
            if (args.State == DeviceManagerState.DeviceManagerStatePoweredOn)
            {
                OnAdapterEnabled();
            }
            else if (args.State == DeviceManagerState.DeviceManagerStatePoweredOff)
            {
                OnAdapterDisabled();
            }
        }

        public void OnAdapterDisabled()
        {
			Telvimex.BLELib.Gatt.Droid.Log.Debug("onAdapterDisabled");
			StopServerHelper();
        }

        public void OnAdapterEnabled()
        {
			Telvimex.BLELib.Gatt.Droid.Log.Debug("OnAdapterEnabled");
			StartServerHelper();
        }

        private void InitilizeAutoConnect()
        {
			if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop) {
				sAutoConnect = new ServerAutoConnect (_manager, this);
			}
        }
		public void OnConnectionStateChange (BluetoothDevice device, ProfileState newState)
		{
			// Connection events are raised only on Lollipop and later. On a disconnect the device
			// is reported as Disconnected.
			if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop) 
			{
				TimeServerConnectionEventArgs connectEvent = new TimeServerConnectionEventArgs();
				Device dev = DeviceFactory.Instance.GetDevice(device);
				connectEvent.Device = dev;
				if(ProfileState.Connected == newState)
				{
					connectEvent.ConnectionState = DeviceState.Connected;
					DeviceConnectedToTimeServer(this,connectEvent);
				}
				else if(newState == ProfileState.Disconnected)
				{
						connectEvent.ConnectionState = DeviceState.Disconnected;
						DeviceConnectedToTimeServer(this,connectEvent);
						// The pending set is checked only after the disconnect event is raised, so
						// a deferred auto-connect follows that event.
						UpdateConnectionList(device.Address);
				}
			}
        }
    }
}
