/*
 * Declares association and upload calls keyed by ServerAssociationCredentials. Creating an
 * association from user-entered data, an activation code and a device identity returns those
 * credentials. Later calls take them to get or delete the association and to send data records,
 * bolus settings and pictures. Records and settings travel as XML strings, and CancelRequests
 * covers pending calls.
 */
using System.Threading.Tasks;
using Telvimex.AccuChekConnect.Core.Web.Model;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public interface IWebStore
    {
        void CancelRequests();
        Task<RequestResult<ServerAssociationCredentials>> CreateAssociationAsync(UserEnteredAssociation userAssociationData, AccountActivationCode activationCode, IDeviceIdentification deviceId);
        Task<RequestResult<ServerAssociationInfo>> GetAssociationAsync(ServerAssociationCredentials serverAssociationCredentials);
        Task<RequestResult> DeleteAssociationAsync(ServerAssociationCredentials serverAssociationCredentials);
        Task<RequestResult> SendDataRecordsAsync(ServerAssociationCredentials serverAssociationCredentials, string xmlRecords);
        Task<RequestResult> SendBolusSettingsAsync(ServerAssociationCredentials serverAssociationCredentials, string xmlSettings, IDeviceIdentification device);
        Task<RequestResult> SendPictureAsync(ServerAssociationCredentials serverAssociationCredentials, byte[] picture, string pictureType, string extension, string selector, string slot);
    }
}
