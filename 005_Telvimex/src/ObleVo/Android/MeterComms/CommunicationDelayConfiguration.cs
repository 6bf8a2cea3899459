/*
 * Supplies communication delays per device type: only DeviceType.CalroZaMobile gets non-zero
 * values, 5 seconds before pairing setup and 2 seconds for the sync target range.
 */
using System;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.BLELib.Profile.Core;

namespace Telvimex.ObleVo.Android.MeterComms
{
    public class CommunicationDelayConfiguration : ICommunicationDelayConfiguration
    {
        public TimeSpan GetPairingSetupDelay(DeviceType deviceType)
        {
            if (deviceType == DeviceType.CalroZaMobile)
            {
                return TimeSpan.FromSeconds(5);
            }

            return TimeSpan.Zero;
        }

        public TimeSpan GetRecordTransferDelay(DeviceType deviceType)
        {
            // Zero for every device type.
            return TimeSpan.Zero;
        }

        public TimeSpan GetSyncTargetRangeDelay(DeviceType deviceType)
        {
            if (deviceType == DeviceType.CalroZaMobile)
            {
                return TimeSpan.FromSeconds(2);
            }

            return TimeSpan.Zero;
        }
    }
}
