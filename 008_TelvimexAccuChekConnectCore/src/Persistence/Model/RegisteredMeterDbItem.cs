/*
 * One registered meter. The registration time is a long with a separate time zone string. The row
 * also holds the device identity and revision strings, the registration email and country, and
 * flags for web registration and opt-in.
 */
using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence.Model
{
    public class RegisteredMeterDbItem : IDbItem
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public long RegisterDate { get; set; }

        public string RegisterDateTimeZone { get; set; }
        
        public string MacAddress { get; set; }

        public string Manufacturer { get; set; }

        public string ModelNumber { get; set; }

        public string MeterType { get; set; }

        public string SerialNumber { get; set; }

        public string HardwareRevision { get; set; }
        
        public string FirmwareRevision { get; set; }
        
        public string SoftwareRevision { get; set; }

        public string RegistrationEmail { get; set; }
        
        public string RegistrationCountry { get; set; }

        public bool RegisteredWithWeb { get; set; }

        public bool OptedIn { get; set; }
    }
}
