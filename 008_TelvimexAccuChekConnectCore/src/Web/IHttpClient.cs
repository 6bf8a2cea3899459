/*
 * Wraps HTTP sending in an interface. SendAsync can take an HttpCompletionOption, pending requests
 * can be cancelled, and the client is IDisposable.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public interface IHttpClient : IDisposable
    {
        void CancelPendingRequests();

        Task<HttpResponseMessage> SendAsync(HttpRequestMessage request);

        Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, HttpCompletionOption completionOption);
    }
}
