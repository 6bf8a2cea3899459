// Stand-in for the online service's front door: one HttpListener on the loopback address that
// hands each request to the device data service, the sign-in service or the object storage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Telvimex.Stubs.WebServer
{
    /// <summary>
    /// A web account the stand-in knows: its sign-in pair and the patient it holds data for.
    /// </summary>
    public sealed class Account
    {
        public Account(string userName, string password, string firstName = null, string lastName = null)
        {
            UserName = userName;
            Password = password;
            FirstName = firstName;
            LastName = lastName;
            PatientGuid = Guid.NewGuid().ToString("N");
        }

        public string UserName { get; }
        public string Password { get; }
        public string FirstName { get; }
        public string LastName { get; }
        public string PatientGuid { get; }

        /// <summary>
        /// The account's object storage bucket.
        /// </summary>
        public string Bucket => "telvimex-" + PatientGuid;

        /// <summary>
        /// Reads "user:password" or "user:password:first:last".
        /// </summary>
        public static Account Parse(string text)
        {
            var parts = text.Split(':');
            if (parts.Length != 2 && parts.Length != 4)
            {
                throw new FormatException("An account is user:password or user:password:first:last, not " + text);
            }
            return new Account(parts[0], parts[1], parts.Length == 4 ? parts[2] : null, parts.Length == 4 ? parts[3] : null);
        }
    }

    public sealed class LocalWebServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly IList<Account> _accounts;

        public LocalWebServer(int port, IEnumerable<Account> accounts)
        {
            _accounts = accounts.ToList();
            BaseAddress = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(BaseAddress);
            // The listener matches the Host header, and the configured addresses name localhost.
            _listener.Prefixes.Add("http://localhost:" + port + "/");
            DeviceData = new DeviceDataService(_accounts);
            SignIn = new SignInService(_accounts);
            Storage = new ObjectStorage(SignIn);
        }

        public string BaseAddress { get; }
        public DeviceDataService DeviceData { get; }
        public SignInService SignIn { get; }
        public ObjectStorage Storage { get; }

        public void Start()
        {
            _listener.Start();
            Task.Run(Listen);
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private async Task Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    // The listener was closed.
                    return;
                }
                var _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath;
            try
            {
                if (path.StartsWith(DeviceDataService.BasePath, StringComparison.Ordinal))
                {
                    DeviceData.Handle(context, path.Substring(DeviceDataService.BasePath.Length));
                }
                else if (SignIn.Serves(path))
                {
                    SignIn.Handle(context, path);
                }
                else
                {
                    // Object storage is addressed path-style: /bucket/key.
                    var slash = path.IndexOf('/', 1);
                    var bucket = slash > 0 ? path.Substring(1, slash - 1) : path.Substring(1);
                    if (_accounts.Any(a => a.Bucket == bucket))
                    {
                        Storage.Handle(context, bucket, slash > 0 ? Uri.UnescapeDataString(path.Substring(slash + 1)) : string.Empty);
                    }
                    else
                    {
                        // An unknown bucket gets a bare 404 here, where S3 answers with a
                        // NoSuchBucket error document.
                        Reply(context, HttpStatusCode.NotFound);
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(context.Request.HttpMethod + " " + path + ": " + e);
                try
                {
                    Reply(context, HttpStatusCode.InternalServerError, "text/plain", Encoding.UTF8.GetBytes(e.Message));
                }
                catch (Exception)
                {
                    // The reply was already under way.
                }
            }
        }

        internal static byte[] ReadBody(HttpListenerRequest request)
        {
            using (var memory = new MemoryStream())
            {
                request.InputStream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        /// <summary>
        /// The user and password of a Basic authorization header, or null.
        /// </summary>
        internal static string[] BasicCredentials(HttpListenerRequest request)
        {
            var header = request.Headers["Authorization"];
            if (header == null || !header.StartsWith("Basic ", StringComparison.Ordinal))
            {
                return null;
            }
            var pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
            var colon = pair.IndexOf(':');
            return colon < 0 ? null : new[] { pair.Substring(0, colon), pair.Substring(colon + 1) };
        }

        internal static void Reply(HttpListenerContext context, HttpStatusCode status, string contentType = null, byte[] body = null,
            IDictionary<string, string> headers = null)
        {
            var response = context.Response;
            response.StatusCode = (int) status;
            if (headers != null)
            {
                foreach (var header in headers)
                {
                    response.AddHeader(header.Key, header.Value);
                }
            }
            if (contentType != null)
            {
                response.ContentType = contentType;
            }
            if (body != null && context.Request.HttpMethod != "HEAD")
            {
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
            else if (body != null)
            {
                response.ContentLength64 = body.Length;
            }
            else
            {
                response.ContentLength64 = 0;
            }
            response.Close();
        }
    }
}
