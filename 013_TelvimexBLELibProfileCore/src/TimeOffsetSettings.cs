/*
 * Plain response data: a date, an int offset and a time fault flag.
 */
using System;

namespace Telvimex.BLELib.Profile.Core
{
    public class TimeOffsetSettings : IData
    {
        public DateTime Date { get; set; }
        public int TimeOffset { get; set; }
        public bool IsTimeFault { get; set; }
    }
}
