/*
 * Decodes an eight-byte BCD timestamp into date and time fields, carries them with a customer
 * offset, time management status and time source value, and formats them as text.
 * updateManagedBaseOffsetTimeData writes into this same instance and returns it. All other fields
 * are set from outside through their properties.
 */
using System;

namespace Telvimex.BLELib.Profile.Core
{
    public class ManagedBaseTimeOffsetSettings
    {
        /// <summary>
        /// Named int values; TimeSourceEnumerationValue is a short and is not checked against them.
        /// </summary>
        public const int RPC_TIME_SOURCE_NONE = 0x0000;
        public const int RPC_TIME_SOURCE_EBWW = 0x0001;
        public const int RPC_TIME_SOURCE_CELLULAR = 0x0002;
        public const int RPC_TIME_SOURCE_NTP = 0x0003;
        public const int RPC_TIME_SOURCE_GPS = 0x0004;
        public const int RPC_TIME_SOURCE_OTHER = 0x0005;

        public int BaseTimeDateYear { get; set; }
        public byte BaseTimeDateMonth { get; set; }
        public byte BaseTimeDateDay { get; set; }
        public byte BaseTimeHour { get; set; }
        public byte BaseTimeMinute { get; set; }
        public byte BaseTimeSecond { get; set; }
        public byte BaseTimeSecFractions { get; set; }
        public int CustomerOffset { get; set; }
        public TimeManagementStatus Status { get; set; }
        public short TimeSourceEnumerationValue { get; set; }

        /// <summary>
        /// Returns null and leaves every field unchanged when the buffer is null or not exactly 8
        /// bytes. Otherwise it overwrites the seven date and time fields and returns this.
        /// </summary>
        public ManagedBaseTimeOffsetSettings updateManagedBaseOffsetTimeData(byte[] timeStampBuffer)
        {
            ManagedBaseTimeOffsetSettings output = null;
            if ((timeStampBuffer != null) && (timeStampBuffer.Length == 8))
            {
                // The year spans two BCD bytes, high pair first: 0x12 then 0x34 gives 12 * 100 +
                // 34 = 1234.
                BaseTimeDateYear = convertBcdtoInt(timeStampBuffer[0]) * 100 + convertBcdtoInt(timeStampBuffer[1]);
                BaseTimeDateMonth = (byte) convertBcdtoInt(timeStampBuffer[2]);
                BaseTimeDateDay = (byte) convertBcdtoInt(timeStampBuffer[3]);
                BaseTimeHour = (byte) convertBcdtoInt(timeStampBuffer[4]); //hour
                BaseTimeMinute = (byte) convertBcdtoInt(timeStampBuffer[5]); // Min
                BaseTimeSecond = (byte) convertBcdtoInt(timeStampBuffer[6]); // sec
                BaseTimeSecFractions = (byte) convertBcdtoInt(timeStampBuffer[7]); // sec fractions
                output = this;
            }

            return output;
        }


        protected int convertBcdtoInt(byte value)
        {
            // Splits the byte into nibbles, with the tens in the high one: 0x59 gives 5 * 10 + 9 =
            // 59. Nibbles above 9 are not rejected, so 0x1F gives 25.
            return ((value & 0xf0) >> 4)*10 + (value & 0x0f);
        }

        /// <summary>
        /// Status must be set, since its Description is called; a null Status throws
        /// NullReferenceException.
        /// </summary>
        public String Description()
        {
            return String.Format(
                "Year - {0}, Month - {1}, Day - {2}, hour - {3}, min - {4}, sec - {5}, secFractions - {6}, CustomerOffset - {7}, Time Management Status - {8}, Source enumeration - {9}",
                BaseTimeDateYear, BaseTimeDateMonth, BaseTimeDateDay, BaseTimeHour, BaseTimeMinute, BaseTimeSecond,
                BaseTimeSecFractions, CustomerOffset, Status.Description(), TimeSourceEnumerationValue);
        }

        public String DescriptionDate()
        {
            return
                String.Format(
                    "Year - {0}, Month - {1}, Day - {2}, hour - {3}, min - {4}, sec - {5}, secFractions - {6}",
                    BaseTimeDateYear, BaseTimeDateMonth, BaseTimeDateDay, BaseTimeHour, BaseTimeMinute, BaseTimeSecond,
                    BaseTimeSecFractions);
        }
    }
}
