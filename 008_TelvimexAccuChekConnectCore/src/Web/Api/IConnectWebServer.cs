using Telvimex.AccuChekConnect.Core.Web.LogbookEntry;
using Telvimex.AccuChekConnect.Core.Web.Model;
using System;
using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.Core.Web.Api
{
    /// <summary>
    /// This interface defines the generic API for data upload to Telvimex server.
    /// Implementations of this interface implement data management and transformations for a specific Telvimex server API version.
    /// </summary>
    public interface IConnectWebServer
    {
        /// <summary>
        /// Each call also sends the device identity and the patient data, along with the
        /// credentials.
        /// </summary>
        Task<RequestResult> SendLogbookEntry(ServerAssociationCredentials credentials, IDeviceIdentification device,
            LogBookEntryWebItem logbookEntry, PatientData patientInformation);
        Task<RequestResult> UpdateLogbookEntry(ServerAssociationCredentials credentials, IDeviceIdentification device,
            LogBookEntryWebItem logbookEntry, PatientData patientInformation);
        /// <summary>
        /// A delete needs only the entry's uuid, not the whole entry.
        /// </summary>
        Task<RequestResult> DeleteLogbookEntry(ServerAssociationCredentials credentials, IDeviceIdentification device,
            String logbookEntryUuid, PatientData patientInformation);
        /// <summary>
        /// Structured tests are sent through their own call, separate from logbook entries.
        /// </summary>
        Task<RequestResult> SendStructuredTest(ServerAssociationCredentials credentials, IDeviceIdentification device,
            StructuredTest structuredTest, PatientData patientInformation);
        /// <summary>
        /// Device settings go out with the same credentials, device and patient data.
        /// </summary>
        Task<RequestResult> SendSettings(ServerAssociationCredentials credentials, IDeviceIdentification device,
            DeviceSettings deviceSettings, PatientData patient);
    }
}
