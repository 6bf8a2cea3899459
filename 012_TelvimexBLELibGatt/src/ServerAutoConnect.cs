/*
 * Opens server-side GATT connections to bonded devices through the time server's GATT server and
 * tracks them in ConnectedDeviceList. Init subscribes to pairing changes, cancels any tracked
 * connections, and then asks the server to connect every bonded device whose address starts with
 * the prefix. UnInit unsubscribes and cancels the tracked connections. After Init, a new pairing
 * with a matching device connects it, and an unpairing cancels it. All list changes happen under a
 * lock on the list.
 */
using System.Collections.Generic;
using Android.Bluetooth;
using Telvimex.BLELib.Gatt.Droid;

namespace Telvimex.BLELib.Gatt
{
    /// <summary>
    /// Keeps server-side auto-connections open to bonded meters whose address starts with the
    /// TELVIMEX_OUID prefix.
    /// </summary>
    public class ServerAutoConnect
    {
		protected static string TELVIMEX_OUID = "00:60:19";

        private readonly List<BluetoothDevice> ConnectedDeviceList = new List<BluetoothDevice>();

		private TimeServer timeServer;
        public ServerAutoConnect(DeviceManager manager, TimeServer server)
        {
            GattDeviceManager = manager;
			timeServer = server;
        }

		/// <summary>
		/// Read on each access, so it follows whatever server the TimeServer currently holds; it is
		/// null while no server is open or when no TimeServer was given.
		/// </summary>
		private BluetoothGattServer GattServer
		{
			get
			{
				BluetoothGattServer server = null;
				if(timeServer != null)
				{
					server = timeServer.GetGattServer();
				}
				return server;
			}
		}

		private DeviceManager GattDeviceManager
		{
			get;
			set;
		}

		public void Init()
		{
			// Removing the handler before adding it keeps a repeated Init from subscribing twice.
			GattDeviceManager.DevicePairStateChange -= HandleBondStateChange;
			GattDeviceManager.DevicePairStateChange += HandleBondStateChange;
			ConnectAllDevices();
		}

		public void UnInit()
		{
			GattDeviceManager.DevicePairStateChange -= HandleBondStateChange;
			DisconenctAllDevices();
		}

		protected void ConnectAllDevices()
		{
			DisconenctAllDevices();
			lock(ConnectedDeviceList)
			{
        		foreach (var dev in GattDeviceManager.GetBondedDevices())
        		{
					Device device = dev as Device;
					if(IsBridgeMeter(device)) {
						ConnectDevice(device.NativeBluetoothDevice);
					}
				}
			}
		}
		private bool IsBridgeMeter(Device tempDevice)
		{
			bool result = false;
			if(tempDevice != null && tempDevice.NativeBluetoothDevice !=null)
			{
				// For example, an address such as 00:60:19:AB:CD:EF matches, while one with a
				// different first three octets does not.
				result = tempDevice.NativeBluetoothDevice.Address.StartsWith(TELVIMEX_OUID);
			}
			return result;
		}

        protected void DisconenctAllDevices()
        {
			lock(ConnectedDeviceList)
			{
				if(GattServer != null)
				{
					foreach (var device in ConnectedDeviceList)
					{
						GattServer.CancelConnection(device);
					}
				}
			// The list is cleared even when no server is open, so tracking resets either way.
			ConnectedDeviceList.Clear();
			}
        }

        protected internal void ConnectDevice(BluetoothDevice device)
		{
			lock(ConnectedDeviceList)
			{
            	// Contains keeps a device from being connected twice; with no server open, the
            	// device is not tracked at all.
            	if (GattServer != null && !ConnectedDeviceList.Contains(device))
            	{
                	ConnectedDeviceList.Add(device);
                	// With autoConnect set to true, Android connects when the device becomes
                	// available instead of failing when it is out of range.
                	GattServer.Connect(device, true);
            	}
			}
        }

        protected internal void DisconnectDevice(BluetoothDevice device)
        {
			lock(ConnectedDeviceList)
			{
            	if (GattServer != null && ConnectedDeviceList.Contains(device))
            	{
                	ConnectedDeviceList.Remove(device);
					Telvimex.BLELib.Gatt.Droid.Log.Debug("CancelConnection - " + device);
                	GattServer.CancelConnection(device);
            	}
			}
        }

		protected void HandleBondStateChange(object sender,DevicePairStateEventArgs  e)
		{
			Device device = e.Device as Device;
			// Only paired devices with the prefix are connected, while unpairing cancels any
			// tracked device whatever its address.
			if(e.Status == PairStatus.Paired && IsBridgeMeter(device))
			{
				ConnectDevice(device.NativeBluetoothDevice);
			}
			else if(e.Status == PairStatus.UnPaired
			        &&  device.NativeBluetoothDevice != null)
			{
				Telvimex.BLELib.Gatt.Droid.Log.Debug("Bond Removed -" + device.NativeBluetoothDevice.Name + "(" + device.NativeBluetoothDevice.Address+"): Remove from auto connect if it is already connected.");
				DisconnectDevice(device.NativeBluetoothDevice);
			}
		}
    }
}
