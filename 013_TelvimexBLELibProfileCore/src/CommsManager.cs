/*
 * Sits between the application and a ConnectionManager, turning its connection, pairing, discovery
 * and profile callbacks into events keyed by device identifier. Init subscribes to adapter power
 * changes and starts the connection manager and time server once. Powering off undoes that start,
 * and powering on repeats it. Devices seen while scanning are remembered so PairDevice can pair
 * them later. GetData hands a list of BleRequest to a per-device RequestManager, which works
 * through it and reports back through HandleRequestCompletionDelegate; that handler raises
 * DataReceived and drops the manager from the map.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Gatt.Core;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
	public class ConnectionStateArgs
	{
		public ConnectionStateArgs() 
		{
			// Stays Unknown in disconnect events, because OnProfileDisconnected never sets it.
			DeviceType = DeviceType.Unknown;
		}

		public string DeviceIdentifier { get; set; }
		public DeviceType DeviceType { get; set; }
		public DeviceState State { get; set; }
	}

	public class DiscoveredDeviceArgs
	{
		public string DeviceIdentifier { get; set; }
		public string DeviceName { get; set; }
		public ScanRecord Record { get; set; }
	}

	public class PairStatusArgs
	{
		public string DeviceIdentifier { get; set; }
		public PairStatus Status { get; set; }
		public DeviceType DeviceType { get; set; }
	}

	public class ResponseDataArgs
	{
		public IList<BleResponse> ResponseList { get; set; }
	}

	public class BatteryStatusResponse : IData
	{
		public BatteryStatus Status { get; set; }
		public BatteryStatusResponse() { }

		public BatteryStatusResponse(BatteryStatus status)
		{
			this.Status = status;
		}
	}

	public class BatteryStatusEventArgs : EventArgs
	{
		public BatteryStatusResponse BatteryStatusResponse { get; protected set; }

		public BatteryStatusEventArgs(BatteryStatus status)
		{
			this.BatteryStatusResponse = new BatteryStatusResponse(status);
		}
	}

	public class CommsManager : IConnectionManagerCallback
	{
		/// <summary>
		/// Each event starts with an empty delegate, so raising it needs no null check when nobody
		/// has subscribed.
		/// </summary>
		public event CommsHandler<ConnectionStateArgs> ConnectionStateChanged = delegate { };
		public event CommsHandler<ResponseDataArgs> DataReceived = delegate { };
		public event CommsHandler<PairStatusArgs> PairStatusChanged = delegate { };
		public event CommsHandler<DiscoveredDeviceArgs> UnPairedDeviceFound = delegate { };	
		public event CommsHandler<PushedDataEventArgs> PushedDataReceived =delegate{};

		public delegate void CommsHandler<T>(string deviceIdentifier, T args);



		protected ConnectionManager connectionManager;	
		/// <summary>
		/// Holds one RequestManager per device identifier; GetData adds or replaces entries and
		/// HandleRequestCompletionDelegate removes them.
		/// </summary>
		protected Dictionary<string, RequestManager> requestManagerMap = new Dictionary<string, RequestManager>();
		/// <summary>
		/// Taken by the init, mode, pairing, disconnect, request and completion paths.
		/// </summary>
		private object lockObject = new object();
		/// <summary>
		/// Keeps the latest device and scan record seen per identifier while scanning; PairDevice
		/// only accepts identifiers that are present here.
		/// </summary>
		protected Dictionary<string, Tuple<IGattDevice, ScanRecord>> discoveredUnpairedDevices = new Dictionary<string, Tuple<IGattDevice, ScanRecord>>();
		protected PersistentStoreTimeServerBridge psTimeServerBridge;
		public CommsManager(IGattDeviceManager manager)
		{
			connectionManager = new ConnectionManager(manager, this);
			psTimeServerBridge=new PersistentStoreTimeServerBridge(ConfigurationManager.Instance.TimeServer);
		}
		
		public bool IsInitilized { get; set; } 
		private void InitilizeProfile(IProfile profile)
		{
			if (profile != null)
			{
				var glucosePrpfile = profile as GlucoseMeter;
				//first remove push delegate if any (sanity check and then add)
				if(glucosePrpfile!=null)
				{
                    // Removing before adding keeps a single subscription when the same profile is
                    // initialized more than once, since delegates to the same method and target
                    // compare equal.
                    glucosePrpfile.PushedDataReceived -= new PushedDataEventhandler(HandlePushMessage);
				    glucosePrpfile.PushedDataReceived += new PushedDataEventhandler(HandlePushMessage);
				}
				profile.Initialize();
			}
		}
    

        private void HandlePushMessage(string deviceIdentifier, PushedDataType type, IData data)
        {
            PushedDataReceived(deviceIdentifier, new PushedDataEventArgs(deviceIdentifier, type, data));
        }


		public void OnProfileConnected(IProfile profile, DeviceType deviceType)
		{
			// The lock covers only queuing the task. Initialization and the Connected event run on
			// a task thread, and the event is raised only if the device is still connected by
			// then.
			lock (profile)
			{
				Task.Factory.StartNew(() =>
				{
					InitilizeProfile(profile);
					if (profile.GattDevice.State == DeviceState.Connected)
						ConnectionStateChanged(profile.GattDevice.Identifier,
							new ConnectionStateArgs
							{
								DeviceIdentifier = profile.GattDevice.Identifier,
								State = DeviceState.Connected,
								DeviceType = deviceType
							});
				});
			}
		}

		public void OnProfileDisconnected(IProfile profile)
		{
			lock (profile)
			{
				RequestManager requestManager;
				// A manager still working for this device records -1 responses for the requests
				// still queued and passes them to the completion handler.
				if (requestManagerMap.TryGetValue(profile.GattDevice.Identifier,out requestManager))
				{
					requestManager.HandleDisconnect();

				}
				ConnectionStateChanged(profile.GattDevice.Identifier,
					new ConnectionStateArgs
					{
						DeviceIdentifier = profile.GattDevice.Identifier,
						State = DeviceState.Disconnected
					});
			}
		}

		public void OnDevicePairedResponse(IGattDevice device, DevicePairStateEventArgs args, DeviceType devType)
		{
			Task.Factory.StartNew(() =>
			{
				// On success the profile is initialized before PairStatusChanged is raised, so
				// initialization has run before listeners hear of the pairing.
				if(args.Status == PairStatus.Paired)
				{
					var profile=connectionManager.GetProfile(device.Identifier);
					InitilizeProfile(profile);
				}
				PairStatusChanged(device.Identifier,
					new PairStatusArgs
					{
						DeviceIdentifier = device.Identifier,
						Status = args.Status,
						DeviceType = devType
					});
			});
		}

		public void OnUnPairedDeviceFound(IGattDevice device, ScanRecord srecord)
		{
			// A repeated sighting overwrites the entry, so the newest scan record is the one kept.
			discoveredUnpairedDevices[device.Identifier] = new Tuple<IGattDevice, ScanRecord>(device, srecord);
			UnPairedDeviceFound(device.Identifier,
				new DiscoveredDeviceArgs
				{
					DeviceName = device.Name,
					DeviceIdentifier = device.Identifier,
					Record = srecord
				});
		}

		public void Init()
		{
			// Order: adapter state subscription, then the time server bridge, then the guarded
			// start. The guarded start runs only once until UnInit or a power-off clears the flag.
			ConfigurationManager.Instance.GattDeviceManager.DeviceManagerStateChanged += HandleAdapterStateChanged;
			psTimeServerBridge.Init();
			InitHelper();
		}

		private void InitHelper()
		{
			lock (lockObject)
			{
				// Repeated calls, from Init and from each power-on event, start the connection
				// manager and the time server only once.
				if (!IsInitilized)
				{
					connectionManager.InitConnectionManager();
					var timeserver = ConfigurationManager.Instance.TimeServer;
					if (timeserver != null)
					{
						timeserver.StartTimeServer();
						timeserver.DeviceConnectedToTimeServer+=new EventHandler<TimeServerConnectionEventArgs>(HandleDeviceConnectedToTimeServer);
					}
					IsInitilized = true;
				}
			}
		}

		public void UnInit()
		{
			ConfigurationManager.Instance.GattDeviceManager.DeviceManagerStateChanged -= HandleAdapterStateChanged;
			psTimeServerBridge.UnInit();
			UnInitHelper();
		}

		private void UnInitHelper()
		{
			lock (lockObject)
			{
				if (IsInitilized)
				{
					connectionManager.UnInitConnectionManager();
					var timeserver = ConfigurationManager.Instance.TimeServer;
					if (timeserver != null)
					{
						timeserver.StopTimeServer();
						timeserver.DeviceConnectedToTimeServer-=new EventHandler<TimeServerConnectionEventArgs>(HandleDeviceConnectedToTimeServer);
					}
				}
				// Cleared even when it was not set, so the next InitHelper always does a full
				// start.
				IsInitilized = false;
			}

		}
		public bool SwitchMode(ManagerMode mode)
		{
			lock (lockObject)
			{
				// Entering DataTransfer forgets discovered devices, so PairDevice fails for them
				// until a scan sees them again.
				if (mode == ManagerMode.DataTransfer)
					discoveredUnpairedDevices.Clear();
			}
			return connectionManager.SwitchMode(mode);
		}

		public ManagerMode GetMode()
		{
			return connectionManager.CurrentMode;
		}

		public bool PairDevice(string deviceIdentifier, PairConfiguration pairConfiguration)
		{
			var devicePaired = false;
			lock (lockObject)
			{
				Tuple<IGattDevice, ScanRecord> device;
				if (this.discoveredUnpairedDevices.TryGetValue(deviceIdentifier, out device))
				{
					devicePaired = connectionManager.PairDevice(device.Item1, pairConfiguration);
				}
			}
			return devicePaired;
		}

		public void Disconnect(string deviceIdentifier)
		{
			lock (lockObject)
			{
				connectionManager.Disconnect(deviceIdentifier);
			}
			
		}

		public bool GetData(List<BleRequest> requests, string deviceIdentifier)
		{
			var isProcessing = false;
			lock (lockObject)
			{
				RequestManager requestManager;
				var profile = connectionManager.GetProfile(deviceIdentifier);
				if (profile != null && requests != null &&
					profile.GattDevice.State == DeviceState.Connected)
				{
					// A manager that is still processing blocks the request, and false is
					// returned. An idle or absent manager is replaced by a fresh one. For example,
					// a second GetData while the first list is running returns false, while one
					// made after completion starts a new run.
					if (requestManagerMap.TryGetValue(deviceIdentifier,out requestManager) && !requestManager.IsProcessing)
					{
						requestManager = null;
					}

					if (requestManager == null)
					{
						requestManager = requestManagerMap[deviceIdentifier] = new RequestManager(profile);
						requestManager.SetResponseDelegate(HandleRequestCompletionDelegate);
						isProcessing = requestManager.StartProcessing(requests);
					}
				}
			}
			return isProcessing;
		}

		void HandleRequestCompletionDelegate(RequestManager manager, IProfile profile, IList<BleResponse> responselist)
		{
			DataReceived(profile.GattDevice.Identifier, new ResponseDataArgs
			{
				ResponseList = responselist
			});

			// Runs on a task thread and changes the map under lockObject.
			lock (lockObject)
			{
				RequestManager current;
				// Removed only if the map still holds this manager, so a newer manager that
				// GetData created for the same device stays in place.
				if (requestManagerMap.TryGetValue(profile.GattDevice.Identifier, out current) && current == manager)
				{
					requestManagerMap.Remove(profile.GattDevice.Identifier);
				}
			}
		}

		private void HandleAdapterStateChanged(object sender, DeviceManagerStateChangedEventArgs e)
		{
			// Other adapter states leave the current setup as it is.
			if (e.State == DeviceManagerState.DeviceManagerStatePoweredOn)
			{
				// start things back up if bluetooth is on
				InitHelper();
			}
			else if (e.State == DeviceManagerState.DeviceManagerStatePoweredOff)
			{
				// shut things down if bluetooth is turned off
				UnInitHelper();
			}
		}

		void HandleDeviceConnectedToTimeServer(object sender,TimeServerConnectionEventArgs e)
		{
			connectionManager.HandleDeviceConnectedToTimeServer(e.Device,e.ConnectionState);
		}
	}
}
