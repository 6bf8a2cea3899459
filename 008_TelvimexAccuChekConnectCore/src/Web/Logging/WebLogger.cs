/*
 * Formats LoggingInfo records and exceptions as multi-line text and writes them through Logger
 * under the WebLogger type.
 */
using System;
using System.Linq;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.Core.Web.Logging
{
    public sealed class WebLogger
    {
        private static readonly String Header = "WEB REQUEST";
        private static readonly String Header2 = "WEB RESPONSE";
        private static readonly String Newline = Environment.NewLine;

        public void LogRequest(LoggingInfo requestInfo)
        {
            // Writes the header word, URI, method, one line per HTTP header, and the body, each on
            // its own line.
            Logger.Log<WebLogger>(String.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}",
                Newline, Header, requestInfo.Uri, requestInfo.HttpMethod,
                String.Join(Newline, requestInfo.Headers.ToArray()), requestInfo.BodyContent));
        }

        public void LogResponse(LoggingInfo responseInfo)
        {
            // The status line shows both the number and the name, for example "404 - NotFound".
            Logger.Log<WebLogger>(String.Format("{1}{0}{2}{0}{3} - {4}{0}{5}{0}{6}",
                Newline, Header2, responseInfo.Uri, (int) responseInfo.StatusCode, responseInfo.StatusCode,
                String.Join(Newline, responseInfo.Headers.ToArray()), responseInfo.BodyContent));
        }

        public void LogResponse(Exception exception)
        {
            Logger.Log<WebLogger>(String.Format("{1}{0}{2}", Newline, Header2, exception));
        }
    }
}
