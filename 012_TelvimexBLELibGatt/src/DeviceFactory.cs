/*
 * Keeps one Device wrapper per Bluetooth address, so callers asking for the same remote device get
 * the same object while it stays cached. GetDevice creates and registers a wrapper on first
 * request and starts a periodic timer. The timer's handler drops wrappers that have no GATT
 * connection and are Disconnected, and it stops the timer once the map is empty. RemoveDevice and
 * ClearAll close any open GATT connection before dropping entries. Every map access, including the
 * timer callback on a thread-pool thread, runs under a lock on the map itself.
 */
using System;
using System.Collections.Generic;
using Android.Bluetooth;
using Telvimex.BLELib.Gatt.Core;
using Telvimex.BLELib.Gatt.Droid;

namespace Telvimex.BLELib.Gatt
{
	public sealed class DeviceFactory
	{
		public static DeviceFactory Instance
		{
			get; private set;
		}

		public const int CleanUpTimeout = 100; //in seconds

		/// <summary>
		/// Keyed by the remote device's address string; the map also serves as the lock object for
		/// every method here.
		/// </summary>
		private readonly Dictionary<string, Device> DiscoveredDeviceMap = new Dictionary<string, Device>();

		private System.Threading.Timer timer;

		static DeviceFactory()
		{
			Instance = new DeviceFactory ();
		}

		private void StartTimerIfNotStarted()
		{
			if(timer == null)
			{
				timer = new System.Threading.Timer(CleanUpHandler);
				// The first callback fires CleanUpTimeout seconds after start and then repeats at
				// that interval, e.g. at 100 s, 200 s, 300 s.
				timer.Change(TimeSpan.FromSeconds(CleanUpTimeout),TimeSpan.FromSeconds(CleanUpTimeout));
			}
		}

		private void StopTimer() {
			if(timer != null) {
				try {

					timer.Dispose ();

				} finally {
					timer = null;
				}
			}
		}
		public Device GetDevice(BluetoothDevice remoteDevice)
		{
			// Stays null when remoteDevice is null, so callers get null back and nothing is
			// cached.
			Device device = null;

			if(remoteDevice != null)
			{
				lock(DiscoveredDeviceMap)
				{
					if(!DiscoveredDeviceMap.TryGetValue(remoteDevice.Address, out device))
					{
						device = new Device(remoteDevice);
						DiscoveredDeviceMap.Add(remoteDevice.Address, device);
						// Called inside the map lock, so two concurrent first lookups cannot both
						// see a null timer and create two timers.
						StartTimerIfNotStarted();
					}
				}
			}
			return device;
		}

		public void RemoveDevice(string identifier) 
		{
			lock (DiscoveredDeviceMap) {
				Device device;
				if (DiscoveredDeviceMap.TryGetValue (identifier, out device)) {
					if (device != null && device.NativeDevice != null) {
						device.CloseGatt ();
					}
					DiscoveredDeviceMap.Remove(identifier);
				}
			}
		}

		public void ClearAll()
		{
            lock (DiscoveredDeviceMap)
            {
                foreach (var dev in DiscoveredDeviceMap)
                {
                    if (dev.Value != null && dev.Value.NativeDevice != null)
                    {
                        dev.Value.CloseGatt();
                    }
                }
                DiscoveredDeviceMap.Clear();
                // Stopping here means the next GetDevice starts a fresh cleanup cycle, with its
                // first pass a full interval later.
                StopTimer();
            }
		}

		/// <summary>
		/// Removes only entries that have no GATT connection and are Disconnected. The timer stops
		/// once the map is empty and restarts on the next GetDevice call.
		/// </summary>
		private void CleanUpHandler(object state) {
			lock (DiscoveredDeviceMap) {

				try {
					var list = new List<Device>(DiscoveredDeviceMap.Values);
					foreach (var tempDevice in list) {
						if(tempDevice.NativeDevice == null && tempDevice.NativeBluetoothDevice != null && tempDevice.State == DeviceState.Disconnected)
						{
							DiscoveredDeviceMap.Remove(tempDevice.NativeBluetoothDevice.Address);
							Telvimex.BLELib.Gatt.Droid.Log.Debug("Device - " + tempDevice.NativeBluetoothDevice.Name + "(" + tempDevice.NativeBluetoothDevice.Address+ ") removed");
						}
					}
				} finally {
					Telvimex.BLELib.Gatt.Droid.Log.Debug ("CleanUp done");
				}
				if(DiscoveredDeviceMap.Count == 0)
				{
					StopTimer();
				}
			}
		}
	}
}
