/*
 * Holds the parsed contents of one advertisement: service UUID lists, manufacturer and service
 * data, flags, transmit power, name, connectable flag and the raw bytes. DataContract
 * serialization works on the private fields, so renaming a field changes the serialized form. The
 * public properties are read-only views, and no member writes the fields after construction.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Telvimex.BLELib.Gatt
{
    [DataContractAttribute]
    public class ScanRecord
    {
        [DataMember]
        private  int _advertiseFlags;

        [DataMember]
        private List<Guid> _serviceUuids;

        [DataMember]
        private Dictionary<int, byte[]> _manufacturerSpecificData;

        [DataMember]
        private Dictionary<Guid, byte[]> _serviceData;

        [DataMember]
        private int _txPowerLevel;

        [DataMember]
        private string _deviceName;

        /// <summary>
        /// Raw advertisement bytes; the byte-array constructor fills only this field.
        /// </summary>
        [DataMember]
        private byte[] _bytes;

        [DataMember]
        private int _advDataIsConnectable;

        [DataMember]
        private List<Guid> _advertisementDataOverflowServiceUUIDs;

        [DataMember]
        private List<Guid> _advertisementDataSolicitedServiceUUIDs;


        public int AdvertiseFlags
        {
            get { return _advertiseFlags; }
        }

        public List<Guid> ServiceUuids
        {
            get { return _serviceUuids; }
        }

        public Dictionary<int, byte[]> ManufacturerSpecificData
        {
            get { return _manufacturerSpecificData; }
        }

        public Dictionary<Guid, byte[]> ServiceData
        {
            get { return _serviceData; }
        }

        public  int TxPowerLevel
        {
            get { return _txPowerLevel; }
        }

        public string DeviceName
        {
            get { return _deviceName; }
        }

        public byte[] Bytes
        {
            get { return _bytes; }
        }

        public int AdvDataIsConnectable
        {
            get { return _advDataIsConnectable; }
        }

        public List<Guid> AdvertisementDataOverflowServiceUUIDs
        {
            get { return _advertisementDataOverflowServiceUUIDs; }
        }

        public List<Guid> AdvertisementDataSolicitedServiceUUIDs
        {
            get { return _advertisementDataSolicitedServiceUUIDs; }
        }


        /// <summary>
        /// Stores each argument reference as given, so the lists, dictionaries and byte array stay
        /// shared with the caller. localName becomes DeviceName and isConnectable becomes
        /// AdvDataIsConnectable.
        /// </summary>
        public ScanRecord(List<Guid> serviceUuids,
            Dictionary<int, byte[]> manufacturerData,
            Dictionary<Guid, byte[]> serviceData,
            int advertiseFlags,
            int txPowerLevel,
            string localName,
            byte[] bytes,
            int isConnectable,
            List<Guid> advertisementDataOverflowServiceUUIDs,
            List<Guid> advertisementDataSolicitedServiceUUIDs)
        {
            _serviceUuids = serviceUuids;
            _manufacturerSpecificData = manufacturerData;
            _serviceData = serviceData;
            _deviceName = localName;
            _advertiseFlags = advertiseFlags;
            _txPowerLevel = txPowerLevel;
            _bytes = bytes;
            _advertisementDataSolicitedServiceUUIDs = advertisementDataSolicitedServiceUUIDs;
            _advertisementDataOverflowServiceUUIDs = advertisementDataOverflowServiceUUIDs;
            _advDataIsConnectable = isConnectable;
        }

        /// <summary>
        /// Keeps only the raw bytes; every other field stays at its default, so the lists and
        /// dictionaries are null and the integer fields are 0.
        /// </summary>
        public ScanRecord(byte[] mbytes)
        {
            _bytes = mbytes;
        }

        public ScanRecord()
        {
            
        }

        public bool IsLimitedDiscoverableMode()
        {
            var ret = false;

            // A value of -1 yields false; since all its bits are set, the mask alone would report
            // true.
            if (AdvertiseFlags != -1)
            {
                // Bit 0 of the advertising flags marks limited discoverable mode. For example,
                // 0x05 gives true and 0x06 gives false, and records left with the default flags of
                // 0 also give false.
                ret = ((AdvertiseFlags & 0x1) == 0x1);
            }
            return ret;
        }
    }
}
