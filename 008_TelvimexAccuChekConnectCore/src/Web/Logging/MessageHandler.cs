/*
 * Buffers request and response bodies so that a subclass can log them without consuming content
 * the HTTP pipeline still needs. SendAsync awaits RequestAsync, forwards the request down the
 * chain, then awaits ResponseAsync before returning the response.
 */
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.Core.Web.Logging
{
    public abstract class MessageHandler : DelegatingHandler
    {
        /// <summary>
        /// 5 × 1024 × 1024 = 5,242,880 bytes; larger content makes LoadIntoBufferAsync fail.
        /// </summary>
        private const long MaxBufferSize = 5*1024*1024;

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
            CancellationToken cancellationToken)
        {
            // Stays empty for a request without content.
            var message = new byte[0];

            if (request.Content != null)
            {
                await request.Content.LoadIntoBufferAsync(MaxBufferSize);
                message = await request.Content.ReadAsByteArrayAsync();
            }

            await RequestAsync(message, request);

            var response = await base.SendAsync(request, cancellationToken);

            byte[] buffer;
            // Failed responses and octet-stream bodies are not read, and the bytes of the reason
            // phrase stand in for the body.
            if (response.IsSuccessStatusCode &&
                response.Content != null &&
                !response.Content.Headers.ContentType.IsOctetStream())
            {
                await response.Content.LoadIntoBufferAsync(MaxBufferSize);
                buffer = await response.Content.ReadAsByteArrayAsync();
            }
            else
            {
                buffer = Encoding.UTF8.GetBytes(response.ReasonPhrase);
            }

            await ResponseAsync(buffer, response);
            return response;
        }

        protected abstract Task RequestAsync(byte[] message, HttpRequestMessage request);

        protected abstract Task ResponseAsync(byte[] message, HttpResponseMessage response);
    }
}
