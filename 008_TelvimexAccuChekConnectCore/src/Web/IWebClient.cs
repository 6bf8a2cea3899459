/*
 * Declares HTTP operations against the web service: creating, reading and deleting an association,
 * and uploading CDF data, bolus settings and pictures. Association reads and deletes take an
 * explicit route Uri along with credentials, while uploads take association credentials with their
 * payload. Each call returns a RequestResult, typed where a body comes back. CancelRequests
 * targets pending calls, and the client is IDisposable.
 */
using Telvimex.AccuChekConnect.Core.Web.Model;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public interface IWebClient : IDisposable
    {
        Task<RequestResult<AssociationAccess>> CreateAssociationAsync(Association association,
            UserCredentials userCredentials);

        Task<RequestResult<Model.Association>> GetAssociationAsync(AssociationCredentials associationCredentials,
            Uri route);

        Task<RequestResult> DeleteAssociationAsync(AssociationCredentials associationCredentials,
            Uri route);

        Task<RequestResult> SendDataAsync(string cdfData, AssociationCredentials associationCredentials);

        Task<RequestResult> SendBolusSettingsAsync(string cdfData,
                                                AssociationCredentials associationCredentials,
                                                string deviceType,
                                                string modelUid,
                                                string serialNumber);

        /// <summary>
        /// Picture bytes travel with type, extension, selector and slot strings, and the interface
        /// does not fix the format of any of them.
        /// </summary>
        Task<RequestResult> SendPictureAsync(byte[] picture,
                                             AssociationCredentials associationCredentials,
                                             string pictureType,
                                             string extension,
                                             string selector,
                                             string slot);

        void CancelRequests();
    }
}
