/*
 * Converts a registered meter between its domain object and a flat database row. On writing, the
 * registration date is split into milliseconds since 1970 plus a time zone id, the meter type is
 * stored as its enum name, and the registration country is stored as an ISO code. Reading reverses
 * each of these steps, so the stored strings must parse back to the same enum and country values.
 */
using System;
using Telvimex.PclSupport;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Devices;
using Telvimex.AccuChekConnect.Core.Persistence.Model;
using Telvimex.AccuChekConnect.Core.Presentation.Settings.Registration;

namespace Telvimex.AccuChekConnect.Core.Persistence.Converters
{
    /// <summary>
    /// Converter class for converting a <see cref="RegisteredMeter"/> to a <see cref="RegisteredMeterDbItem"/>.
    /// </summary>
    public class RegisteredMeterConverter
    {
        /// <summary>
        /// Converts a <see cref="RegisteredMeter"/> to <see cref="RegisteredMeterDbItem"/>.
        /// </summary>
        /// <returns>The persistence model.</returns>
        /// <param name="registeredMeter">The domain model.</param>
        public RegisteredMeterDbItem ConvertToPersistenceModel(RegisteredMeter registeredMeter)
        {
            // The registration country is optional. A meter without a country is stored with a
            // null ISO code instead of failing on the GetIsoCode call.
            MeterRegistrationCountry rc = registeredMeter.RegistrationCountry;

            string isoCode = null;
            if (rc != null)
            {
                isoCode = rc.GetIsoCode();
            }

            // RegisterDate is stored in two columns: the instant in milliseconds and the time zone
            // id. Both are needed to rebuild the same dated value. MeterType is stored through
            // ToString, so the column holds the enum member name.
            var dbItem = new RegisteredMeterDbItem
                {
                    Id = registeredMeter.Id,
                    RegisterDate = registeredMeter.RegisterDate.TimeInMillisSinceJan1970,
                    RegisterDateTimeZone = registeredMeter.RegisterDate.TimeZone.Id,
                    MacAddress = registeredMeter.MacAddress,
                    Manufacturer = registeredMeter.Manufacturer,
                    ModelNumber = registeredMeter.ModelNumber,
                    MeterType = registeredMeter.MeterType.ToString(),
                    SerialNumber = registeredMeter.SerialNumber,
                    HardwareRevision = registeredMeter.HardwareRevision,
                    FirmwareRevision = registeredMeter.FirmwareRevision,
                    SoftwareRevision = registeredMeter.SoftwareRevision,
                    RegistrationEmail = registeredMeter.RegistrationEmail,
                    RegistrationCountry = isoCode,
                    RegisteredWithWeb = registeredMeter.RegisteredWithWeb,
                    OptedIn = registeredMeter.OptedIn
                };
            return dbItem;
        }

        /// <summary>
        /// Converts a <see cref="RegisteredMeterDbItem"/> to a <see cref="RegisteredMeter"/>.
        /// </summary>
        /// <returns>The domain model.</returns>
        /// <param name="databaseItem">The persistence model.</param>
        public RegisteredMeter ConvertToDomainModel(RegisteredMeterDbItem databaseItem)
        {
            // A missing row returns null instead of a meter, so callers must handle null.
            if (databaseItem == null)
            {
                return null;
            }

            // Puts the two date columns written by ConvertToPersistenceModel back into a single
            // wrapper.
            DateTimeWrapper registerDateWrapper = new DateTimeWrapper(databaseItem.RegisterDate, new TimeZoneId(databaseItem.RegisterDateTimeZone));
            // Parses the enum member name that MeterType.ToString wrote back into the enum.
            MeterType meterType = EnumUtil.Parse<MeterType>(databaseItem.MeterType);
            // Looks up the country from the stored ISO code, which reverses the GetIsoCode step
            // used when writing.
            MeterRegistrationCountry country = MeterRegistrationCountry.GetValue(databaseItem.RegistrationCountry);

            // Id, email, country and the web registration and opt-in flags are not constructor
            // arguments, so the object initializer sets them after construction.
            RegisteredMeter meter = new RegisteredMeter(registerDateWrapper, databaseItem.MacAddress, databaseItem.Manufacturer, databaseItem.ModelNumber, databaseItem.SerialNumber, databaseItem.HardwareRevision, databaseItem.FirmwareRevision, databaseItem.SoftwareRevision, meterType)
                { 
                    Id = databaseItem.Id, 
                    RegistrationEmail = databaseItem.RegistrationEmail,
                    RegistrationCountry = country,
                    RegisteredWithWeb = databaseItem.RegisteredWithWeb,
                    OptedIn = databaseItem.OptedIn
                };

            return meter;
        }
    }
}
