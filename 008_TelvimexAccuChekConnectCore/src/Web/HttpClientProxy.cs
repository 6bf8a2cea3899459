/*
 * Wraps an HttpClient whose base address is re-read from a getter before every send, so requests
 * follow address changes. Each SendAsync first runs _setBaseAddress, which keeps the client when
 * the address is unchanged and otherwise replaces it. CancelPendingRequests and both sends act on
 * whichever client is current. Dispose releases that client, then the handler.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading.Tasks;
    using Telvimex.AccuChekConnect.Core.Web.Client;
    using Telvimex.Logging;

    public sealed class HttpClientProxy : IHttpClient
    {
        /// <summary>
        /// Guards the compare, dispose, rebuild and assign sequence in _setBaseAddress so two sends
        /// cannot swap the client at the same time.
        /// </summary>
        private readonly object _clientLockObj = new object();
        private readonly Action _setBaseAddress;
        private HttpClient _httpClient;
        private readonly HttpMessageHandler _handler;

        internal HttpClientProxy(
            IWebClientConfiguration clientConfiguration,
            HttpMessageHandler handler,
            Func<Uri> baseAddressGetter,
            IEnumerable<string> contentTypes)
        {
            Action createHttpClient = () =>
                {
                    // disposeHandler is false, so disposing a replaced client leaves the shared
                    // handler usable for the next one; Dispose frees the handler itself.
                    _httpClient = new HttpClient(handler, false);

                    _httpClient.DefaultRequestHeaders.Accept.Clear();
                    foreach (var contentType in contentTypes)
                        _httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(contentType));

                    _httpClient.Timeout = clientConfiguration.RequestTimeout;

                    Logger.Log<HttpClientProxy>(string.Format("Web request timeout set to: {0}", _httpClient.Timeout));
                };

            _setBaseAddress = () =>
                {
                    var baseAddress = baseAddressGetter();

                    lock (_clientLockObj)
                    {
                        if (_httpClient.BaseAddress == baseAddress)
                            return;

                        // A client that already has an address is replaced rather than
                        // re-addressed: with X set and the getter now returning Y, the client is
                        // disposed, rebuilt and given Y, while on the first send the null address
                        // is simply assigned.
                        if (_httpClient.BaseAddress != null)
                        {
                            _httpClient.Dispose();
                            createHttpClient();
                        }

                        _httpClient.BaseAddress = baseAddress;
                    }
                };

            _handler = handler;
            createHttpClient();
        }

        public void CancelPendingRequests()
        {
            _httpClient.CancelPendingRequests();
        }

        public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request)
        {
            _setBaseAddress();
            return _httpClient.SendAsync(request);
        }

        public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, HttpCompletionOption completionOption)
        {
            _setBaseAddress();
            return _httpClient.SendAsync(request, completionOption);
        }

        public void Dispose()
        {
            _httpClient.Dispose();
            _handler.Dispose();
        }
    }
}
