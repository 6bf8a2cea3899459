/*
 * Maps HTTP 500 and 400 responses to a send-data request onto ResponseId.InvalidCdf, and leaves
 * every other status to the base transformer.
 */
using System.Net;
using System.Net.Http;
using Telvimex.AccuChekConnect.Core.Web.Client;

namespace Telvimex.AccuChekConnect.Core.Web
{
    internal sealed class SendDataErrorTransformer : ResponseErrorTransformer
    {
        internal override ResponseId TransformError(HttpResponseMessage responseMessage)
        {
            if (responseMessage.StatusCode == HttpStatusCode.InternalServerError || responseMessage.StatusCode == HttpStatusCode.BadRequest)
            {
                return ResponseId.InvalidCdf;
            }
            return base.TransformError(responseMessage);
        }
    }
}
