using System;
using System.Globalization;
using System.Net.Http;
using System.Text;
using Telvimex.AccuChekConnect.Core.Web.Model;

namespace Telvimex.AccuChekConnect.Core.Web
{
    /// <summary>
    /// <see cref="HttpRequestMessage"/> extensions.
    /// </summary>
    public static class HttpRequestMessageExt
    {
        /// <summary>
        /// The authorization format.
        /// </summary>
        private const string AuthorizationFormat = "{0}:{1}";

        /// <summary>
        /// Gets the user agent version prefix.
        /// </summary>
        /// <value>The user agent version prefix.</value>
        private static string UserAgentVersionPrefix { get; } = string.Empty;

        /// <summary>
        /// Method sets the User-Agent header in the request message
        /// </summary>
        /// <param name="requestMessage">Request message.</param>
        /// <param name="metadata">Metadata for the User-Agent header.</param>
        /// <returns>The HTTP request message.</returns>
        public static HttpRequestMessage WithUserAgent(this HttpRequestMessage requestMessage,
            IApplicationMetadata metadata)
        {
            // Clears any existing User-Agent values so the header holds only the one added below.
            requestMessage.Headers.UserAgent.Clear();
            // Format is class id, slash, prefix, version. With an empty prefix, class id "App" and
            // version "2.1" give "App/2.1".
            requestMessage.Headers.Add("User-Agent",
                string.Format(CultureInfo.InvariantCulture, "{0}/{1}{2}",
                    metadata.ClassId,
                    UserAgentVersionPrefix,
                    metadata.ApplicationVersion));

            return requestMessage;
        }
        /// <summary>
        /// Method sets the Accept header in the request message
        /// </summary>
        /// <param name="requestMessage">Request message.</param>
        /// <param name="acceptValue">Accept header value.</param>
        /// <returns>The HTTP request message.</returns>
        public static HttpRequestMessage WithAccept(this HttpRequestMessage requestMessage, string acceptValue)
        {
            // Headers.Add appends, so calling this twice sends two Accept values.
            requestMessage.Headers.Add("Accept", acceptValue);
            return requestMessage;
        }

        /// <summary>
        /// Method sets the authorization header using the user credentials
        /// </summary>
        /// <param name="requestMessage">Request message.</param>
        /// <param name="userCredentials">User credentials.</param>
        /// <returns>The HTTP request message.</returns>
        public static HttpRequestMessage WithAuthorization(this HttpRequestMessage requestMessage, UserCredentials userCredentials)
        {
            // Basic auth over "username:password" in UTF-8, then base64. For example "u:p" encodes
            // to "dTpw". A colon inside the username would make the split ambiguous on the server.
            requestMessage.Headers.Authorization =
                new System.Net.Http.Headers.AuthenticationHeaderValue(
                    "Basic",
                    Convert.ToBase64String(
                        Encoding.UTF8.GetBytes(
                            string.Format(CultureInfo.InvariantCulture, AuthorizationFormat, userCredentials.Username, userCredentials.Password))));

            return requestMessage;
        }

        /// <summary>
        /// Method sets the authorization header using the users association credentials
        /// </summary>
        /// <param name="requestMessage">Request message.</param>
        /// <param name="associationCredentials">Association Credentials.</param>
        /// <returns>The HTTP request message.</returns>
        public static HttpRequestMessage WithAuthorization(this HttpRequestMessage requestMessage, AssociationCredentials associationCredentials)
        {
            // Same Basic scheme, using the association username and secret; this replaces any
            // Authorization header already set.
            requestMessage.Headers.Authorization =
                new System.Net.Http.Headers.AuthenticationHeaderValue(
                    "Basic",
                    Convert.ToBase64String(
                        Encoding.UTF8.GetBytes(
                            string.Format(CultureInfo.InvariantCulture, AuthorizationFormat,
                            associationCredentials.AssociationUsername,
                            associationCredentials.AssociationSecret))));

            return requestMessage;
        }
    }
}
