/*
 * Keeps device scan records saved in the configuration's persistent store in step with a time
 * server's auto-connect list. DeviceMap saves each ScanRecord as serialized text under a device
 * identifier and raises ScanRecordMapValueChanged when it adds or deletes one. The bridge turns
 * those events into InitateAutoConnect or CancelAutoConnect calls on the time server. When the
 * time server starts, it asks to auto-connect every bonded device that has a saved record. An
 * unpair event deletes that device's record, which then cancels its auto-connect through the same
 * event. Events reach the bridge only after Init runs, and UnInit detaches them.
 */
using System;
using Telvimex.BLELib.Gatt;

namespace Telvimex.BLELib.Profile.Core
{
    public class PersistentStoreTimeServerBridge
    {
        protected ITimeServer CurrentTimeServer
        {
            get;
            set;
        }

        public PersistentStoreTimeServerBridge (ITimeServer pTimeServer)
        {
            CurrentTimeServer = pTimeServer;
        }

        /// <summary>
        /// Each handler is removed before it is added, so calling Init more than once still leaves
        /// a single subscription per event.
        /// </summary>
        public void Init ()
        {
            if (CurrentTimeServer != null) {
                CurrentTimeServer.TimeServerStarted -= HandleTimeServerStarted;
                CurrentTimeServer.TimeServerStarted += HandleTimeServerStarted;
            }

            ConfigurationManager.Instance.GattDeviceManager.DevicePairStateChange -= HandlePairStateChange;
            ConfigurationManager.Instance.GattDeviceManager.DevicePairStateChange += HandlePairStateChange;

            DeviceMap.Instance.ScanRecordMapValueChanged -= HandleScanRecordChange;
            DeviceMap.Instance.ScanRecordMapValueChanged += HandleScanRecordChange;
            
        }

        public void UnInit ()
        {
            if (CurrentTimeServer != null) {
                CurrentTimeServer.TimeServerStarted -= HandleTimeServerStarted;
            }

            ConfigurationManager.Instance.GattDeviceManager.DevicePairStateChange -= HandlePairStateChange;

            DeviceMap.Instance.ScanRecordMapValueChanged -= HandleScanRecordChange;
        }

        /// <summary>
        /// Bonded devices without a saved record are skipped. An exception thrown during the lookup
        /// or the loop is caught here, so the remaining devices are not processed.
        /// </summary>
        private void HandleTimeServerStarted (object sender, EventArgs evnt)
        {
            if (CurrentTimeServer != null) {
                try {
                    var bondedDeviceList = ConfigurationManager.Instance.GattDeviceManager.GetBondedDevices ();
                    foreach (IGattDevice device in bondedDeviceList) {
                        ScanRecord recordData = null;
                        if (DeviceMap.Instance.TryGet (device.Identifier, out recordData)) {
                            CurrentTimeServer.InitateAutoConnect (device.Identifier);
                        }
                    }
                } catch (Exception) {

                }
            }
        }

        /// <summary>
        /// Only the UnPaired status removes the record. Other pair states leave the map unchanged.
        /// </summary>
        private void HandlePairStateChange(object sender, DevicePairStateEventArgs e)
        {
            if (e != null && e.Device != null && e.Status == PairStatus.UnPaired) {
                DeviceMap.Instance.Delete (e.Device.Identifier);
            }
        }

        /// <summary>
        /// The event is ignored if there is no time server or no identifier.
        /// </summary>
        private void HandleScanRecordChange (object sender, ScanRecordChangeEventArgs e)
        {
            if (CurrentTimeServer != null && e != null && e.Identifier != null) {
                if (e.IsAdded) {
                    CurrentTimeServer.InitateAutoConnect (e.Identifier);
                } else {
                    CurrentTimeServer.CancelAutoConnect (e.Identifier);
                }
            }
        }
    }

    public class DeviceMap
    {
        public static DeviceMap Instance {
            get;
            protected set;
        }

        static DeviceMap ()
        {
            Instance = new DeviceMap ();
        }

        /// <summary>
        /// Serializes Add, TryGet and Delete so that each check-then-write on the store runs as one
        /// step. The change event is raised while this lock is still held.
        /// </summary>
        private  object lockObject = new object ();

        /// <summary>
        /// Starts with an empty delegate, so it can be raised without a null check even when
        /// nothing has subscribed.
        /// </summary>
        public event EventHandler<ScanRecordChangeEventArgs> ScanRecordMapValueChanged = delegate {
        };

        /// <summary>
        /// Returns false for a null key or a key already stored, so an existing record is never
        /// overwritten. The event fires once serialization gives a non-null string.
        /// </summary>
        public bool Add (string key, Telvimex.BLELib.Gatt.ScanRecord value)
        {
            bool status = false;

            if (key != null) {
                lock (lockObject) {
                    if (!ConfigurationManager.Instance.PersistStore.Contains (key)) {
                        var serializedString = Utility.Core.JSerializer.SerializeObject<Telvimex.BLELib.Gatt.ScanRecord> (value);
                        if (serializedString != null) {
                            status = ConfigurationManager.Instance.PersistStore.Set (key, serializedString);
                            ScanRecordMapValueChanged (this, new ScanRecordChangeEventArgs {
                                IsAdded = true,
                                Identifier = key,
                                ScanRecord = value
                            });
                        }
                    }
                }
            }

            // status is true only when a new record was stored.
            return status;
        }

        /// <summary>
        /// Returns true only when stored text exists and deserializes to a non-null record.
        /// Otherwise value stays null.
        /// </summary>
        public bool TryGet (string key, out Telvimex.BLELib.Gatt.ScanRecord value)
        {
            value = null;

            if (key != null) {
                lock (lockObject) {
                    string txt = null;
                    if (ConfigurationManager.Instance.PersistStore.TryGet (key, out txt)) {
                        value = Utility.Core.JSerializer.Deserialize<Telvimex.BLELib.Gatt.ScanRecord> (txt);
                    }
                }
            }

            return value != null;
        }

        /// <summary>
        /// If the key is not stored, no event is raised.
        /// </summary>
        public void Delete (string key)
        {
            if (key != null) {
                lock (lockObject) {
                    if (ConfigurationManager.Instance.PersistStore.Contains (key)) {
                        ConfigurationManager.Instance.PersistStore.Delete (key);
                        ScanRecordMapValueChanged (this, new ScanRecordChangeEventArgs {
                            IsAdded = false,
                            Identifier = key
                        });
                    }
                }
            }
        }
    }

    public class ScanRecordChangeEventArgs : EventArgs
    {
        public bool IsAdded {
            get;
            set;
        }

        public string Identifier {
            get;
            set;
        }

        public Telvimex.BLELib.Gatt.ScanRecord ScanRecord {
            get;
            set;
        }
    }
}
