/*
 * Runs the OpenID sign-in: an authorization code is exchanged for a token response, that access
 * token is exchanged for STS credentials, the upload agent backend is switched, and a callback
 * receives both results. Refresh follows the same path with a refresh token, reporting its result
 * as messages on the messenger hub rather than through a callback. All hosts, keys and client
 * values are read from the user settings at the time of each call, so changing a setting takes
 * effect on the next request.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Web.Model;
using TinyMessenger;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.Core.Web
    {
    public class OpenIdLoginManager
    {
        private readonly WebAuthBackendManager _webAuthBackendManager;
        private readonly ITinyMessengerHub _tinyMessengerHub;
        private readonly IUserSettings _userSettings;

        public string ApiKey
        {
            get { return _userSettings.OpenIdApiKey; }
        }

        /// <summary>
        /// Puts the access host, the authorize path, and the api key, client id and redirect URI as
        /// query parameters into one URL.
        /// </summary>
        public string InitialLoginUrl
            {
            get
        {
            return HostUri(_userSettings.OpenIdHostAccessUri) + "/oidc/authorize"
                + "?apiKey=" + _userSettings.OpenIdApiKey
                + "&client_id=" + _userSettings.OpenIdClientId
                + "&redirect_uri=" + _userSettings.OpenIdRedirectUri;
        }
        }

        public string RedirectUri
        {
            get { return _userSettings.OpenIdRedirectUri; }
        }
        
        /// <summary>
        /// A bare host is reached over https; a host setting that names its scheme keeps it.
        /// </summary>
        private static string HostUri(string host)
        {
            return host.Contains("://") ? host : "https://" + host;
        }

        public OpenIdLoginManager(WebAuthBackendManager webAuthBackendManager, ITinyMessengerHub tinyMessengerHub, IUserSettings userSettings)
        {
            _webAuthBackendManager = webAuthBackendManager;
            _tinyMessengerHub = tinyMessengerHub;
            _userSettings = userSettings;
        }

        /// <summary>
        /// The token response is deserialized without checking the HTTP status; the awaited STS
        /// step makes any failure there reach the caller.
        /// </summary>
        public async Task LoginWithToken(string accessCode, Action<OpenIdCredentials> successCallback)
        {
            using (var client = new HttpClient())
            {
                // The JSON body is assembled by string concatenation, with tokenType CODE marking
                // a first-time code exchange.
                var stringPayload =
                    "{\"token\":\"" + accessCode +
                    "\",\"tokenType\":\"CODE\",\"redirectUri\":\"" + _userSettings.OpenIdRedirectUri +
                    "\",\"apiKey\":\"" + _userSettings.OpenIdApiKey + "\"}";
                var httpContent = new StringContent(stringPayload, Encoding.UTF8, "application/json");

                var response =
                    await
                    client.PostAsync(HostUri(_userSettings.OpenIdHostApiManagerUri) + "/Gigya/oidc/token",
                        httpContent).ConfigureAwait(false);
                var responseData =
                    await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                TokenResponse tokenResponse = JsonConvert.DeserializeObject<TokenResponse>(responseData);
                await AcquireStsToken(tokenResponse, successCallback);
            }
        }

        /// <summary>
        /// Posts with tokenType REFRESH. On a success status it fetches STS credentials and
        /// publishes REFRESH_SUCCESS, dropping the credentials the callback receives.
        /// </summary>
        public async Task RefreshWithToken(string accessCode)
        {
            using (var client = new HttpClient())
            {
                var stringPayload =
                    "{\"token\":\"" + accessCode +
                    "\",\"tokenType\":\"REFRESH\",\"redirectUri\":\"" + _userSettings.OpenIdRedirectUri +
                    "\",\"apiKey\":\"" + _userSettings.OpenIdApiKey + "\"}";
                var httpContent = new StringContent(stringPayload, Encoding.UTF8, "application/json");

                var response = await client.PostAsync(HostUri(_userSettings.OpenIdHostApiManagerUri) + "/Gigya/oidc/token",
                    httpContent).ConfigureAwait(false);
                var responseData = await response.Content.ReadAsStringAsync();

                if (response.IsSuccessStatusCode)
                {
                    TokenResponse tokenResponse = JsonConvert.DeserializeObject<TokenResponse>(responseData);
                    await
                        AcquireStsToken(tokenResponse,
                            (OpenIdCredentials openIdCredentials) => { _tinyMessengerHub.Publish(new AuthenticationStateMessage(this, AuthenticationStateAction.REFRESH_SUCCESS)); });
                }
                else
                {
                    // On an error status, REFRESH_FAILURE is published only when the body's "key"
                    // is "invalid_grant"; other errors publish nothing. A body that is not a JSON
                    // object makes JObject.Parse throw.
                    JObject jsonResponse = JObject.Parse(responseData);
                    if ((jsonResponse["key"]!= null) && "invalid_grant".Equals(jsonResponse["key"].ToString()))
                    {
                        _tinyMessengerHub.Publish(new AuthenticationStateMessage(this, AuthenticationStateAction.REFRESH_FAILURE));
                    }
                }                
            }
        }

        /// <summary>
        /// Sends the access token as a bearer token, with the api key and client id and secret as
        /// headers, and posts no body.
        /// </summary>
        private async Task AcquireStsToken(TokenResponse tokenResponse, Action<OpenIdCredentials> successCallback)
            {
            var stsToken = tokenResponse.AccessToken;
            using (var client = new HttpClient())
                {
                client.DefaultRequestHeaders.Add("ApiKey", _userSettings.OpenIdApiKey);
                client.DefaultRequestHeaders.Add("Authorization",
                    "Bearer " + stsToken);
                client.DefaultRequestHeaders.Add("client_id", _userSettings.AwsCredentialClientId);
                client.DefaultRequestHeaders.Add("client_secret", _userSettings.AwsCredentialClientSecret);

                var response =
                    await
                        client.PostAsync(HostUri(_userSettings.OpenIdHostApiManagerUri) + "/STS/v2/auth",
                            null).ConfigureAwait(false);
                var responseData = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                // A status outside 2xx throws HttpRequestException here, before the backend switch
                // and the callback, so neither happens on failure.
                response.EnsureSuccessStatusCode();

                StsCredentialsResponse stsCredentialsResponse =
                    JsonConvert.DeserializeObject<StsCredentialsResponse>(responseData);
                // The backend is switched before the callback runs, so the callback already sees
                // the new upload agent selected.
                _webAuthBackendManager.UpdateWebUploadAgent(WebAuthBackend.SmartPixOnlineWebUploadAgent);
                var openIdCredentials = new OpenIdCredentials
                    {
                    TokenResponse = tokenResponse,
                    StsCredentialsResponse = stsCredentialsResponse
                };
                successCallback(openIdCredentials);
                }
            }    
    }

    }
