namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;

    /// <summary>
    /// The association of this app install with a web account (devicedataservice schema, beside
    /// GeneratedCode.cs): sent to create one, and read back with its patient data. The constructor
    /// creates the device and client, so callers can fill them with nested initializers.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.telvimex.com/diagnostics/ac360web/devicedataservice/v1")]
    [XmlRoot(Namespace = "http://www.telvimex.com/diagnostics/ac360web/devicedataservice/v1", IsNullable = false)]
    public class Association
    {
        public Association()
        {
            Device = new t_Device();
            Client = new ClientSoftwareInstance();
        }

        public string AssociationName { get; set; }

        public t_Device Device { get; set; }

        public string AccountActivationCode { get; set; }

        public ClientSoftwareInstance Client { get; set; }

        public PatientData PatientData { get; set; }
    }
}
