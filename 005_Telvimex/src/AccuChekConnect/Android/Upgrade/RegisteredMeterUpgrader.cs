/*
 * Reads every row of the registeredmeters SQLite table and builds a core RegisteredMeter from each
 * row, lazily, as the returned sequence is enumerated. The registration date and the two flag
 * columns go through the Java deserializer before conversion. The identifying strings go straight
 * into the constructor. The meter type comes from the stored model number. Email, country and the
 * flags are set afterwards, only when present.
 */
using System.Collections.Generic;

using Android.Database;
using Android.Database.Sqlite;

using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Devices;
using Telvimex.AccuChekConnect.Core.Presentation.Settings.Registration;
using Telvimex.AccuChekConnect.Core.Upgrade;

namespace Telvimex.AccuChekConnect.Android.Upgrade
{
    public static class RegisteredMeterUpgrader
    {
        /// <summary>
        /// Name of the table that Upgrade queries; the private constants below name the columns
        /// read from each row.
        /// </summary>
        public const string Table = "registeredmeters";

        private const string RegisterDate = "registerDate";
        private const string MacAddress = "macAddress";
        private const string Manufacturer = "manufacturer";
        private const string ModelNumber = "modelNumber";
        private const string SerialNumber = "serialNumber";
        private const string HardwareRevision = "hardwareRevision";
        private const string FirmwareRevision = "firmwareRevision";
        private const string SoftwareRevision = "softwareRevision";
        private const string RegistrationEmail = "registrationEmail";
        private const string RegistrationCountry = "registrationCountry";
        private const string RegisteredWithWeb = "registeredWithWeb";
        private const string OptedIn = "optedIn";

        /// <summary>
        /// The query runs now, but rows are read only during enumeration, so the database must
        /// remain open until iteration ends.
        /// </summary>
        public static IEnumerable<RegisteredMeter> Upgrade(Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer deserializer, SQLiteDatabase database)
        {
            ICursor cursor = database.Query(Table, null, null, null, null, null, null);

            return GetRegisteredMeters(deserializer, cursor);
        }

        /// <summary>
        /// For an empty table, MoveToFirst fails and nothing is yielded. Otherwise one meter is
        /// yielded per row, in cursor order.
        /// </summary>
        static IEnumerable<RegisteredMeter> GetRegisteredMeters(Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer deserializer, ICursor cursor)
        {
            if (!cursor.MoveToFirst())
                yield break;

            do
            {
                long? registerDate = CursorUtil.GetLong(cursor, RegisterDate);
                string macAddress = CursorUtil.GetString(cursor, MacAddress);
                string manufacturer = CursorUtil.GetString(cursor, Manufacturer);
                string modelNumber = CursorUtil.GetString(cursor, ModelNumber);
                string serialNumber = CursorUtil.GetString(cursor, SerialNumber);
                string hardwareNumber = CursorUtil.GetString(cursor, HardwareRevision);
                string firmwareNumber = CursorUtil.GetString(cursor, FirmwareRevision);
                string softwareNumber = CursorUtil.GetString(cursor, SoftwareRevision);
                string registrationEmail = CursorUtil.GetString(cursor, RegistrationEmail);
                string registrationCountry = CursorUtil.GetString(cursor, RegistrationCountry);
                // The two flag columns are read as strings and turned into Java Booleans by the
                // deserializer.
                string registeredWithWeb = CursorUtil.GetString(cursor, RegisteredWithWeb);
                string optedIn = CursorUtil.GetString(cursor, OptedIn);

                Java.Util.GregorianCalendar javaRegistrationDate = deserializer.DeserializeCalendar(JavaUtil.ToJavaLong(registerDate));
                Java.Lang.Boolean javaRegisteredWithWeb = deserializer.DeserializeBoolean(registeredWithWeb);
                Java.Lang.Boolean javaOptedIn = deserializer.DeserializeBoolean(optedIn);

                // The meter type is derived from the model number string through
                // DeviceModelNumberMappings rather than read from a column of its own.
                RegisteredMeter registeredMeter = new RegisteredMeter(JavaUtil.Convert(javaRegistrationDate), macAddress, manufacturer, modelNumber, serialNumber, hardwareNumber, firmwareNumber, softwareNumber, DeviceModelNumberMappings.GetDeviceModel(modelNumber).ToMeterType());
                JavaUtil.IfStringFromBlueNile(registrationEmail, email => registeredMeter.RegistrationEmail = email);
                JavaUtil.IfStringFromBlueNile(registrationCountry, country =>
                {
                    // A country string that MeterRegistrationCountry does not recognise aborts
                    // enumeration with an analytics exception. Meters already yielded are
                    // unaffected.
                    MeterRegistrationCountry meterRegistrationCountry = MeterRegistrationCountry.GetValue(country);
                    if (meterRegistrationCountry == null)
                    {
                        throw new InfoForAnalyticException("registeredMeterUpgradeFailure", "Registered Meter encountered Unknown Country Code.");
                    }

                    registeredMeter.RegistrationCountry = meterRegistrationCountry;
                });
                // The flags are assigned only when the helper invokes the callback; otherwise they
                // keep the RegisteredMeter defaults.
                JavaUtil.IfObjectFromBlueNile(javaRegisteredWithWeb, registeredWithWeb => registeredMeter.RegisteredWithWeb = JavaUtil.Convert(registeredWithWeb));
                JavaUtil.IfObjectFromBlueNile(javaOptedIn, optedIn => registeredMeter.OptedIn = JavaUtil.Convert(optedIn));

                yield return registeredMeter;
            } while (cursor.MoveToNext());
        }
    }
}
