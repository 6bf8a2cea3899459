/*
 * Converts an HTTP response into a RequestResult for the web client. A successful response either
 * becomes a bare success or has its XML body deserialized into the requested type. A 503 becomes a
 * retry result whose delay comes from Retry-After. Every other failure goes to an error
 * translator: the general ResponseErrorTransformer or, for data uploads, SendDataErrorTransformer.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    using System;
    using System.IO;
    using System.Net.Http;
    using System.Xml;
    using System.Xml.Serialization;
    using Telvimex.AccuChekConnect.Core.Web.Model;

    public sealed class ResponseMessageTransformer
    {
        private readonly SendDataErrorTransformer _sendDataErrorTransformer = new SendDataErrorTransformer();
        private readonly ResponseErrorTransformer _responseErrorTransformer = new ResponseErrorTransformer();

        public RequestResult<TContent> Transform<TContent>(HttpResponseMessage responseMessage)
        {
            return InternalTransform<TContent>(responseMessage, _responseErrorTransformer.TransformError);
        }

        public RequestResult Transform(HttpResponseMessage responseMessage)
        {
            return InternalTransform(responseMessage, _responseErrorTransformer.TransformError);
        }

        public RequestResult TransformSendData(HttpResponseMessage responseMessage)
        {
            return InternalTransform(responseMessage, _sendDataErrorTransformer.TransformError);
        }

        public RequestResult<Association> TransformGetAssociation(HttpResponseMessage responseMessage)
        {
            var requestResult = Transform<Association>(responseMessage);
            // A 404 on an association lookup is reported as success, so a missing association
            // reads as Succeeded with a null ResponseValue.
            return requestResult.Id == ResponseId.NotFound ? new RequestResult<Association>(null) : requestResult;
        }

        private RequestResult<T> InternalTransform<T>(HttpResponseMessage responseMessage, Func<HttpResponseMessage, ResponseId> translateErrorFunc)
        {
            RequestResult<T> result;
            if (responseMessage.IsSuccessStatusCode)
            {
                // Reads the body by blocking on the async read, then deserializes with DTD
                // processing prohibited. A body that is not valid XML for T makes the serializer
                // throw, and nothing here catches that exception.
                using (var sr = new StringReader(responseMessage.Content.ReadAsStringAsync().Result))
                using (var xr = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }))
                {
                    var ser = new XmlSerializer(typeof(T));
                    result = new RequestResult<T>((T)ser.Deserialize(xr));
                }
            }
            else
            {
                // 503 is checked before the translator, so it yields Retry whichever translator
                // was passed in.
                if (responseMessage.StatusCode == System.Net.HttpStatusCode.ServiceUnavailable)
                    return RequestResult<T>.UnavailableWithRetry(GetRetryDelay(responseMessage));

                return RequestResult<T>.Error(translateErrorFunc(responseMessage));
            }

            return result;
        }

        private RequestResult InternalTransform(
            HttpResponseMessage responseMessage,
            Func<HttpResponseMessage, ResponseId> translateErrorFunc)
        {
            if (responseMessage.IsSuccessStatusCode)
                return RequestResult.Success();

            if (responseMessage.StatusCode == System.Net.HttpStatusCode.ServiceUnavailable)
                return RequestResult.UnavailableWithRetry(GetRetryDelay(responseMessage));

            return RequestResult.Error(translateErrorFunc(responseMessage));
        }

        /// <summary>
        /// Prefers a Retry-After delta, then a date measured against now and clamped at zero, and
        /// otherwise returns zero. For example, Retry-After: 120 gives two minutes, and a date 30
        /// seconds in the past gives zero.
        /// </summary>
        private static TimeSpan GetRetryDelay(HttpResponseMessage responseMessage)
        {
            var retryAfter = responseMessage.Headers.RetryAfter;
            if (retryAfter != null && retryAfter.Delta.HasValue)
                return retryAfter.Delta.Value;
            if (retryAfter != null && retryAfter.Date.HasValue)
            {
                var wait = retryAfter.Date.Value - DateTimeOffset.UtcNow;
                return wait > TimeSpan.Zero ? wait : TimeSpan.Zero;
            }
            return TimeSpan.Zero;
        }
    }
}
