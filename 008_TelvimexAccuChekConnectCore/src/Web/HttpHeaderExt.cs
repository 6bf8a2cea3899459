/*
 * Adds a null-tolerant check for whether a content type header is exactly
 * application/octet-stream.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    using System.Net.Http.Headers;

    public static class HttpHeaderExt
    {
        public static bool IsOctetStream(this MediaTypeHeaderValue header)
        {
            return header != null && "application/octet-stream" == header.MediaType;
        }
    }
}
