/*
 * Connects to already-bonded devices as they are discovered and, once each connects, runs service
 * and characteristic discovery before passing the device to the completion delegate. Each
 * connected device gets one DiscoverServiceHelper, kept in DiscoveryHelperMap under the device
 * identifier. The map is used from event handlers and from background discovery tasks, so every
 * access locks the map itself. A helper is told the device disconnected, and is removed, when the
 * device disconnects, when it reconnects and gets a fresh helper, or when the device manager
 * leaves the powered-on state.
 */
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    class ConnectionManagerDataTrasferMode: ConnectionManagerMode
    {
        /// <summary>
        /// Maps each device identifier to its helper once discovery has started; read and written
        /// only under lock(DiscoveryHelperMap).
        /// </summary>
        protected Dictionary<string, DiscoverServiceHelper> DiscoveryHelperMap { get; set; }
        protected ConnectionCompeteDelegate OnConnectionCompeted;
        public delegate void ConnectionCompeteDelegate(IGattDevice profile);

        public ConnectionManagerDataTrasferMode(IGattDeviceManager manager, 
            ConnectionCompeteDelegate connComplete) : base(manager)
        {
            OnConnectionCompeted = connComplete;
            DiscoveryHelperMap = new Dictionary<string, DiscoverServiceHelper>();
        }

        /// <summary>
        /// Returns true when a connection request was issued, not when the connection succeeds; the
        /// outcome arrives later through OnDeviceConnected or OnDeviceConectFailed.
        /// </summary>
        public override Boolean ConnectDevice(IGattDevice device)
        {
            Boolean isRequestValid = false;

            // Only Disconnected devices are connected; any other state returns false and does
            // nothing.
            if (device.State == DeviceState.Disconnected)
            {
                isRequestValid = true;
                GattDeviceManager.ConnectToDevice(device);                
            }

            return isRequestValid;
        }


        /// <summary>
        /// Unbonded devices are never connected here. A bonded device whose current record is
        /// ignorable is still connected when that record maps to DeviceType.Unknown and the record
        /// stored earlier in DeviceMap for the same identifier is not ignorable, e.g. a later
        /// advertisement that no longer identifies the device type.
        /// </summary>
        public override void OnDeviceDiscovered(object sender, DeviceDiscoveredEventArgs e)
        {
            if (GattDeviceManager.IsBondedDevice(e.Device.Identifier))
            {
                if (! ConfigurationManager.Instance.CanIgnoreDevice(e.Record))
                {
                    ConnectDevice(e.Device);
                }
                else
                {
                    ScanRecord oldRecord = null;
                    if (ConfigurationManager.Instance.GetDeviceType(e.Record) == DeviceType.Unknown
                        && DeviceMap.Instance.TryGet(e.Device.Identifier, out oldRecord)
                        && !ConfigurationManager.Instance.CanIgnoreDevice(oldRecord))
                    {
                        ConnectDevice(e.Device);
                    }
                }
            }
        }

        public override void OnDeviceConectFailed(object sender, DeviceConnectionEventArgs e)
        {
            
        }

        public override void OnDeviceConnected(object sender, DeviceConnectionEventArgs e)
        {
            IGattDevice device = e.Device;
            if (device != null)
            {
                // Discovery is awaited on a background task so the connection event returns at
                // once.
                Task.Factory.StartNew(async () =>
                {
                    DiscoverServiceHelper oldHelper;
                    // Any leftover helper for this identifier is torn down first, so the Add below
                    // never meets an existing key.
                    if (DiscoverMapGetValue(device.Identifier, out oldHelper))
                    {
                        oldHelper.OnDeviceDisconnected();
                        this.DiscoverMapRemove(device.Identifier);
                    }

                    DiscoverServiceHelper discoveryHelper = new DiscoverServiceHelper(device);
                    this.DiscoverMapAdd(device.Identifier, discoveryHelper);

                    // The state check skips the callback when the device disconnected while
                    // discovery was running.
                    if (await discoveryHelper.DiscoverServiceAndCharacteristics()
                        && OnConnectionCompeted != null
                        && e.Device.State == DeviceState.Connected)
                    {
                        OnConnectionCompeted(e.Device);
                    }

                });
            }
        }

        public override void OnDeviceDisconnected(object sender, DeviceConnectionEventArgs e)
        {
            DiscoverServiceHelper discoverHelper;

            if (e.Device != null
                && this.DiscoverMapGetValue(e.Device.Identifier, out discoverHelper))
            {
                discoverHelper.OnDeviceDisconnected();
                this.DiscoverMapRemove(e.Device.Identifier);
            }
        }

        public override void OnDeviceManagerStateChange(object sender, 
            DeviceManagerStateChangedEventArgs e)
        {
            // Any state other than powered on tears down every helper and empties the map; a
            // discovery task still running keeps its own local helper reference.
            if (e.State != DeviceManagerState.DeviceManagerStatePoweredOn)
            {
                lock (DiscoveryHelperMap)
                {
                    foreach (KeyValuePair<String, DiscoverServiceHelper> helperPair in DiscoveryHelperMap)
                    {
                        helperPair.Value.OnDeviceDisconnected();
                    }

                    DiscoveryHelperMap.Clear();
                }
            }
        }

        public void DiscoverMapAdd(string deviceIdentifier, DiscoverServiceHelper helper)
        {
            lock (DiscoveryHelperMap)
            {
                this.DiscoveryHelperMap.Add(deviceIdentifier, helper);
            }
        }

        public void DiscoverMapRemove(string deviceIdentifier)
        {
            lock (DiscoveryHelperMap)
            {
                this.DiscoveryHelperMap.Remove(deviceIdentifier);
            }
        }

        /// <summary>
        /// TryGetValue leaves helper null when the key is absent, so the result is false for a
        /// missing identifier and also for an entry stored as null.
        /// </summary>
        public Boolean DiscoverMapGetValue(string deviceIdentifier, out DiscoverServiceHelper helper)
        {

            lock (DiscoveryHelperMap)
            {
                this.DiscoveryHelperMap.TryGetValue(deviceIdentifier, out helper);
                return (helper != null);
            }
        }
    }
}
