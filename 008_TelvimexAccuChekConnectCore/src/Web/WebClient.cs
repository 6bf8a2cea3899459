/*
 * Sends requests to the account service and turns each response into a RequestResult. The
 * constructor chains the extension message handlers in front of an HttpClientHandler and passes
 * that pipeline to the builder. Along with it go a getter that rereads BaseApiAddress on every
 * send and the vendor XML type as the only Accept value. Each operation builds a request from a
 * relative route or a caller-supplied Uri and adds the user agent and authorization. It attaches a
 * body where needed, awaits the send, and hands the response to the matching
 * ResponseMessageTransformer method.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Text;
    using System.Threading.Tasks;
    using Telvimex.AccuChekConnect.Core.Web.Api;
    using Telvimex.AccuChekConnect.Core.Web.Client;
    using Telvimex.AccuChekConnect.Core.Web.Model;
    using Telvimex.Logging;
    using Association = Telvimex.AccuChekConnect.Core.Web.Model.Association;
    using PclSupport;

    public sealed class WebClient : IWebClient
    {
        private readonly IHttpClient _httpClient;
        private readonly IApplicationMetadata _metadata;
        private readonly ICdfRootProvider _cdfRootProvider;
        private readonly IWebClientConfiguration _configuration;
        private readonly ResponseMessageTransformer _responseMessageTransformer;
        /// <summary>
        /// Vendor XML media type, used both as the Accept value and as the Content-Type of
        /// association and record uploads.
        /// </summary>
        private const string ContentType = "application/vnd.telvimex.com-ac360web+xml";

        public WebClient(
            IApplicationMetadata metadata,
            ICdfRootProvider cdfRootProvider,
            IWebClientConfiguration configuration,
            IWebClientExtensions clientExtensions,
            ResponseMessageTransformer responseMessageTransformer,
            IHttpClientBuilder httpClientBuilder)
        {
            _metadata = metadata;
            _cdfRootProvider = cdfRootProvider;
            _configuration = configuration;
            _responseMessageTransformer = responseMessageTransformer;

            _httpClient = httpClientBuilder.Build(
                CreatePipeline(clientExtensions.MessageHandlers),
                () => _configuration.BaseApiAddress,
                new List<string> { ContentType }
                );
        }

        /// <summary>
        /// Cancels every request currently in flight through this client; new sends can still be
        /// made afterwards.
        /// </summary>
        public void CancelRequests()
        {
            _httpClient.CancelPendingRequests();
        }


        /// <summary>
        /// Authorizes with user credentials rather than association credentials, and the reply is
        /// deserialized as AssociationAccess.
        /// </summary>
        public async Task<RequestResult<AssociationAccess>> CreateAssociationAsync(Association associationRequest, UserCredentials userCredentials)
        {
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, Route.CreateAssociation)
                                         .WithUserAgent(_metadata)
                                         .WithAuthorization(userCredentials);

            requestMessage.Content = new ObjectContent<Association>(associationRequest);
            requestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(ContentType);

            var responseMessage = await _httpClient.SendAsync(requestMessage);

            return _responseMessageTransformer.Transform<AssociationAccess>(responseMessage);
        }

        /// <summary>
        /// The route is a Uri given by the caller, and a 404 reply comes back as success with a
        /// null association.
        /// </summary>
        public async Task<RequestResult<Association>> GetAssociationAsync(AssociationCredentials associationCredentials, Uri route)
        {
            var requestMessage = new HttpRequestMessage(HttpMethod.Get, route)
                                        .WithUserAgent(_metadata)
                                        .WithAuthorization(associationCredentials);

            var responseMessage = await _httpClient.SendAsync(requestMessage);

            return _responseMessageTransformer.TransformGetAssociation(responseMessage);
        }

        public async Task<RequestResult> DeleteAssociationAsync(AssociationCredentials associationCredentials, Uri route)
        {
            var requestMessage = new HttpRequestMessage(HttpMethod.Delete, route)
                                        .WithUserAgent(_metadata)
                                        .WithAuthorization(associationCredentials);

            var responseMessage = await _httpClient.SendAsync(requestMessage);

            return _responseMessageTransformer.Transform(responseMessage);
        }

        /// <summary>
        /// The record text is sent as UTF-8 bytes, and errors go through the send-data translation
        /// instead of the general one.
        /// </summary>
        public async Task<RequestResult> SendDataAsync(string cdfRecords, AssociationCredentials associationCredentials)
        {
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, Route.SendData)
                                         .WithUserAgent(_metadata)
                                         .WithAuthorization(associationCredentials);

            requestMessage.Content = new ByteArrayContent(Encoding.UTF8.GetBytes(cdfRecords));
            requestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(ContentType);

            var responseMessage = await _httpClient.SendAsync(requestMessage);

            return _responseMessageTransformer.TransformSendData(responseMessage);
        }

        public async Task<RequestResult> SendBolusSettingsAsync(string cdfData, AssociationCredentials associationCredentials, string deviceType, string modelUid, string serialNumber)
        {
            // The path is built from the three device identifiers, and the result uses the same
            // send-data translation as record uploads.
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, Route.SendDeviceSettings(deviceType, modelUid, serialNumber));
            requestMessage.WithUserAgent(_metadata);
            requestMessage.WithAuthorization(associationCredentials);

            requestMessage.Content = new ByteArrayContent(Encoding.UTF8.GetBytes(cdfData));
            requestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(ContentType);

            var responseMessage = await _httpClient.SendAsync(requestMessage);

            return _responseMessageTransformer.TransformSendData(responseMessage);
        }

        public async Task<RequestResult> SendPictureAsync(byte[] picture, AssociationCredentials associationCredentials, string pictureType, string extension, string selector, string slot)
        {
            // Unlike the XML uploads, the body is raw picture bytes under the caller-supplied
            // media type. It is sent with PUT to a path whose first segment comes from
            // _cdfRootProvider.GetRoot().
            var requestMessage = new HttpRequestMessage(HttpMethod.Put, Route.SendPicture(_cdfRootProvider.GetRoot(), extension, selector, slot));
            requestMessage.WithUserAgent(_metadata);
            requestMessage.WithAuthorization(associationCredentials);

            requestMessage.Content = new ByteArrayContent(picture);
            requestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(pictureType);

            var responseMessage = await _httpClient.SendAsync(requestMessage);

            return _responseMessageTransformer.TransformSendData(responseMessage);
        }

        /// <summary>
        /// Cancels outstanding sends before disposing the HTTP client.
        /// </summary>
        public void Dispose()
        {
            _httpClient.CancelPendingRequests();
            _httpClient.Dispose();
        }

        private HttpMessageHandler CreatePipeline(IEnumerable<DelegatingHandler> handlers)
        {
            HttpMessageHandler handler = new HttpClientHandler();

            // All of the handlers "work" from bottom (last handler in pipeline) to top (inner most handler).
            foreach (var item in handlers.Reverse())
            {
                // With handlers A, B and C, C wraps the HttpClientHandler, B wraps C, and A wraps
                // B. A is returned, so requests pass through A, B, C in list order and responses
                // come back in reverse.
                item.InnerHandler = handler;
                handler = item;
            }

            return handler;
        }
    }
}
