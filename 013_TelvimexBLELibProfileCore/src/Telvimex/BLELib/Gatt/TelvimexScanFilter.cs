/*
 * Classifies a scanned advertisement into a device type. It first looks for a
 * manufacturer-specific data entry keyed by the product ID. If that entry exists, its first two
 * bytes are read as an identifier and matched against three known IDs. Without the entry, an exact
 * device-name match gives a fallback type. Anything else, including a null record, yields Unknown.
 */
using System;
using System.Collections.Generic;
using Telvimex.BLELib.Profile.Core;

namespace Telvimex.BLELib.Gatt
{
    /// <summary>
    /// Telvimex scan filter
    /// </summary>
    public class TelvimexScanFilter : IScanFilter
    {
        private const Int32 TelvimexProductID = 0x0170;

        /// <summary>
        /// These are compared with the two-byte identifier decoded from the product's manufacturer
        /// data entry.
        /// </summary>
        private const Int32 MainStreamID = 0x21D5;
        private const Int32 ValueStreamID = 0x21D7;
        private const Int32 UnitedStatesMeterID = 0x21D6;

        private const string TelvimexDeviceName = "Accu-Chek";

        /// <summary>
        /// Gets the type of the device.
        /// </summary>
        /// <param name="record">The record.</param>
        public DeviceType GetDeviceType(ScanRecord record)
        {
            var type = DeviceType.Unknown;
            if (record != null)
            {
                var manData = record.ManufacturerSpecificData;

                if (IsTelvimexProduct(manData))
                {
                    type = GetDeviceType(manData);
                }
                else if (TelvimexDeviceName.Equals(record.DeviceName))
                {
                    // This is reached only when the product entry is absent, so manufacturer data
                    // takes precedence. String.Equals is exact and case-sensitive, and a null name
                    // never matches.
                    type = DeviceType.BrideZa;
                }
            }
                
            return type;
        }

        private static bool IsTelvimexProduct(IDictionary<int, byte[]> manData)
        {
            var isProduct = false;

            if (manData != null)
            {
                isProduct = manData.ContainsKey(TelvimexProductID);
            }

            return isProduct;
        }

        private DeviceType GetDeviceType(IDictionary<int, byte[]> manData)
        {
            var type = DeviceType.Unknown;

            byte[] data;
            // A null entry or one shorter than two bytes leaves the type Unknown instead of
            // throwing.
            if (manData.TryGetValue(TelvimexProductID, out data) && data != null && data.Length >= 2)
            {
                // The bytes are little-endian, with data[0] low and data[1] high, so {0xD5, 0x21}
                // gives 0x21D5.
                var id = ((data[1] & 0xff) << 8) + (data[0] & 0xff);
                switch (id)
                {
                    case MainStreamID:
                        type = DeviceType.Main_Stream;
                        break;
                    case ValueStreamID:
                        type = DeviceType.Value_System;
                        break;
                    case UnitedStatesMeterID:
                        type = DeviceType.UnitedStates_Meter;
                        break;

                    default:
                        type = DeviceType.Unknown;
                        break;
                }
            }
            return type;
        }
    }
}
