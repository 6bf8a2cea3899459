/*
 * Holds one paired meter. The device details it reported are fixed at construction. Its database
 * Id and its product registration state (email, country, web registration, opt-in) can be set
 * afterwards.
 */
using Telvimex.AccuChekConnect.Core.DomainModel.Devices;
using Telvimex.AccuChekConnect.Core.Presentation.Settings.Registration;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// A meter that has been paired with the app, with the device information it reported and the
    /// state of its product registration.
    /// </summary>
    public class RegisteredMeter
    {
        /// <summary>
        /// The MAC address comes in as plain text, and no argument is checked or normalized here.
        /// </summary>
        public RegisteredMeter(DateTimeWrapper registerDate, string macAddress, string manufacturer, string modelNumber,
            string serialNumber, string hardwareRevision, string firmwareRevision, string softwareRevision, MeterType meterType)
        {
            RegisterDate = registerDate;
            MacAddress = macAddress;
            Manufacturer = manufacturer;
            ModelNumber = modelNumber;
            SerialNumber = serialNumber;
            HardwareRevision = hardwareRevision;
            FirmwareRevision = firmwareRevision;
            SoftwareRevision = softwareRevision;
            MeterType = meterType;
        }

        /// <summary>
        /// This has a public setter because the constructor takes no id, so the id has to be
        /// assigned after the meter is built.
        /// </summary>
        public int Id { get; set; }
        public DateTimeWrapper RegisterDate { get; private set; }
        /// <summary>
        /// This is a string, unlike the MacAddress type that MeterReading uses, so matching a
        /// reading to this meter goes through that reading's Value text.
        /// </summary>
        public string MacAddress { get; private set; }
        public string Manufacturer { get; private set; }
        public string ModelNumber { get; private set; }
        public string SerialNumber { get; private set; }
        public string HardwareRevision { get; private set; }
        public string FirmwareRevision { get; private set; }
        public string SoftwareRevision { get; private set; }
        /// <summary>
        /// GetLongModelName switches on this value; for Bridge meters it picks the name from
        /// ModelNumber instead.
        /// </summary>
        public MeterType MeterType { get; private set; }
        public string RegistrationEmail { get; set; }
        public MeterRegistrationCountry RegistrationCountry { get; set; }
        public bool RegisteredWithWeb { get; set; }
        public bool OptedIn { get; set; }
    }
}
