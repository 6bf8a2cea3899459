/*
 * Extension that groups device models into meter types: Unknown maps to MeterType.Unknown, Aviva
 * Connect and Performa Connect both map to Bridge, and any other enum value throws
 * ArgumentOutOfRangeException.
 */
using System;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Devices
{
    public static class DeviceModelExt
    {
        public static MeterType ToMeterType(this DeviceModel deviceModel)
        {
            switch (deviceModel)
            {
                case DeviceModel.Unknown:
                    return MeterType.Unknown;
                case DeviceModel.AvivaConnect:
                case DeviceModel.PerformaConnect:
                    return MeterType.Bridge;
            }
            throw new ArgumentOutOfRangeException("Unknown device model: " + deviceModel);
        }
    }
}
