/*
 * Represents one remote Bluetooth LE peripheral and is also the GATT callback passed to
 * ConnectGatt, so Android's GATT callbacks for this connection land here. ConnectDevice arms a
 * 30-second timeout, and OnConnectionStateChange cancels it and raises
 * DDeviceConnectionStateChange on a background task. DiscoverServices rebuilds the Service list;
 * on success, every characteristic's handlers are reset before ServicesDiscovered is raised.
 * Characteristic and descriptor callbacks are routed to the cached Characteristic wrapper found by
 * service and characteristic UUID in that list.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.Bluetooth;
using Android.Content;
using System.Threading;
using Android.App;
using System.Threading.Tasks;
using Telvimex.BLELib.Gatt.Droid;

namespace Telvimex.BLELib.Gatt
{
	public class Device : BluetoothGattCallback, IGattDevice
	{
		/// <summary>
		/// Cast to GattStatus and reported when the discovery request cannot be issued.
		/// </summary>
		const int ServiceDiscoveryFailed = 999;
		private BluetoothDevice remoteDevice;
		private BluetoothGatt gattobject;
		private List<IGattService> _servicesList;
		CancellationTokenSource cancellationTokenSource;
		/// <summary>
		/// lockObject guards closing the GATT object and state transitions, while objLock
		/// serializes ConnectDevice. Monitors are reentrant, so SetDeviceState locking inside
		/// handleConnectionStateChange does not block itself.
		/// </summary>
		object lockObject = new object();
		object objLock = new object();

		protected internal event EventHandler<DescriptorEventArgs> WroteDescriptorValue = delegate {};  
		protected internal event EventHandler<DescriptorEventArgs> ReadDescriptorValue = delegate {};  
		public event EventHandler<GattEventArgs> ServicesDiscovered = delegate {};

		public Device(BluetoothDevice remoteDevice)
		{
			this.remoteDevice = remoteDevice;
			State = DeviceState.Disconnected;
		}

		public DateTime LastDiscoveredSent { get; set; }
		public DateTime LastDisconnected { get; set; }

		/// <summary>
		/// Raised directly with no null check and has no default handler, so it needs a subscriber
		/// before any connection state change is handled.
		/// </summary>
		internal event EventHandler<ConnectionStateEventArgs> DDeviceConnectionStateChange;

		public override string ToString()
		{
			return string.Format("[Device: Name={0}, NativeDevice={1}, State={2}, Identifier={3}, Services={4}]", Name, NativeDevice, State, Identifier, Services);
		}

		void InitGatt()
		{
		}

		protected Android.Content.Context GetContext()
		{
			return Application.Context;
		}

		/// <summary>
		/// Any earlier GATT object is closed first, so only one native connection is held. If no
		/// state callback arrives within 30 seconds, the timeout disconnects and reports Failure
		/// with Disconnected. A null result from ConnectGatt reports failure at once, which also
		/// cancels the timeout.
		/// </summary>
		public void ConnectDevice(bool autoConnect)
		{
			Log.Debug("Called - ConnectDevice - " + ToString());
          
			lock (objLock)
			{
				if (remoteDevice != null)
				{
					StartTimeoutHandler(TimeSpan.FromSeconds(30), () => {
						Log.Error("Time Out handler invoked on device - " + Identifier);
						if (gattobject != null)
						{
							gattobject.Disconnect();
						}
						handleConnectionStateChange(GattStatus.Failure, ProfileState.Disconnected);


					});
					State = DeviceState.Connecting;
					if (gattobject != null)
					{
						CloseGatt();
					}
					Log.Error("BluetoothDevice - Connect Gatt-----");
					gattobject = remoteDevice.ConnectGatt(GetContext(), autoConnect, this);
					Log.Error("BluetoothDevice -After Connect Gatt-----");

					if (gattobject == null)
					{
						State = DeviceState.Disconnected;
						handleConnectionStateChange(GattStatus.Failure, ProfileState.Disconnected);
					}
				}
			}
		}

      
		/// <summary>
		/// Only requests a disconnect and keeps the GATT object open; the final state arrives
		/// through OnConnectionStateChange. A device still connecting is marked Disconnected at
		/// once.
		/// </summary>
		public void DisconnectDevice()
		{
			LastDisconnected = DateTime.UtcNow;
			if (State == DeviceState.Connecting)
			{
				State = DeviceState.Disconnected;
			}
			if (remoteDevice != null && gattobject != null)
			{
				gattobject.Disconnect();

			}
		}

		/// <summary>
		/// After closing, NativeDevice returns null, so characteristic operations that fetch the
		/// connection see null until the next connect.
		/// </summary>
		protected internal void CloseGatt()
		{
			lock (lockObject)
			{
				if (gattobject != null)
				{
					gattobject.Close();
					gattobject = null;
				}
			}
		}

		public string Name
		{
			get
			{
				return remoteDevice.Name;
			}
		}

		internal BluetoothDevice NativeBluetoothDevice
		{
			get
			{
				return remoteDevice;
			}

		}

		public BluetoothGatt NativeDevice
		{
			get
			{
				return gattobject;
			}
		}



		public DeviceState State
		{
			get;
			set;
		}

		public string Identifier
		{
			get
			{
				string identifier = null;
				if (remoteDevice != null)
				{
					identifier = remoteDevice.Address;
				}
				return identifier;
			}
		}


		public void DiscoverServices()
		{
			DiscoverServices(null);
		}

		/// <summary>
		/// The UUID list is only logged, and discovery always covers every service. Without a
		/// connected GATT object, failure with status 999 is reported synchronously on the caller's
		/// thread.
		/// </summary>
		public void DiscoverServices(IList<Guid> serviceUUIds)
		{
			Log.Debug("DiscoverServices" + serviceUUIds);
			bool success = false;
			if (gattobject != null && State == DeviceState.Connected) {
				success = gattobject.DiscoverServices ();
			}
			if (!success) {
				handleServicesDiscovered ((GattStatus)ServiceDiscoveryFailed);
			}
		}

		/// <summary>
		/// Null until the first discovery result is handled.
		/// </summary>
		public IList<IGattService> Services {
			get {
				return _servicesList;
			}
		}

		protected void SetDeviceState(ProfileState profileState)
		{
			lock (lockObject)
			{
				switch (profileState)
				{
					case ProfileState.Connected:
						State = DeviceState.Connected;
						break;

					case ProfileState.Connecting:
						State = DeviceState.Connecting;
						break;

					case ProfileState.Disconnected:
						State = DeviceState.Disconnected;
						break;

					case ProfileState.Disconnecting:
						State = DeviceState.Disconnecting;
						break;
				}
			}
		}

		/// <summary>
		/// Runs under lockObject, so a firing timeout and a real callback are handled one after the
		/// other. The previous state is captured before mapping so listeners can see the
		/// transition.
		/// </summary>
		internal void handleConnectionStateChange(GattStatus status, ProfileState profileState)
		{
			lock (lockObject)
			{
				CancelTimeOutHandler();
				var prevState = State;
				SetDeviceState(profileState);
				var args = GenerateDeviceConnectionEventArgs(this, status, prevState);
				DDeviceConnectionStateChange(this, args);
			}
		}

	

		private void RiseServiceDiscovered(GattStatus status)
		{
			if (status == GattStatus.Success)
			{
				foreach (IGattService service in Services)
				{
					(service as Service).ResetEvents();
				}
			}
          
			ServicesDiscovered(this, new GattEventArgs { ErrorCode = (int)status });
		}

		/// <summary>
		/// Rebuilt from scratch on every result, failures included, so earlier wrappers and their
		/// subscribers are dropped. On a failure with the GATT object present, the list still holds
		/// its current services.
		/// </summary>
		private void handleServicesDiscovered(GattStatus status)
		{
			_servicesList = new List<IGattService>();
			if (gattobject != null)
			{
				foreach (BluetoothGattService nativeGattService in gattobject.Services)
				{
					_servicesList.Add(new Service(nativeGattService, this));
				}
			}
			RiseServiceDiscovered(status);
		}

		/// <summary>
		/// The event is raised on the cached wrapper so its subscribers receive it, while the args
		/// hold a new wrapper whose Value reads the native characteristic. Callbacks for unknown
		/// characteristics are ignored.
		/// </summary>
		private void handleCharacteristicChanged(BluetoothGattCharacteristic characteristic)
		{
			var characteristics = getCharacteristics(characteristic);
			if (characteristics == null)
			{
				return;
			}
			var service = characteristics.Service;
			var args = new CharacteristicEventArgs
			{
				Characteristic = new Characteristic(characteristic, service, this),
				ErrorCode = 0
			};
			characteristics.riseValueUpdatedEvent(characteristics, args);
		}

		/// <summary>
		/// Same routing as a change notification, but the read status is passed as ErrorCode.
		/// </summary>
		private void handleCharacteristicRead(BluetoothGattCharacteristic characteristic, GattStatus status)
		{
			var characteristics = getCharacteristics(characteristic);
			if (characteristics == null)
			{
				return;
			}
			var service = characteristics.Service;
			var args = new CharacteristicEventArgs
			{
				Characteristic = new Characteristic(characteristic, service, this),
				ErrorCode = (int)status
			};
			characteristics.riseValueUpdatedEvent(characteristics, args);
		}

		private void handleCharacteristicWrite(BluetoothGattCharacteristic characteristic, GattStatus status)
		{

			Characteristic chara = getCharacteristics(characteristic);
			if (chara != null)
			{
				chara.OnCharacteristicsWrite(characteristic, status);
			}

		}

		/// <summary>
		/// The descriptor is reported even when no wrapper matches its characteristic, in which
		/// case its Characteristic is null.
		/// </summary>
		private void handleDescriptorRead(BluetoothGattDescriptor descriptor, GattStatus status)
		{
			Characteristic characteristic = getCharacteristics(descriptor.Characteristic);
			var nativeDescriptor = new Descriptor(descriptor, characteristic);
			var args = new DescriptorEventArgs
			{
				Descriptor = nativeDescriptor,
				ErrorCode = status
			};
			ReadDescriptorValue(this, args);
		} 

		private void handleDescriptorWrite(BluetoothGattDescriptor descriptor, GattStatus status)
		{
			Characteristic characteristic = getCharacteristics(descriptor.Characteristic);
			var nativeDescriptor = new Descriptor(descriptor, characteristic);
			var args = new DescriptorEventArgs
			{
				Descriptor = nativeDescriptor,
				ErrorCode = status
			};
			WroteDescriptorValue(this, args);
		} 


		/// <summary>
		/// Services are matched by comparing Guid.ToString with the native UUID text, both
		/// lowercase and hyphenated. A service with the same UUID that lacks the characteristic
		/// does not stop the scan.
		/// </summary>
		private Characteristic getCharacteristics(BluetoothGattCharacteristic nativeGattCharacteristics)
		{
			Characteristic chara = null;
			if (nativeGattCharacteristics != null
				&& nativeGattCharacteristics.Service != null
				&& nativeGattCharacteristics.Service.Uuid != null)
			{
				foreach (Service service in Services)
				{
					if (service.ID.ToString().Equals(nativeGattCharacteristics.Service.Uuid.ToString()))
					{
						chara = service.GetCharacteristic(nativeGattCharacteristics.Uuid.ToString());
						if (chara != null)
						{
							break;
						}
					}
				}
			}

			return chara;
		}
      


		public static ConnectionStateEventArgs GenerateDeviceConnectionEventArgs(IGattDevice device, GattStatus status, DeviceState previousState)
		{
			return new ConnectionStateEventArgs
			{
				Device = device,
				ErrorCode = (int)status,
				PreviousState = previousState
			};
		}
	
		/// <summary>
		/// Stores the callback's GATT object so NativeDevice reflects this connection. Handling
		/// moves to a background task so listeners do not run on the GATT callback thread.
		/// </summary>
		public override void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
		{ 
			gattobject = gatt;
			Log.Debug("OnConnectionStateChange Device - {0}, statu = {1}, ProfileState ={2}",
				  gatt.Device.Address, status, newState);
			Task.Factory.StartNew(() => {
				handleConnectionStateChange(status, newState);
			});

		}
		/// <summary>
		/// Unlike connection changes, this and the following callbacks are handled synchronously on
		/// the callback thread.
		/// </summary>
		public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
		{
			Log.Debug("OnServicesDiscovered Device - {0}, statu = {1}",
				 gatt.Device.Address, status);
			handleServicesDiscovered(status);
		}
		public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
		{
			Log.Debug("OnCharacteristicChanged Device - {0}, characteristics = {1}",
				 gatt.Device.Address, characteristic.Uuid.ToString());
			handleCharacteristicChanged(characteristic);
		}
		public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
		{
			Log.Debug("OnCharacteristicRead Device - {0}, characteristics = {1}, status - {2}",
				  gatt.Device.Address, characteristic.Uuid.ToString(), status);
			handleCharacteristicRead(characteristic, status);
		}
		public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
		{
			Log.Debug("OnCharacteristicWrite Device - {0}, characteristics = {1}, status - {2}",
				  gatt.Device.Address, characteristic.Uuid.ToString(), status);
			handleCharacteristicWrite(characteristic, status);
		}
		public override void OnDescriptorRead(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
		{
			Log.Debug("OnDescriptorRead Device - {0}, Descriptor = {1}, status - {2}",
				  gatt.Device.Address, descriptor.Uuid.ToString(), status);
			handleDescriptorRead(descriptor, status);

		}
		public override void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
		{
			Log.Debug("OnDescriptorWrite Device - {0}, Descriptor = {1}, status - {2}",
				  gatt.Device.Address, descriptor.Uuid.ToString(), status);

			handleDescriptorWrite(descriptor, status);

		}
		/// <summary>
		/// RSSI results are only logged; no event is raised.
		/// </summary>
		public override void OnReadRemoteRssi(BluetoothGatt gatt, int rssi, GattStatus status)
		{
			Log.Debug("OnReadRemoteRssi Device - {0}, rssi = {1}, status - {2}",
				 gatt.Device.Address, rssi, status);

		}

		/// <summary>
		/// Only one timeout is tracked: a second call cancels the earlier delay before replacing
		/// the token source.
		/// </summary>
		public async void StartTimeoutHandler(TimeSpan timeout, Action action)
		{
			try
			{
				CancelTimeOutHandler();
				cancellationTokenSource = new CancellationTokenSource();
				// Cancelling the delay throws TaskCanceledException, which the catch absorbs. The
				// same catch also absorbs any exception thrown by the action.
				await Task.Delay(timeout, cancellationTokenSource.Token);
				action();
			}
			catch
			{
				Log.Debug("TimeOutHandler cancelled called");
			}
		}

		/// <summary>
		/// The source is nulled only when it has not already been cancelled; an already cancelled
		/// one stays until StartTimeoutHandler replaces it.
		/// </summary>
		public void CancelTimeOutHandler()
		{
			if (cancellationTokenSource != null && !cancellationTokenSource.IsCancellationRequested)
			{
				cancellationTokenSource.Cancel();
				cancellationTokenSource = null;
			}
		}
	}
}
