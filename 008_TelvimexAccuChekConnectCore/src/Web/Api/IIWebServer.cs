/*
 * Abstract contract for a server client covering association setup, lookup and deletion, sending
 * structured tests and device settings, and fetching URLs.
 */
using Telvimex.AccuChekConnect.Core.Web.Model;

namespace Telvimex.AccuChekConnect.Core.Web.Api
{
	public abstract class IIWebServer
	{
		/// <summary>
		/// Device types are 1 and 2, and the reports target type is also 1; the first and last
		/// constants share a value but belong to different kinds.
		/// </summary>
		public const int DeviceTypeMeter = 1;
		public const int DeviceTypePump = 2;
		public const int TargetTypeReports = 1;

		public abstract WebResponse AssociateApplication(string userName, string password, string associationName, Device device);
		public abstract WebResponse GetAssociation(string associationUserName, string sharedSecret, string getURL);
		public abstract WebResponse DeleteAssociation(string associationUserName, string sharedSecret, string deleteURL);
		public abstract WebResponse SendStructuredTest(string associationUserName, string sharedSecret, Device device, StructuredTest structuredTest, PatientData patientInformation);
		public abstract WebResponse SendSettings(string associationUserName, string sharedSecret, Device associationDevice, DeviceSettings deviceSettings, PatientData patient);
		/// <summary>
		/// This is the only operation that returns GetURLResponse rather than a WebResponse.
		/// </summary>
		public abstract GetURLResponse GetURL();
	}
}
