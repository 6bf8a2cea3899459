/*
 * Resolves a model number string to a device model by checking two fixed lists of model-number
 * strings, the Aviva Connect list first and then the Performa Connect list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Devices
{
    public static class DeviceModelNumberMappings
    {
        /// <summary>
        /// These iterator properties rebuild their sequences on every access, so each lookup walks
        /// the lists again; matching is exact, case-sensitive string equality through
        /// Enumerable.Contains.
        /// </summary>
        private static IEnumerable<string> AvivaConnectModelNumbers
        {
            get
            {
                yield return "483";
                yield return "484";
                yield return "497";
                yield return "498";
                yield return "499";
                yield return "500";
                yield return "502";
                yield return "685";
            }
        }
        private static IEnumerable<string> PerformaConnectModelNumbers
        {
            get
            {
                yield return "479";
                yield return "501";
                yield return "503";
                yield return "765";
            }
        }

        public static DeviceModel GetDeviceModel(string modelNumber)
        {
            if (AvivaConnectModelNumbers.Contains(modelNumber))
            {
                return DeviceModel.AvivaConnect;
            }
            if (PerformaConnectModelNumbers.Contains(modelNumber))
            {
                return DeviceModel.PerformaConnect;
            }
            // Null, empty or unlisted numbers fall through to Unknown, which ToMeterType turns
            // into MeterType.Unknown rather than throwing.
            return DeviceModel.Unknown;
        }
    }
}
