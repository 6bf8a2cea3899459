/*
 * Concrete response that stores a status code, a message and a copy of the received headers. The
 * code starts as Success (200) and the message as an empty string, so an untouched response
 * reports success. GetResponseString turns the code into fixed text.
 */
using System.Collections.Generic;
using System.Linq;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Core.Web.Api
{
    public class TelvimexWebResponse : WebResponse
    {
        private int _responseCode = Success;
        private string _responseMessage = string.Empty;
        private readonly IDictionary<string, IEnumerable<string>> _headers;

        public TelvimexWebResponse()
        {
            _headers = new Dictionary<string, IEnumerable<string>>();
        }

        public virtual string GetResponseMessage()
        {
            return _responseMessage;
        }

        public virtual void SetResponseMessage(string responseMessage)
        {
            _responseMessage = responseMessage;
        }

        public override int GetResponseCode()
        {
            return _responseCode;
        }

        public virtual void SetResponseCode(int responseCode)
        {
            _responseCode = responseCode;
        }

        public virtual void SetHeaders(IDictionary<string, IList<string>> headers)
        {
            // Only keys that are not null are copied, and each list is copied to an array, so
            // later changes to the caller's lists are not seen. A key already stored makes
            // Dictionary.Add throw ArgumentException, and a null headers argument throws
            // NullReferenceException.
            headers.Keys.Where(h => h != null).ToList().ForEach(x => _headers.Add(x, headers[x].ToArray()));
        }

        public override string GetResponseString()
        {
            // Codes not listed here, such as 400, give "Unknown". The values 2 and 3 name
            // association conditions and share the number space with the HTTP codes.
            switch (_responseCode)
            {
                case Created: return "Created";
                case ServiceUnavailable: return "Service Unavailable";
                case InternalServerError: return "Internal Server Error";
                case NotFound: return "Not Found";
                case NoContent: return "No Content";
                case AssociationAlreadyExits: return "Association already exists";
                case AssociationNameAlreadyUsed: return "Association name already used";
                case Success: return "Success";
                case EntityTooLarge:return "Request Entity Too Large";
                default: return "Unknown";
            }
        }
    }
}
