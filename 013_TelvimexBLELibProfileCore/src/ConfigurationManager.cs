/*
 * Keeps one process-wide configuration object that sorts scanned BLE devices by type and holds the
 * providers the library uses. A concrete subclass builds itself, which seeds the scan-filter list,
 * and stores itself through the protected Instance setter; callers then read Instance.
 * GetDeviceType classifies scan records and CanIgnoreDevice builds on it. After connection,
 * ConfirmDeviceType checks the discovered GATT services against the scanned type.
 */
using System;
using System.Collections.Generic;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Gatt.Core;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    public abstract class ConfigurationManager
    {
        protected internal static ConfigurationManager _instance;

        /// <summary>
        /// Throws when no instance has been stored. Because of the Conditional attribute, calls to
        /// it are compiled only in builds that define DEBUG.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private static void CheckIsInitialised ()
        {
            if (_instance == null) {
                throw new Exception ("Library is not initialize. Please call " + "BLELibrary.InitLibrary () to initilize library.");
            }
        }

        public static ConfigurationManager Instance {
            get{ return ConfigurationManager._instance; }
            protected set{ ConfigurationManager._instance = value; }
        }

        /// <summary>
        /// Filters are asked in list order. The constructor adds the TelvimexScanFilter first, so
        /// filters appended by a subclass are consulted only when it returns Unknown.
        /// </summary>
        protected List<IScanFilter> scanFilterList = new List<IScanFilter> ();

        protected ConfigurationManager ()
        {
            scanFilterList.Add (new TelvimexScanFilter ());
        }

        public DeviceType GetDeviceType (ScanRecord record)
        {
            DeviceType retVal = DeviceType.Unknown;
            if (record != null) {
                // The first filter that gives a type other than Unknown wins; a null record or an
                // empty filter list gives Unknown.
                foreach (IScanFilter filter in scanFilterList) {
                    retVal = filter.GetDeviceType (record);
                    if (retVal != DeviceType.Unknown) {
                        break;
                    }
                }
            }
            return retVal;
        }

        public DeviceType ConfirmDeviceType (DeviceType devType, IGattDevice device)
        {
            DeviceType retVal = DeviceType.Unknown;
            // Meters are the enum values from Meter_With_Bond to UnitedStates_Meter inclusive,
            // compared as integers. Such a type is kept only when both the glucose and the RPC
            // service are present; otherwise it becomes Unknown.
            if (((int)DeviceType.Meter_With_Bond <= (int)devType) && ((int)devType <= (int)DeviceType.UnitedStates_Meter)) {
                if (device == null || device.Services == null) {
                    retVal = DeviceType.Unknown;
                } else {
                    bool isBGService = false;
                    bool isRPCService = false;
                    foreach (IGattService service in device.Services) {
                        if (service.ID == BleUuid.Glucose.Service) {
                            isBGService = true;
                        } else if (service.ID == BleUuid.RPC.Service) {
                            isRPCService = true;
                        }
                    }
                    if (isBGService & isRPCService) {
                        retVal = devType;
                    }
                }
            } else { // Device types others than meters.
                // A non-meter keeps its scanned type unless the device or its service list is
                // null; it becomes BrideZa only with the glucose service and that exact name.
                retVal = devType;
                if (device == null || device.Services == null) {
                    retVal = DeviceType.Unknown;
                } else {
                    bool isBGService = false;
                    foreach (IGattService service in device.Services) {
                        if (service.ID == BleUuid.Glucose.Service) {
                            isBGService = true;
                            break;
                        }
                    }
                    if (isBGService && device.Name == "Accu-Chek") {
                        retVal = DeviceType.BrideZa;
                    }
                }
            }
            return retVal;
        }

        public static IList<Guid> GetDiscoverServiceList()
        {
            // A new list is built on each call and holds only the glucose service.
            IList<Guid> supportedServices = new List<Guid> ();
            supportedServices.Add (BleUuid.Glucose.Service);
            return supportedServices;
        }

        public bool CanIgnoreDevice(ScanRecord record)
        {
            bool retVal = false;
            DeviceType type = GetDeviceType (record);
            // Unknown is always ignored, these three meter types only when the record advertises
            // limited discoverable mode, and any other type never. A null record yields Unknown
            // from GetDeviceType, so IsLimitedDiscoverableMode is never called on null.
            if (type == DeviceType.Main_Stream || type == DeviceType.Value_System || type == DeviceType.UnitedStates_Meter) {
                retVal = record.IsLimitedDiscoverableMode ();
            } else if (type == DeviceType.Unknown) {
                retVal = true;
            }
            return retVal;

        }

        public IRSASigner RSASignProvider { get; protected set; }

        public IGattDeviceManager GattDeviceManager { get; protected set; }

        public ITimeServer TimeServer { get; protected set; }

        public IPersistStore PersistStore { get; protected set; }

    }
}
