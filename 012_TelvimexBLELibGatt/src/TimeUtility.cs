using System;

namespace Telvimex.BLELib.Gatt
{
    public static class TimeUtility
    {
        /// <summary>
        /// Packs a time into the 10-byte Current Time layout. 2016-03-05 (a Saturday) gives E0 07
        /// 03 05 .. 06 00 00.
        /// </summary>
        public static byte[] GetTimeData(DateTime dateTime)
        {
            // The year is little-endian: 2016 = 0x07E0 gives 0xE0, then 0x07. DayOfWeek is Sunday
            // = 0, so it is shifted to make Monday 1 and Sunday 7.
            return new byte[] { (byte)(dateTime.Year % 0x100), (byte)(dateTime.Year / 0x100), (byte)(dateTime.Month),
                                (byte)(dateTime.Day), (byte)(dateTime.Hour), (byte)(dateTime.Minute), (byte)(dateTime.Second),
                                (byte)(((int)dateTime.DayOfWeek + 6) % 7 + 1), 0x00, 0x00  };
        }
    }
}
