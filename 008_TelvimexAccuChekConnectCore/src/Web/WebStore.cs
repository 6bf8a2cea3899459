/*
 * Wraps the web client's association, data, bolus settings and picture calls so that each returns
 * a RequestResult instead of throwing. Every call goes through ExecuteRequest, which registers a
 * CancellationTokenSource in a shared list and runs the client call with retries driven by the
 * result's RetryRequested and RetryAfter. A continuation then removes and disposes the source,
 * turns cancellation into WebError, and turns faults into WebError or UnknownError. CancelRequests
 * cancels all registered sources as well as the client's own requests. One lock guards the source
 * list, because both request completions and CancelRequests change or read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Telvimex.AccuChekConnect.Core.Extensions.Parameters;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Core.Web.Api;
using Telvimex.AccuChekConnect.Core.Web.Model;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public sealed class WebStore : IWebStore
    {
        private readonly IWebClient _client;
        private readonly global::Telvimex.AccuChekConnect.Core.Web.Client.IWebClientConfiguration _clientConfiguration;
        private readonly IApplicationMetadata _metadata;
        private readonly ITaskContinuer _taskContinuer;

        /// <summary>
        /// Guards _cancellationSources; it is held only while the list is edited or copied, never
        /// while cancelling.
        /// </summary>
        private readonly object _cancellationSourcesLock = new object();
        /// <summary>
        /// Holds one source per request still in flight; each source is removed and disposed when
        /// its request completes.
        /// </summary>
        private readonly List<CancellationTokenSource> _cancellationSources = new List<CancellationTokenSource>();

        public WebStore(IWebClient client, global::Telvimex.AccuChekConnect.Core.Web.Client.IWebClientConfiguration clientConfiguration, IApplicationMetadata metadata, ITaskContinuer taskContinuer)
        {
            _client = client.CheckParameter("client");
            _clientConfiguration = clientConfiguration.CheckParameter("clientConfiguration");
            _metadata = metadata.CheckParameter("clientInfo");
            _taskContinuer = taskContinuer.CheckParameter("taskContinuer");
        }

        public void CancelRequests()
        {
            // The list is copied under the lock and cancelled outside it, so the lock is not held
            // during Cancel and completing requests can still remove their entries.
            var cancellationSources = new List<CancellationTokenSource>();
            lock (_cancellationSourcesLock)
            {
                cancellationSources.AddRange(_cancellationSources);
            }
            foreach (CancellationTokenSource source in cancellationSources)
            {
                try
                {
                    source.Cancel();
                }
                catch (ObjectDisposedException)
                {
                    // The request finished after the copy was taken; nothing remains to cancel.
                }
            }
            // Token cancellation only takes effect between retries, so the client is also told to
            // cancel its own requests.
            _client.CancelRequests();
        }

        public Task<RequestResult<ServerAssociationCredentials>> CreateAssociationAsync(UserEnteredAssociation userAssociationData, AccountActivationCode activationCode, IDeviceIdentification deviceId)
        {
            userAssociationData.CheckParameter("userAssociationData");
            deviceId.CheckParameter("deviceId");
            activationCode.CheckParameter("activationCode");

            Association association = ModelTransforms.BuildAssociationRequest(userAssociationData, deviceId, _metadata, activationCode);
            UserCredentials userCredentials = ModelTransforms.BuildUserCredentials(userAssociationData);

            // The content is mapped by DataTransforms.BuildServerAssociationCredentials through
            // the result's Transform. If that mapping throws, e.g. on a missing link, the retry
            // task faults and the call ends as UnknownError.
            return ExecuteRequest(() => _client.CreateAssociationAsync(association, userCredentials), ProcessAggregateException<ServerAssociationCredentials>, DataTransforms.BuildServerAssociationCredentials);
        }

        public Task<RequestResult<ServerAssociationInfo>> GetAssociationAsync(ServerAssociationCredentials serverAssociationCredentials)
        {
            serverAssociationCredentials.CheckParameter("serverAssociationCredentials");
            AssociationCredentials credentials = ModelTransforms.BuildAssociationCredentials(serverAssociationCredentials);

            // The content mapping sets the association state: null means there is no association
            // on the server, missing patient data or two empty names means pending, and otherwise
            // the full patient info is used.
            return ExecuteRequest(() => _client.GetAssociationAsync(credentials, serverAssociationCredentials.GetAssociationLink), ProcessAggregateException<ServerAssociationInfo>,
                                  (Association association) =>
                                  {
                                      if (association == null)
                                      {
                                          return ServerAssociationInfo.None;
                                      }

                                      // Only a wholly absent name counts as pending; a first name
                                      // alone, e.g. "Anna" with an empty last name, gives full
                                      // patient info.
                                      if (association.PatientData == null || (string.IsNullOrEmpty(association.PatientData.FirstName) && string.IsNullOrEmpty(association.PatientData.LastName)))
                                      {
                                          return ServerAssociationInfo.Pending(association.AssociationName);
                                      }

                                      string patientGUID = association.PatientData.PatientGuid;
                                      string associationFriendlyName = association.AssociationName;
                                      string firstName = association.PatientData.FirstName;
                                      string lastName = association.PatientData.LastName;
                                      // BirthDate is passed only when BirthDateSpecified is set;
                                      // otherwise the birthday stays null.
                                      DateTime? birthDay = association.PatientData.BirthDateSpecified ? association.PatientData.BirthDate : (DateTime?) null;
                                      string email = association.PatientData.EMailAddress;
                                      string deviceName = association.Device.DeviceModel.ModelName;

                                      return ServerAssociationInfo.WithPatientInfo(patientGUID, associationFriendlyName, firstName, lastName, birthDay, email, deviceName);
                                  });
        }

        public Task<RequestResult> DeleteAssociationAsync(ServerAssociationCredentials serverAssociationCredentials)
        {
            serverAssociationCredentials.CheckParameter("serverAssociationCredentials");
            AssociationCredentials credentials = ModelTransforms.BuildAssociationCredentials(serverAssociationCredentials);

            // The lambda selects the non-generic ProcessAggregateException overload, which gives a
            // plain RequestResult.
            return ExecuteRequest(() => _client.DeleteAssociationAsync(credentials, serverAssociationCredentials.DeleteAssociationLink), (AggregateException exception) => ProcessAggregateException(exception));
        }

        public Task<RequestResult> SendDataRecordsAsync(ServerAssociationCredentials serverAssociationCredentials, string xmlRecords)
        {
            AssociationCredentials credentials = ModelTransforms.BuildAssociationCredentials(serverAssociationCredentials);

            return ExecuteRequest(() => _client.SendDataAsync(xmlRecords, credentials), ProcessAggregateException);
        }

        public Task<RequestResult> SendBolusSettingsAsync(ServerAssociationCredentials serverAssociationCredentials,  string xmlSettings, IDeviceIdentification device)
        {
            AssociationCredentials credentials = ModelTransforms.BuildAssociationCredentials(serverAssociationCredentials);
            
            // Sends the Value of EDeviceType.Im as the device type, together with the given
            // device's model and serial numbers.
            return ExecuteRequest(
                () => _client.SendBolusSettingsAsync(xmlSettings, credentials, EDeviceType.Im.Value(),
                                                                 device.ModelNumber, device.SerialNumber), ProcessAggregateException);
        }

        public Task<RequestResult> SendPictureAsync(ServerAssociationCredentials serverAssociationCredentials, byte[] picture, string pictureType, string extension, string selector, string slot)
        {
            AssociationCredentials credentials = ModelTransforms.BuildAssociationCredentials(serverAssociationCredentials);

            return ExecuteRequest(() => _client.SendPictureAsync(picture, credentials, pictureType, extension, selector, slot), ProcessAggregateException);
        }

        /// <summary>
        /// Both overloads turn a fault into an error result that carries the WebError or
        /// UnknownError id from GetErrorIdFromException.
        /// </summary>
        private RequestResult<TResult> ProcessAggregateException<TResult>(AggregateException exception)
        {
            return RequestResult<TResult>.Error(GetErrorIdFromException(exception));
        }

        private RequestResult ProcessAggregateException(AggregateException exception)
        {
            return RequestResult.Error(GetErrorIdFromException(exception));
        }

        private ResponseId GetErrorIdFromException(AggregateException exception)
        {
            // A WebException counts when it is an inner exception of the aggregate or one level
            // below that, e.g. an HttpRequestException wrapping a WebException. Anything else,
            // including deeper nesting, is UnknownError.
            if (exception.InnerExceptions.Any(e => e is WebException || e.InnerException is WebException))
            {
                return ResponseId.WebError;
            }
            return ResponseId.UnknownError;
        }

        private Task<RequestResult<TResult>> ExecuteRequest<TResult, TClient>(Func<Task<RequestResult<TClient>>> clientRequestFunc, Func<AggregateException, RequestResult<TResult>> exceptionFunc, Func<TClient, TResult> transformContentFunc)
        {
            // Adapts a content mapping into a result mapping through RequestResult.Transform, so
            // both typed calls share the overload below.
            return ExecuteRequest(clientRequestFunc, exceptionFunc, clientResult => clientResult.Transform(transformContentFunc));
        }

        private Task<RequestResult<TResult>> ExecuteRequest<TResult, TClient>(Func<Task<RequestResult<TClient>>> clientRequestFunc, Func<AggregateException, RequestResult<TResult>> exceptionFunc, Func<RequestResult<TClient>, RequestResult<TResult>> transformResultFunc)
        {
            // A fresh source per request lets CancelRequests stop it. The source is registered
            // before the retry task starts, so a cancel issued right away still sees it.
            var cancellationSource = new CancellationTokenSource();
            lock (_cancellationSourcesLock)
            {
                _cancellationSources.Add(cancellationSource);
            }
            CancellationToken cancellationToken = cancellationSource.Token;

            // ExecuteRequestWithRetry starts here. The continuation given to _taskContinuer first
            // unregisters and disposes the source, whatever the outcome, so finished requests
            // leave the list.
            return _taskContinuer.ContinueWith(ExecuteRequestWithRetry(cancellationToken, clientRequestFunc, transformResultFunc), worker =>
                {
                    lock (_cancellationSourcesLock)
                    {
                        _cancellationSources.Remove(cancellationSource);
                    }
                    cancellationSource.Dispose();
                    // A cancel during a retry wait surfaces as a canceled task, through the
                    // OperationCanceledException from ThrowIfCancellationRequested, and is
                    // reported as WebError.
                    if (worker.IsCanceled)
                    {
                        return RequestResult<TResult>.Error(ResponseId.WebError);
                    }
                    try
                    {
                        // Result rethrows a fault as an AggregateException, which exceptionFunc
                        // converts into an error result, so callers get a result rather than an
                        // exception.
                        return worker.Result;
                    }
                    catch (AggregateException exception)
                    {
                        return exceptionFunc(exception);
                    }
                });
        }

        /// <summary>
        /// Same flow as the generic overload, for calls whose result carries no content; the
        /// identity mapping passes the client's result through unchanged.
        /// </summary>
        private Task<RequestResult> ExecuteRequest(Func<Task<RequestResult>> clientRequestFunc, Func<AggregateException, RequestResult> exceptionFunc)
        {
            var cancellationSource = new CancellationTokenSource();
            lock (_cancellationSourcesLock)
            {
                _cancellationSources.Add(cancellationSource);
            }
            CancellationToken cancellationToken = cancellationSource.Token;

            return _taskContinuer.ContinueWith(ExecuteRequestWithRetry(cancellationToken, clientRequestFunc, requestResult => requestResult), worker =>
                {
                    lock (_cancellationSourcesLock)
                    {
                        _cancellationSources.Remove(cancellationSource);
                    }
                    cancellationSource.Dispose();
                    if (worker.IsCanceled)
                    {
                        return RequestResult.Error(ResponseId.WebError);
                    }
                    try
                    {
                        return worker.Result;
                    }
                    catch (AggregateException exception)
                    {
                        return exceptionFunc(exception);
                    }
                });
        }

        /// <summary>
        /// Runs the client call once, then repeats it while the server asks for a retry, at most
        /// MaxNumberOfRetries times, waiting RetryAfter before each repeat. With a maximum of 2, up
        /// to three calls are made; if the third still asks for a retry, the result is
        /// ServiceUnavailable. With a maximum of 0, any retry request gives ServiceUnavailable at
        /// once.
        /// </summary>
        private async Task<RequestResult<TResult>> ExecuteRequestWithRetry<TResult, TClient>(CancellationToken cancellationToken, Func<Task<RequestResult<TClient>>> clientFunc, Func<RequestResult<TClient>, RequestResult<TResult>> transformResultFunc)
        {
            RequestResult<TClient> result = await clientFunc();
            var numberOfRetries = 0;
            while (result.RetryRequested && numberOfRetries < _clientConfiguration.MaxNumberOfRetries)
            {
                numberOfRetries++;
                // The token is not passed to Delay, so a cancel takes effect only after the wait
                // ends and before the next call.
                await Task.Delay(result.RetryAfter);
                cancellationToken.ThrowIfCancellationRequested();
                result = await clientFunc();
            }

            if (result.RetryRequested)
            {
                return RequestResult<TResult>.Error(ResponseId.ServiceUnavailable);
            }
            return transformResultFunc(result);
        }

        /// <summary>
        /// Non-generic twin of the method above, with the same retry limit, delay and
        /// ServiceUnavailable outcome.
        /// </summary>
        private async Task<RequestResult> ExecuteRequestWithRetry(CancellationToken cancellationToken, Func<Task<RequestResult>> clientFunc, Func<RequestResult, RequestResult> transformResultFunc)
        {
            RequestResult result = await clientFunc();
            var numberOfRetries = 0;
            while (result.RetryRequested && numberOfRetries < _clientConfiguration.MaxNumberOfRetries)
            {
                numberOfRetries++;
                await Task.Delay(result.RetryAfter);
                cancellationToken.ThrowIfCancellationRequested();
                result = await clientFunc();
            }

            if (result.RetryRequested)
            {
                return RequestResult.Error(ResponseId.ServiceUnavailable);
            }
            return transformResultFunc(result);
        }
    }
}
