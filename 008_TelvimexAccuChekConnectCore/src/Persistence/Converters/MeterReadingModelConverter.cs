/*
 * Converts blood glucose meter readings between the domain model and database rows. The context
 * flag is stored as its enum name, the reading date as milliseconds since 1970 and the MAC address
 * as its string value. Loading reverses each of these steps.
 */
using Telvimex.AccuChekConnect.Core.Extensions;

namespace Telvimex.AccuChekConnect.Core.Persistence.Converters
{
    public class MeterReadingModelConverter
    {
        public Model.MeterReadingDbItem ConvertToPersistenceModel(DomainModel.MeterReading item)
        {
            // Stays null when the reading has no context flag, so the column holds null rather
            // than an enum name.
            string measurementContextFlagEnum = null;
            if (item.MeasurementContextFlag != null)
            {
                measurementContextFlagEnum = item.MeasurementContextFlag.Value.ToString();
            }
         
            return new Model.MeterReadingDbItem()
            {
                Id = item.Id,
                GlucoseValue = item.GlucoseValue,
                LogBookEntryUuid = item.LogBookEntryUuid,
                MacAddress = item.MacAddress.Maybe(m => m.Value),
                MeasurementContextFlag = measurementContextFlagEnum,
                MeterControl = item.MeterControl,
                MeterFlagHI = item.MeterFlagHI,
                MeterFlagLO = item.MeterFlagLO,
                ReadingDate = item.ReadingDate.TimeInMillisSinceJan1970,
                RtcFailure = item.RtcFailure,
                SequenceNumber = item.SequenceNumber
            };
        }


        public DomainModel.MeterReading ConvertToDomainModel(Model.MeterReadingDbItem dbItem)
        {
            // A missing row yields null instead of a reading.
            if (dbItem == null)
            {
                return null;
            }
            // A MacAddress object is always created, even from a null column. The flag name is
            // parsed back into the nullable ContextFlag with EnumUtil.Parse.
            return new DomainModel.MeterReading
            {
                Id = dbItem.Id,
                GlucoseValue = dbItem.GlucoseValue,
                LogBookEntryUuid = dbItem.LogBookEntryUuid,
                MacAddress = new DomainModel.Meter.MacAddress(dbItem.MacAddress),
                MeasurementContextFlag = EnumUtil.Parse<DomainModel.MeterReading.ContextFlag?>(dbItem.MeasurementContextFlag),
                MeterControl = dbItem.MeterControl,
                MeterFlagHI = dbItem.MeterFlagHI,
                MeterFlagLO = dbItem.MeterFlagLO,
                ReadingDate = new DateTimeWrapper(dbItem.ReadingDate),
                RtcFailure = dbItem.RtcFailure,
                SequenceNumber =dbItem.SequenceNumber
            };
        }
    }
}
