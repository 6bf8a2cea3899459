// Stand-in for the S3 object storage the picture and report uploads go to: path-style
// PUT, HEAD and GET of objects in the accounts' buckets, for holders of the sign-in service's
// session credentials.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace Telvimex.Stubs.WebServer
{
    public sealed class ObjectStorage
    {
        private readonly object _lock = new object();
        private readonly SignInService _signIn;
        private readonly Dictionary<string, StoredObject> _objects = new Dictionary<string, StoredObject>();

        public ObjectStorage(SignInService signIn)
        {
            _signIn = signIn;
        }

        private sealed class StoredObject
        {
            public byte[] Data;
            public string ContentType;
            public string ETag;
            public DateTime LastModified;
            public Dictionary<string, string> Headers;
        }

        internal void Handle(HttpListenerContext context, string bucket, string key)
        {
            var request = context.Request;
            // The signature itself is not checked: the key id and session token must be ones the
            // token service issued for this bucket, and still live.
            var session = _signIn.FindSession(AccessKeyId(request));
            if (session == null)
            {
                Error(context, HttpStatusCode.Forbidden, "InvalidAccessKeyId", "The access key id is not known.");
                return;
            }
            if (request.Headers["x-amz-security-token"] != session.SessionToken)
            {
                Error(context, HttpStatusCode.Forbidden, "InvalidToken", "The session token is missing or wrong.");
                return;
            }
            if (session.Expiration < DateTime.UtcNow)
            {
                Error(context, HttpStatusCode.BadRequest, "ExpiredToken", "The provided token has expired.");
                return;
            }
            if (session.Account.Bucket != bucket)
            {
                Error(context, HttpStatusCode.Forbidden, "AccessDenied", "Access Denied");
                return;
            }

            var name = bucket + "/" + key;
            lock (_lock)
            {
                StoredObject stored;
                // Only PUT, GET and HEAD are served. S3 also takes DELETE, and it answers a Range
                // header with part of the object, while here the whole object is always sent.
                switch (request.HttpMethod)
                {
                    case "PUT":
                        stored = Store(request);
                        _objects[name] = stored;
                        LocalWebServer.Reply(context, HttpStatusCode.OK, null, null, new Dictionary<string, string> { { "ETag", stored.ETag } });
                        break;
                    case "GET":
                    case "HEAD":
                        if (!_objects.TryGetValue(name, out stored))
                        {
                            Error(context, HttpStatusCode.NotFound, "NoSuchKey", "The specified key does not exist.");
                            break;
                        }
                        var headers = new Dictionary<string, string>(stored.Headers)
                        {
                            { "ETag", stored.ETag },
                            { "Last-Modified", stored.LastModified.ToString("R", CultureInfo.InvariantCulture) }
                        };
                        LocalWebServer.Reply(context, HttpStatusCode.OK, stored.ContentType, stored.Data, headers);
                        break;
                    default:
                        Error(context, HttpStatusCode.MethodNotAllowed, "MethodNotAllowed", "The method is not allowed here.");
                        break;
                }
            }
        }

        private static StoredObject Store(HttpListenerRequest request)
        {
            // A Content-MD5 header is not checked, where S3 rejects a body that does not match it
            // with BadDigest.
            var data = LocalWebServer.ReadBody(request);
            if ((request.Headers["x-amz-content-sha256"] ?? string.Empty).StartsWith("STREAMING-", StringComparison.Ordinal) ||
                (request.Headers["Content-Encoding"] ?? string.Empty).Contains("aws-chunked"))
            {
                // Any chunk signatures in the extensions are dropped unread, where S3 checks each
                // one.
                data = Unchunk(data);
            }
            // Metadata and encryption settings come back on GET and HEAD as they were sent.
            var headers = request.Headers.AllKeys
                .Where(h => h.StartsWith("x-amz-meta-", StringComparison.OrdinalIgnoreCase) ||
                            h.StartsWith("x-amz-server-side-encryption", StringComparison.OrdinalIgnoreCase))
                .ToDictionary(h => h.ToLowerInvariant(), h => request.Headers[h]);
            using (var md5 = MD5.Create())
            {
                return new StoredObject
                {
                    Data = data,
                    ContentType = request.ContentType ?? "binary/octet-stream",
                    ETag = "\"" + Convert.ToHexString(md5.ComputeHash(data)).ToLowerInvariant() + "\"",
                    LastModified = DateTime.UtcNow,
                    Headers = headers
                };
            }
        }

        /// <summary>
        /// Reads an aws-chunked body: "size-in-hex[;extensions]\r\n", the data, "\r\n", up to a
        /// chunk of size 0, after which only trailers follow.
        /// </summary>
        private static byte[] Unchunk(byte[] body)
        {
            using (var data = new MemoryStream())
            {
                var position = 0;
                while (position < body.Length)
                {
                    var lineEnd = IndexOfLineEnd(body, position);
                    var line = Encoding.ASCII.GetString(body, position, lineEnd - position);
                    var size = int.Parse(line.Split(';')[0].Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                    if (size == 0)
                    {
                        break;
                    }
                    data.Write(body, lineEnd + 2, size);
                    position = lineEnd + 2 + size + 2;
                }
                return data.ToArray();
            }
        }

        private static int IndexOfLineEnd(byte[] body, int start)
        {
            for (var i = start; i + 1 < body.Length; i++)
            {
                if (body[i] == '\r' && body[i + 1] == '\n')
                {
                    return i;
                }
            }
            throw new FormatException("A chunk header does not end.");
        }

        /// <summary>
        /// The key id from "AWS4-HMAC-SHA256 Credential=KEYID/date/region/s3/aws4_request, ...".
        /// </summary>
        private static string AccessKeyId(HttpListenerRequest request)
        {
            var header = request.Headers["Authorization"] ?? string.Empty;
            var start = header.IndexOf("Credential=", StringComparison.Ordinal);
            if (start < 0)
            {
                return null;
            }
            start += "Credential=".Length;
            var end = header.IndexOf('/', start);
            return end < 0 ? null : header.Substring(start, end - start);
        }

        private static void Error(HttpListenerContext context, HttpStatusCode status, string code, string message)
        {
            var body = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Error><Code>" + code + "</Code><Message>" +
                       WebUtility.HtmlEncode(message) + "</Message></Error>";
            LocalWebServer.Reply(context, status, "application/xml", Encoding.UTF8.GetBytes(body));
        }
    }
}
