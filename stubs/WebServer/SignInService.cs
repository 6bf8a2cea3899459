// Stand-in for the OpenID sign-in service and the token service behind it: a login form that
// accepts the accounts the server was started with, the code and refresh token exchange, and the
// exchange of an access token for short-lived object storage credentials.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Telvimex.Stubs.WebServer
{
    public sealed class SignInService
    {
        private const string AuthorizePath = "/oidc/authorize";
        private const string TokenPath = "/Gigya/oidc/token";
        private const string CredentialsPath = "/STS/v2/auth";
        private static readonly TimeSpan Lifetime = TimeSpan.FromHours(1);

        private readonly object _lock = new object();
        private readonly IList<Account> _accounts;
        private readonly Dictionary<string, Tuple<Account, string>> _codes = new Dictionary<string, Tuple<Account, string>>();
        private readonly Dictionary<string, Tuple<Account, DateTime>> _accessTokens = new Dictionary<string, Tuple<Account, DateTime>>();
        private readonly Dictionary<string, Account> _refreshTokens = new Dictionary<string, Account>();
        private readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>();

        public SignInService(IList<Account> accounts)
        {
            _accounts = accounts;
        }

        /// <summary>
        /// Object storage credentials handed out by the token service.
        /// </summary>
        public sealed class Session
        {
            public Account Account;
            public string AccessKeyId;
            public string SecretAccessKey;
            public string SessionToken;
            public DateTime Expiration;
        }

        internal bool Serves(string path)
        {
            return path == AuthorizePath || path == TokenPath || path == CredentialsPath;
        }

        internal Session FindSession(string accessKeyId)
        {
            lock (_lock)
            {
                Session session;
                return accessKeyId != null && _sessions.TryGetValue(accessKeyId, out session) ? session : null;
            }
        }

        internal void Handle(HttpListenerContext context, string path)
        {
            var method = context.Request.HttpMethod;
            lock (_lock)
            {
                if (path == AuthorizePath && method == "GET")
                {
                    // Only redirect_uri is read. client_id, response_type, scope and state are
                    // ignored here, unlike an OpenID Connect provider, which checks the client and
                    // its redirect address.
                    ShowLoginForm(context, context.Request.QueryString["redirect_uri"], null);
                }
                else if (path == AuthorizePath && method == "POST")
                {
                    Authorize(context);
                }
                else if (path == TokenPath && method == "POST")
                {
                    IssueTokens(context);
                }
                else if (path == CredentialsPath && method == "POST")
                {
                    IssueSession(context);
                }
                else
                {
                    LocalWebServer.Reply(context, HttpStatusCode.MethodNotAllowed);
                }
            }
        }

        private static void ShowLoginForm(HttpListenerContext context, string redirectUri, string error)
        {
            var page = "<html><body>" + (error == null ? string.Empty : "<p id=\"error\">" + WebUtility.HtmlEncode(error) + "</p>") +
                       "<form method=\"post\" action=\"" + AuthorizePath + "\">" +
                       "<input type=\"hidden\" name=\"redirect_uri\" value=\"" + WebUtility.HtmlEncode(redirectUri) + "\"/>" +
                       "<input name=\"username\"/><input type=\"password\" name=\"password\"/><input type=\"submit\"/>" +
                       "</form></body></html>";
            LocalWebServer.Reply(context, error == null ? HttpStatusCode.OK : HttpStatusCode.Unauthorized, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(page));
        }

        /// <summary>
        /// The login form's post: an accepted pair is sent back to the redirect address with a
        /// one-time code, any other gets the form again with an error.
        /// </summary>
        private void Authorize(HttpListenerContext context)
        {
            var form = System.Web.HttpUtility.ParseQueryString(Encoding.UTF8.GetString(LocalWebServer.ReadBody(context.Request)));
            var redirectUri = form["redirect_uri"];
            var account = _accounts.FirstOrDefault(a => a.UserName == form["username"] && a.Password == form["password"]);
            if (account == null || string.IsNullOrEmpty(redirectUri))
            {
                ShowLoginForm(context, redirectUri, "Invalid login ID or password.");
                return;
            }
            var code = NewToken();
            _codes[code] = Tuple.Create(account, redirectUri);
            // The redirect carries only the code, without the state value that OpenID Connect
            // sends back to the client when the request had one.
            var location = redirectUri + (redirectUri.Contains("?") ? "&" : "?") + "code=" + Uri.EscapeDataString(code);
            LocalWebServer.Reply(context, HttpStatusCode.Found, null, null, new Dictionary<string, string> { { "Location", location } });
        }

        /// <summary>
        /// Exchanges a code (once, for the redirect address it was issued to) or a refresh token
        /// for new tokens; anything else is an invalid grant.
        /// </summary>
        private void IssueTokens(HttpListenerContext context)
        {
            var request = JObject.Parse(Encoding.UTF8.GetString(LocalWebServer.ReadBody(context.Request)));
            var token = (string) request["token"];
            var tokenType = (string) request["tokenType"];
            Account account = null;
            Tuple<Account, string> code;
            if (tokenType == "CODE" && token != null && _codes.TryGetValue(token, out code) && code.Item2 == (string) request["redirectUri"])
            {
                _codes.Remove(token);
                account = code.Item1;
            }
            else if (tokenType == "REFRESH" && token != null && _refreshTokens.TryGetValue(token, out account))
            {
                _refreshTokens.Remove(token);
            }

            if (account == null)
            {
                ReplyJson(context, HttpStatusCode.BadRequest, new JObject { { "key", "invalid_grant" }, { "error_description", "The grant is invalid or was used." } });
                return;
            }

            var accessToken = NewToken();
            var refreshToken = NewToken();
            var expiry = DateTime.UtcNow + Lifetime;
            _accessTokens[accessToken] = Tuple.Create(account, expiry);
            _refreshTokens[refreshToken] = account;
            // The id_token is a random hex string, not the signed JWT an OpenID Connect provider
            // issues.
            ReplyJson(context, HttpStatusCode.OK, new JObject
            {
                { "access_token", accessToken },
                { "expires_in", (int) Lifetime.TotalSeconds },
                { "refresh_token", refreshToken },
                { "id_token", NewToken() },
                { "exp", new DateTimeOffset(expiry).ToUnixTimeMilliseconds() }
            });
        }

        /// <summary>
        /// Gives a bearer of a live access token credentials for its account's bucket.
        /// </summary>
        private void IssueSession(HttpListenerContext context)
        {
            var header = context.Request.Headers["Authorization"];
            Tuple<Account, DateTime> access = null;
            if (header == null || !header.StartsWith("Bearer ", StringComparison.Ordinal) ||
                !_accessTokens.TryGetValue(header.Substring(7).Trim(), out access) || access.Item2 < DateTime.UtcNow)
            {
                ReplyJson(context, HttpStatusCode.Unauthorized, new JObject { { "message", "The access token is missing, unknown or expired." } });
                return;
            }

            var account = access.Item1;
            var session = new Session
            {
                Account = account,
                AccessKeyId = "AKID" + NewToken().Substring(0, 16).ToUpperInvariant(),
                SecretAccessKey = NewToken(),
                SessionToken = NewToken(),
                Expiration = DateTime.UtcNow + Lifetime
            };
            _sessions[session.AccessKeyId] = session;
            ReplyJson(context, HttpStatusCode.OK, new JObject
            {
                {
                    "awsCredentials", new JObject
                    {
                        { "AccessKeyId", session.AccessKeyId },
                        { "SecretAccessKey", session.SecretAccessKey },
                        { "SessionToken", session.SessionToken },
                        { "Expiration", session.Expiration.ToString("o") }
                    }
                },
                // The region is the fourth field and the bucket the last, as the uploader reads them.
                { "awsResources", new JArray("arn:aws:s3:us-east-1:000000000000:" + account.Bucket) },
                { "fhirId", account.PatientGuid },
                { "gigyaId", account.UserName }
            });
        }

        private static void ReplyJson(HttpListenerContext context, HttpStatusCode status, JObject body)
        {
            LocalWebServer.Reply(context, status, "application/json", Encoding.UTF8.GetBytes(body.ToString(Formatting.None)));
        }

        private static string NewToken()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
