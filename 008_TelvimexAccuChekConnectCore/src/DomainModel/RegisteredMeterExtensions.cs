using Telvimex.AccuChekConnect.Core.DomainModel.Devices;
using Telvimex.AccuChekConnect.Localization.MeterNames;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    public static class RegisteredMeterExtensions
    {
        /// <summary>
        /// The meter's full product name: bridge meters are told apart by their model number, the
        /// other families by their type. A meter of unknown kind gives its model number.
        /// </summary>
        public static string GetLongModelName(this RegisteredMeter meter)
        {
            switch (meter.MeterType)
            {
                case MeterType.Bridge:
                    switch (DeviceModelNumberMappings.GetDeviceModel(meter.ModelNumber))
                    {
                        case DeviceModel.AvivaConnect:
                            return MeterNameResources.LongName_Meter_AvivaConnect;
                        case DeviceModel.PerformaConnect:
                            return MeterNameResources.LongName_Meter_PerformaConnect;
                    }
                    break;
                case MeterType.MainStream:
                    return MeterNameResources.LongName_Meter_MainStream;
                case MeterType.ValueStream:
                    return MeterNameResources.LongName_Meter_ValueStream;
                case MeterType.UnitedStatesMeter:
                    return MeterNameResources.LongName_Meter_UnitedStatesMeter;
            }
            return meter.ModelNumber;
        }
    }
}
