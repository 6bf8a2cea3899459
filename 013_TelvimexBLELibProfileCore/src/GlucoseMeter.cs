using System.Collections.Generic;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// Profile for one meter: builds a service object per recognised GATT service and relays
    /// connection changes and pushed data to them.
    /// </summary>
    public class GlucoseMeter : IProfile
    {
        /// <summary>
        /// Services mapping. When profile is initialized, DO remember to add the type-service mapping
        /// </summary>
        protected readonly Dictionary<System.Guid, IService> servicesMap = new Dictionary<System.Guid, IService>();

        public GlucoseMeter(IGattDevice device)
        {
            GattDevice = device;
        }

        public IGattDevice GattDevice
        {
            get;
            protected set;
        }

        /// <summary>
        /// Get service by uuid
        /// </summary>
        /// <param name="serviceUuid">uuid of service</param>
        public IService GetService(System.Guid serviceUuid)
        {
            IService service;
            // The map is shared with connection callbacks, so every access takes its lock.
            lock (servicesMap)
            {
                servicesMap.TryGetValue(serviceUuid, out service);
            }

            return service;
        }

        /// <summary>
        /// Verify whether profile has this Service, similar GattDevice.HasService, but service has been instantiate by profile
        /// </summary>
        /// <param name="service">service GUID</param>
        public bool HasService(System.Guid service)
        {
            bool exist;
            lock (servicesMap)
            {
                exist = servicesMap.ContainsKey(service);
            }

            return exist;
        }


        public bool Initialize()
        {
            bool status = false;
            if (GattDevice != null && GattDevice.Services != null)
            {
                foreach (IGattService gattService in GattDevice.Services)
                {
                    // find service according to service.
                    IService service = ServiceFactory.NewService(gattService);
                    if (service != null)
                    {
                        // initialize service
                        service.Initialize();
                        lock (servicesMap)
                        {
                            // Keyed by GATT service ID; a second service with the same ID replaces
                            // the first.
                            servicesMap[service.GattService.ID] = service;
                        }

                        // Pushed handlers are wired whether or not the device is connected yet.
                        if (service.GetType() == typeof(RPCService))
                        {
                            ((RPCService)service).SetPushedStoredErrorRecordsHandler(HandleReceivedPushedNotifications);
                            ((RPCService)service).SetPushedBatteryStatusReceivedEventHandler(HandlePushedBatteryStatus);
                        }

                        //in case device is connected when initialization (e.g. in App Resumed Page, we connect to a remote device),
                        //then service will miss onDeviceConnected notification, so call it here.
                        if (GattDevice.State == Telvimex.BLELib.Gatt.DeviceState.Connected)
                        {
                            (service as AbstractService).OnConnectionStateChange(GattDevice);
                        }
                    }
                }

                status = true;
            }

            return status;
        }

        protected bool IsConnectionEventRegistered
        {
            get;
            set;
        }

        /// <summary>
        /// Register connect state change event
        /// </summary>
        public void RegisterConnectionChangeEvent()
        {
            IGattDeviceManager gattDeviceManager = ConfigurationManager.Instance.GattDeviceManager;
            // The flag prevents double subscription; unregistering clears it even if nothing was
            // registered.
            if (gattDeviceManager != null && !IsConnectionEventRegistered)
            {
                gattDeviceManager.DeviceConnected += HandleConnectionStateChange;
                gattDeviceManager.DeviceDisconnected += HandleConnectionStateChange;

                IsConnectionEventRegistered = true;
            }
        }

        /// <summary>
        /// Unregister connect state change event
        /// </summary>
        public void UnRegisterConnectionChangeEvent()
        {
            IGattDeviceManager gattDeviceManager = ConfigurationManager.Instance.GattDeviceManager;
            if (gattDeviceManager != null)
            {
                gattDeviceManager.DeviceConnected -= HandleConnectionStateChange;
                gattDeviceManager.DeviceDisconnected -= HandleConnectionStateChange;

                IsConnectionEventRegistered = false;
            }
        }

        /// <summary>
        /// Handle connection state change events
        /// </summary>
        private void HandleConnectionStateChange(object sender, DeviceConnectionEventArgs e)
        {
            if (e != null && e.Device != null)
            {
                OnConnectionStateChange(e.Device);
            }
        }

        /// <summary>
        /// Handle the connection state change event, profile will trigger this method when Connect/Disconnect happens.
        /// </summary>
        /// <param name="device">connected device</param>
        public void OnConnectionStateChange(IGattDevice device)
        {
            // notify all service to do their own things, e.g. read some initial data when device connected.
            // here should not rely on the return value of IGattDevice.IsConnected, as device state will change after connection change.
            lock (servicesMap)
            {
                // Services are notified while the lock is held, so a service callback that reads
                // the map from another thread waits until all are done.
                if (servicesMap.Values != null)
                {
                    foreach (IService service in this.servicesMap.Values)
                    {
                        service.OnConnectionStateChange(device);
                    }
                }
            }
        }

        public DeviceInfoService DeviceInfo
        {
            get
            {
                return GetService(BleUuid.DIS.Service) as DeviceInfoService;
            }
        }

        public GlucoseService Glucose
        {
            get
            {
                return GetService(BleUuid.Glucose.Service) as GlucoseService;
            }
        }

        public RPCService RPC
        {
            get
            {
                return GetService(BleUuid.RPC.Service) as RPCService;
            }
        }

        /// <summary>
        /// Starts as an empty lambda so pushed records can be raised without a null check.
        /// </summary>
        public PushedDataEventhandler PushedDataReceived = ((string sender, PushedDataType type, IData record) => { });

        private void HandleReceivedPushedNotifications(IData record)
        {
            // Each pushed record is tagged with the device identifier and its kind before being
            // forwarded.
            PushedDataReceived(GattDevice.Identifier, PushedDataType.ErrorRecordPush, record);
        }
        private void HandlePushedBatteryStatus(IData record)
        {
            PushedDataReceived(GattDevice.Identifier, PushedDataType.BatteryStatusPush, record);
        }
    }
}
