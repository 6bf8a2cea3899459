/*
 * Turns a failed HTTP response into a ResponseId from its status code and, for some codes, the
 * Error-Detail-Code header. TransformError picks a branch by status. For 403, 409 and 406 it reads
 * the header's first value through GetErrorDetail. Any status or detail code without a mapping
 * becomes UnknownError.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;

    internal class ResponseErrorTransformer
    {
        public ResponseErrorTransformer()
        {
            // Server detail codes for 403 and 409 responses; InsufficientPrivileges is the one key
            // whose ResponseId has a different name.
            _errorDetailCodeMappings = new Dictionary<string, ResponseId>
            {
                {"AssociationNameAlreadyUsed", ResponseId.AssociationNameAlreadyUsed},
                {"AssociationAlreadyExists", ResponseId.AssociationAlreadyExists},
                {"InsufficientPrivileges", ResponseId.InvalidPermissions},
                {"WrongAccountType", ResponseId.WrongAccountType},
                {"AccountClosed", ResponseId.AccountClosed},
                {"AccountPending", ResponseId.AccountPending}
            };
        }

        /// <summary>
        /// Virtual so the mapping can be overridden. A 503 never reaches this method through
        /// ResponseMessageTransformer, which turns it into a retry result first.
        /// </summary>
        internal virtual ResponseId TransformError(HttpResponseMessage responseMessage)
        {
            switch (responseMessage.StatusCode)
            {
                case System.Net.HttpStatusCode.Unauthorized:
                    return ResponseId.InvalidUserCredentials;

                case System.Net.HttpStatusCode.NotFound:
                    return ResponseId.NotFound;

                case System.Net.HttpStatusCode.NotAcceptable:
                    return LookupClientVersionError(responseMessage);

                case System.Net.HttpStatusCode.Forbidden:
                case System.Net.HttpStatusCode.Conflict:
                    return LookupErrorDetailCode(responseMessage);
            }

            return ResponseId.UnknownError;
        }

        private ResponseId LookupErrorDetailCode(HttpResponseMessage responseMessage)
        {
            var errorDetailCode = GetErrorDetail(responseMessage);
            // Keys match with the dictionary's default case-sensitive comparer, so a header value
            // of accountclosed maps to UnknownError.
            return _errorDetailCodeMappings.ContainsKey(errorDetailCode) ? _errorDetailCodeMappings[errorDetailCode] : ResponseId.UnknownError;
        }

        private ResponseId LookupClientVersionError(HttpResponseMessage responseMessage)
        {
            switch (GetErrorDetail(responseMessage))
            {
                case UnsupportedClientErrorDetail:
                    return ResponseId.UnsupportedClient;
                case UnsupportedVersionErrorDetail:
                    // A version rejection becomes UpdateRequired only when the response also
                    // carries a Link header; without one, the client is treated as unsupported
                    // outright.
                    return responseMessage.Headers.Contains(LinkHeader) ? ResponseId.UpdateRequired : ResponseId.UnsupportedClient;
            }

            return ResponseId.UnknownError;
        }

        private static string GetErrorDetail(HttpResponseMessage responseMessage)
        {
            // An absent header or an empty value list yields an empty string, which no mapping
            // matches, so the lookup falls back to UnknownError.
            IEnumerable<string> errorDetailHeader;
            if (!responseMessage.Headers.TryGetValues(ErrorDetailHeader, out errorDetailHeader))
            {
                return string.Empty;
            }

            return errorDetailHeader.FirstOrDefault() ?? string.Empty;
        }

        private readonly Dictionary<string, ResponseId> _errorDetailCodeMappings;

        private const string LinkHeader = "Link";
        private const string ErrorDetailHeader = "Error-Detail-Code";
        private const string UnsupportedClientErrorDetail = "UnsupportedClient";
        private const string UnsupportedVersionErrorDetail = "UnsupportedClientSoftwareVersion";
    }
}
