/*
 * Logs each HTTP exchange that passes through the message-handler chain. The base MessageHandler
 * hands it the buffered request body, and either the response body or the reason phrase, as bytes.
 * This class turns them into LoggingInfo records and passes them to WebLogger. Headers become
 * "Name: values" lines with the Authorization value masked. Bodies are decoded as UTF-8 text,
 * after gunzipping when the content encoding says gzip.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Telvimex.PclSupport;

namespace Telvimex.AccuChekConnect.Core.Web.Logging
{
    public sealed class LoggingHandler : MessageHandler
    {
        private readonly WebLogger _logger;

        public LoggingHandler(WebLogger logger)
        {
            _logger = logger;
        }

        protected override Task RequestAsync(byte[] message, HttpRequestMessage request)
        {
            // The work runs on a separate task, but MessageHandler awaits it, so the request is
            // sent only after it has been logged.
            return Task.Factory.StartNew(() =>
            {
                var requestInfo = ExtractRequestInfo(message, request);
                _logger.LogRequest(requestInfo);
            });
        }

        protected override Task ResponseAsync(byte[] message, HttpResponseMessage response)
        {
            return Task.Factory.StartNew(() =>
            {
                var responseInfo = ExtractResponseInfo(message, response);
                _logger.LogResponse(responseInfo);
            });
        }

        private LoggingInfo ExtractRequestInfo(byte[] message, HttpRequestMessage request)
        {
            var requestInfo = new LoggingInfo
            {
                HttpMethod = request.Method.Method,
                Uri = request.RequestUri.AbsoluteUri,
                Headers = ExtractHeaders(request.Headers).ToList()
            };
            // With no content the body stays null, which String.Format in WebLogger prints as an
            // empty line.
            if (request.Content != null)
            {
                requestInfo.BodyContent = ReadContent(message, request.Content.Headers);
            }
            return requestInfo;
        }

        private LoggingInfo ExtractResponseInfo(byte[] message, HttpResponseMessage response)
        {
            // Uri and HttpMethod are not set here, so they stay null in response records.
            var responseInfo = new LoggingInfo
            {
                Headers = ExtractHeaders(response.Headers).ToList(),
                StatusCode = response.StatusCode
            };
            if (response.Content != null)
            {
                // An unsuccessful response comes with its reason phrase, not its body, so that
                // plain text is logged as it is, whatever the content encoding says.
                responseInfo.BodyContent = response.IsSuccessStatusCode
                    ? ReadContent(message, response.Content.Headers)
                    : Encoding.UTF8.GetString(message, 0, message.Length);
            }
            return responseInfo;
        }

        private static string ReadContent(byte[] message, HttpContentHeaders headers)
        {
            // The gzip check comes before the octet-stream check, so gzipped content is always
            // decompressed and decoded as text.
            if (headers.ContentEncoding != null && headers.ContentEncoding.Contains("gzip"))
            {
                // Decompress
                using (var compressedStream = new MemoryStream(message))
                using (var outputStream = new MemoryStream())
                using (var decompressionStream = new GZipStream(compressedStream, GZipStream.CompressionMode.Decompress, true)) // PCL Zip library
                {
                    // Copies in 4096-byte chunks until Read returns 0, which marks the end of the
                    // decompressed stream.
                    var buffer = new byte[4096];
                    int numRead;
                    while ((numRead = decompressionStream.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        outputStream.Write(buffer, 0, numRead);
                    }
                    return Encoding.UTF8.GetString(outputStream.ToArray(), 0, (int) outputStream.Length);
                }
            }

            // Other binary bodies are replaced by a placeholder instead of being decoded.
            if (headers.ContentType.IsOctetStream())
            {
                return "<binary data>";
            }

            return Encoding.UTF8.GetString(message, 0, message.Length);
        }

        private IEnumerable<string> ExtractHeaders(IEnumerable<KeyValuePair<string, IEnumerable<string>>> headers)
        {
            // Several values of one header are joined with ", ", so Accept with two values gives
            // "Accept: text/xml, application/xml". An Authorization header in any casing keeps its
            // name but gets "***" as its value.
            return headers.Select(httpRequestHeader =>
                            string.Format(CultureInfo.InvariantCulture, "{0}: {1}",
                                httpRequestHeader.Key,
                                string.Equals(httpRequestHeader.Key, "Authorization", StringComparison.OrdinalIgnoreCase)
                                    ? "***"
                                    : string.Join(", ", httpRequestHeader.Value))).ToArray();
        }
    }

    public sealed class LoggingInfo
    {
        public string HttpMethod { get; set; }
        public string Uri { get; set; }
        public string BodyContent { get; set; }
        public IEnumerable<string> Headers { get; set; }
        /// <summary>
        /// Left at its default of 0 in request records.
        /// </summary>
        public HttpStatusCode StatusCode { get; set; }
    }
}
