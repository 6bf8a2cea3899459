// Stand-in for the device data service (devicedataservice/v1): associations of an app install
// with a web account, and the records, settings and pictures uploaded under an association.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace Telvimex.Stubs.WebServer
{
    public sealed class DeviceDataService
    {
        public const string BasePath = "/devicedataservice/v1/";
        private const string AssociationsPath = "accounts/this/associations";
        private const string ContentType = "application/vnd.telvimex.com-ac360web+xml";
        private static readonly XNamespace Ns = "http://www.telvimex.com/diagnostics/ac360web/devicedataservice/v1";

        private readonly object _lock = new object();
        private readonly IList<Account> _accounts;
        private readonly List<AssociationRecord> _associations = new List<AssociationRecord>();
        /// <summary>
        /// What was uploaded, per patient and path, in the order it came.
        /// </summary>
        private readonly Dictionary<string, List<Upload>> _uploads = new Dictionary<string, List<Upload>>();

        public DeviceDataService(IList<Account> accounts)
        {
            _accounts = accounts;
        }

        internal void Handle(HttpListenerContext context, string path)
        {
            var method = context.Request.HttpMethod;
            lock (_lock)
            {
                if (path == AssociationsPath && method == "POST")
                {
                    CreateAssociation(context);
                    return;
                }

                var credentials = LocalWebServer.BasicCredentials(context.Request);
                var association = credentials == null ? null : _associations.FirstOrDefault(a => a.UserName == credentials[0] && a.Secret == credentials[1]);
                if (association == null)
                {
                    LocalWebServer.Reply(context, HttpStatusCode.Unauthorized);
                }
                else if (path.StartsWith(AssociationsPath + "/", StringComparison.Ordinal))
                {
                    // An association's credentials reach only its own link.
                    if (path.Substring(AssociationsPath.Length + 1) != association.Id)
                    {
                        LocalWebServer.Reply(context, HttpStatusCode.NotFound);
                    }
                    else if (method == "GET")
                    {
                        LocalWebServer.Reply(context, HttpStatusCode.OK, ContentType, Xml(WithPatientData(association)));
                    }
                    else if (method == "DELETE")
                    {
                        _associations.Remove(association);
                        LocalWebServer.Reply(context, HttpStatusCode.NoContent);
                    }
                    else
                    {
                        LocalWebServer.Reply(context, HttpStatusCode.MethodNotAllowed);
                    }
                }
                else if (path.StartsWith("accounts/this/", StringComparison.Ordinal))
                {
                    HandleUpload(context, association.Account, path, method);
                }
                else
                {
                    LocalWebServer.Reply(context, HttpStatusCode.NotFound);
                }
            }
        }

        private void CreateAssociation(HttpListenerContext context)
        {
            var credentials = LocalWebServer.BasicCredentials(context.Request);
            var account = credentials == null ? null : _accounts.FirstOrDefault(a => a.UserName == credentials[0] && a.Password == credentials[1]);
            if (account == null)
            {
                LocalWebServer.Reply(context, HttpStatusCode.Unauthorized);
                return;
            }

            var body = XDocument.Parse(Encoding.UTF8.GetString(LocalWebServer.ReadBody(context.Request))).Root;
            if (body == null || body.Name != Ns + "Association")
            {
                LocalWebServer.Reply(context, HttpStatusCode.BadRequest);
                return;
            }
            var name = (string) body.Element(Ns + "AssociationName");
            if (_associations.Any(a => a.Account == account && (string) a.Body.Element(Ns + "AssociationName") == name))
            {
                LocalWebServer.Reply(context, HttpStatusCode.Conflict, null, null,
                    new Dictionary<string, string> { { "Error-Detail-Code", "AssociationNameAlreadyUsed" } });
                return;
            }

            var id = Guid.NewGuid().ToString("N");
            var association = new AssociationRecord
            {
                Id = id,
                UserName = "association-" + id,
                Secret = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N"),
                Account = account,
                Body = body
            };
            _associations.Add(association);

            var link = new Uri(context.Request.Url, BasePath + AssociationsPath + "/" + id).ToString();
            var access = new XElement(Ns + "AssociationAccess",
                new XElement(Ns + "AssociationId", id),
                new XElement(Ns + "AssociationCredentials",
                    new XElement(Ns + "AssociationUsername", association.UserName),
                    new XElement(Ns + "AssociationSecret", association.Secret)),
                new XElement(Ns + "Link", new XAttribute("href", link), new XAttribute("rel", "GetAssociation")),
                new XElement(Ns + "Link", new XAttribute("href", link), new XAttribute("rel", "DeleteAssociation")));
            LocalWebServer.Reply(context, HttpStatusCode.Created, ContentType, Xml(access),
                new Dictionary<string, string> { { "Location", link } });
        }

        /// <summary>
        /// The association as it was posted, with the account's patient in place of any sent.
        /// </summary>
        private static XElement WithPatientData(AssociationRecord association)
        {
            var result = new XElement(association.Body);
            result.Elements(Ns + "PatientData").Remove();
            var account = association.Account;
            var patient = new XElement(Ns + "PatientData", new XElement(Ns + "PatientGuid", account.PatientGuid));
            if (account.FirstName != null)
            {
                patient.Add(new XElement(Ns + "FirstName", account.FirstName));
            }
            if (account.LastName != null)
            {
                patient.Add(new XElement(Ns + "LastName", account.LastName));
            }
            if (account.UserName.Contains("@"))
            {
                patient.Add(new XElement(Ns + "EMailAddress", account.UserName));
            }
            result.Add(patient);
            return result;
        }

        /// <summary>
        /// POST adds to what the path holds, PUT replaces it, GET returns it: one upload as it
        /// came, several XML uploads inside one Uploads element.
        /// </summary>
        private void HandleUpload(HttpListenerContext context, Account account, string path, string method)
        {
            var key = account.PatientGuid + " " + path;
            List<Upload> uploads;
            _uploads.TryGetValue(key, out uploads);
            if (method == "POST" || method == "PUT")
            {
                if (uploads == null || method == "PUT")
                {
                    _uploads[key] = uploads = new List<Upload>();
                }
                uploads.Add(new Upload { ContentType = context.Request.ContentType, Body = LocalWebServer.ReadBody(context.Request) });
                LocalWebServer.Reply(context, method == "POST" ? HttpStatusCode.Created : HttpStatusCode.OK);
            }
            else if (method == "GET" && uploads != null)
            {
                if (uploads.Count == 1)
                {
                    LocalWebServer.Reply(context, HttpStatusCode.OK, uploads[0].ContentType, uploads[0].Body);
                }
                else
                {
                    var all = new XElement("Uploads", uploads.Select(u => XDocument.Parse(Encoding.UTF8.GetString(u.Body)).Root));
                    LocalWebServer.Reply(context, HttpStatusCode.OK, "application/xml", Xml(all));
                }
            }
            else
            {
                LocalWebServer.Reply(context, method == "GET" ? HttpStatusCode.NotFound : HttpStatusCode.MethodNotAllowed);
            }
        }

        private static byte[] Xml(XElement element)
        {
            return Encoding.UTF8.GetBytes(element.ToString(SaveOptions.DisableFormatting));
        }

        private sealed class AssociationRecord
        {
            public string Id;
            public string UserName;
            public string Secret;
            public Account Account;
            public XElement Body;
        }

        private sealed class Upload
        {
            public string ContentType;
            public byte[] Body;
        }
    }
}
