/*
 * Carries one stored meter error as built by ReportStoredErrorCodeParser: the six raw date and
 * time bytes, the detailed error code and the error category. Values are kept exactly as received,
 * with no range checks, and every property can be set. Description renders them as one line of
 * text for logging.
 */
using System;

namespace Telvimex.BLELib.Profile.Core
{
    public class StoredErrorRecord : IData
    {
        private Byte year;
        private Byte month;
        private Byte day;
        private Byte hour;
        private Byte minute;
        private Byte second;

        private UInt16 detailedErrorCodeValue;
        private UInt16 errorCategoryValue;

        /// <summary>
        /// Known values of ErrorCategoryValue, each named after an E-number. The record does not
        /// check its stored category against this list.
        /// </summary>
        public const int CATEGORY_TYPE_E1_StripError = 0x0001;
        public const int CATEGORY_TYPE_E3_TestError = 0x0003;
        public const int CATEGORY_TYPE_E4_InsufficientSampleError = 0x0004;
        public const int CATEGORY_TYPE_E6_SampleAppliedEarlyError = 0x0006;
        public const int CATEGORY_TYPE_E7_ElectronicError = 0x0007;
        public const int CATEGORY_TYPE_E8_TemperatureError = 0x0008;
        public const int CATEGORY_TYPE_E9_ReplaceBatteryError = 0x0009;
        public const int CATEGORY_TYPE_E10_TimeDateError = 0x000A;
        public const int CATEGORY_TYPE_E11_TestError = 0x000B;
        public const int CATEGORY_TYPE_E12_HighAscorbateError = 0x000C;
        public const int CATEGORY_TYPE_E13_StripError = 0x000D;
        public const int CATEGORY_TYPE_E14_NonRecoverableElectronicError = 0x000E;

        /// <summary>
        /// Leaves every field at zero until the properties are set.
        /// </summary>
        public StoredErrorRecord ()
        {
        }

        /// <summary>
        /// Arguments are stored as passed. The year is the single byte the device sent, so it holds
        /// at most 255.
        /// </summary>
        public StoredErrorRecord (byte year, byte month, byte day, byte hour, byte minute, 
                                                  byte second, UInt16 detailedErrorCodeValue, UInt16 errorCategoryValue)
        {
            this.year = year;
            this.month = month;
            this.day = day;
            this.hour = hour;
            this.minute = minute;
            this.second = second;

            this.detailedErrorCodeValue = detailedErrorCodeValue;
            this.errorCategoryValue = errorCategoryValue;
        }

        public Byte Year {
            get {
                return this.year;
            }
            set {
                year = value;
            }
        }

        public Byte Month {
            get {
                return this.month;
            }
            set {
                month = value;
            }
        }

        public Byte Day {
            get {
                return this.day;
            }
            set {
                day = value;
            }
        }

        public Byte Hour {
            get {
                return this.hour;
            }
            set {
                hour = value;
            }
        }

        public Byte Minute {
            get {
                return this.minute;
            }
            set {
                minute = value;
            }
        }

        public Byte Second {
            get {
                return this.second;
            }
            set {
                second = value;
            }
        }

        /// <summary>
        /// Device-specific detailed code, read little-endian by the parser.
        /// </summary>
        public UInt16 DetailedErrorCodeValue {
            get {
                return this.detailedErrorCodeValue;
            }
            set {
                detailedErrorCodeValue = value;
            }
        }

        /// <summary>
        /// Compare with the CATEGORY_TYPE constants; for example, 0x000A is
        /// CATEGORY_TYPE_E10_TimeDateError.
        /// </summary>
        public UInt16 ErrorCategoryValue {
            get {
                return this.errorCategoryValue;
            }
            set {
                errorCategoryValue = value;
            }
        }

        /// <summary>
        /// Date and time values print in decimal. The two codes use uppercase hex without padding,
        /// so a category of 10 prints as 0xA.
        /// </summary>
        public string Description ()
        {
            return String.Format (" Year - {0}, Month - {1}, Day - {2}, Hour - {3}, min - {4}, sec - {5}, Detailed Error Code - 0x{6:X}, ErrorCategoryValue - 0x{7:X}",
                                                    this.Year, this.Month, this.Day, this.Hour, this.Minute, this.Second, 
                                                    this.DetailedErrorCodeValue, this.ErrorCategoryValue);
        }
    }
}
