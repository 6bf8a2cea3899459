/*
 * Runs the app's web code against a local web server on a loopback port, with the core classes
 * wired into an Autofac container and the platform services replaced by proxy doubles. xUnit
 * builds a new instance for each test, so the constructor gives every test its own server,
 * temporary SQLite file and container, and Dispose tears them down. The tests sign in through
 * IWebAssociationManager, save a logbook entry and queue a WebRecord for it, and run an upload
 * agent's ManageWebRecordQueue. They then check that the queue emptied and query the server over
 * HTTP to see what it holds. The OpenID test also posts the browser's sign-in form itself and
 * reads the upload back through the S3 client.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Autofac;
using Autofac.Features.ResolveAnything;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Platform;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Core.Web;
using Telvimex.AccuChekConnect.Core.Web.Api;
using Telvimex.AccuChekConnect.Core.Web.Model;
using Telvimex.PclSupport;
using Telvimex.Stubs.WebServer;
using Telvimex.Tests.Core;
using TinyMessenger;
using Xunit;

namespace Telvimex.Tests.Web
{
    /// <summary>
    /// The web jobs of part 008 against the stand-in service, started on a free loopback port and
    /// named by the settings the code reads.
    /// </summary>
    public class WebServiceTests : IDisposable
    {
        /// <summary>
        /// The only account given to the server. Its UserName and Password drive the sign-ins, and
        /// its PatientGuid and Bucket are what the tests expect the server to report.
        /// </summary>
        private readonly Account _account = new Account("ann@example.org", "s3cret", "Ann", "Berg");
        private readonly LocalWebServer _server;
        /// <summary>
        /// A new GUID names the file, so each test gets a separate database that Dispose can
        /// delete.
        /// </summary>
        private readonly string _databasePath = Path.Combine(Path.GetTempPath(), "web-" + Guid.NewGuid() + ".db3");
        private readonly CachingConnectionFactory _connections;
        private readonly IContainer _container;
        /// <summary>
        /// The redirect address put into the settings and posted with the login form.
        /// AuthorizeInBrowser takes a code only from a redirect that starts with it.
        /// </summary>
        private const string RedirectUri = "http://localhost/oidc/callback";

        public WebServiceTests()
        {
            // The server is started first so that its BaseAddress can fill the settings below.
            _server = new LocalWebServer(FreePort(), new[] { _account });
            _server.Start();
            // The caching factory wraps the plain factory over the temp file and is registered as
            // an instance, so every repository shares it. CreateTables builds the schema before
            // any test saves.
            _connections = new CachingConnectionFactory(new DatabaseConnectionFactory(new DatabaseConfig(_databasePath, null)));
            new DatabaseInitialize(_connections).CreateTables();

            // WebUrl keeps the base address as it is, while the two OpenID hosts get it with the
            // trailing slash trimmed.
            var settings = SettingsDouble.Create(new Dictionary<string, object>
            {
                { "WebUrl", _server.BaseAddress },
                { "OpenIdHostAccessUri", _server.BaseAddress.TrimEnd('/') },
                { "OpenIdHostApiManagerUri", _server.BaseAddress.TrimEnd('/') },
                { "OpenIdRedirectUri", RedirectUri },
                { "OpenIdApiKey", "local-api-key" }
            });
            // The object storage client takes its address from the SDK's own endpoint setting.
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL_S3", _server.BaseAddress);
            // Every core type with a public constructor is registered against its interfaces.
            // GetConstructors returns only public constructors, so types without one are left out.
            var builder = new ContainerBuilder();
            // The part's classes stand for their interfaces, as the app's container joins them;
            // the platform's part comes from doubles.
            builder.RegisterAssemblyTypes(typeof(WebStore).Assembly)
                .Where(t => t.Namespace != null && t.Namespace.StartsWith("Telvimex.AccuChekConnect.Core", StringComparison.Ordinal) && t.GetConstructors().Length > 0)
                .AsImplementedInterfaces();
            // Autofac uses the last registration for a service, so these single-instance
            // registrations replace the scan's ones. As a result, the association one resolve
            // creates is the one that later resolves, such as the upload agents, see.
            builder.RegisterType<WebStore>().As<IWebStore>().SingleInstance();
            builder.RegisterType<WebAssociationManager>().As<IWebAssociationManager>().SingleInstance();
            builder.RegisterType<WebAuthBackendManager>().AsSelf().As<IWebAuthBackendManager>().SingleInstance();
            // A single message hub for the whole container.
            builder.Register(c => new TinyMessengerHub()).As<ITinyMessengerHub>().SingleInstance();
            builder.RegisterInstance(_connections).As<IDatabaseConnectionFactory>();
            builder.RegisterInstance(settings).As<IUserSettings>();
            builder.RegisterInstance(Double<IUserSettingsStorage>()).As<IUserSettingsStorage>();
            // Each double is seeded with fixed name/value pairs, here the install and device
            // identifiers.
            builder.RegisterInstance(Double<IApplicationMetadata>(("ClassId", "App"), ("ApplicationVersion", "1.0"), ("AppInstallUniqueId", "install-1"), ("DeviceOID", "oid-1")))
                .As<IApplicationMetadata>();
            builder.RegisterInstance(Double<IEventTracker>()).As<IEventTracker>();
            builder.RegisterInstance(Double<IPictureHelper>()).As<IPictureHelper>();
            // The network double reports Wifi.
            builder.RegisterInstance(Double<INetworkMonitor>(("GetStatus", NetworkStatus.Wifi))).As<INetworkMonitor>();
            // GetRoot returns 1.2.3, the root the picture test later puts into the SendPicture
            // route.
            builder.RegisterInstance(Double<ICdfRootProvider>(("GetRoot", "1.2.3"))).As<ICdfRootProvider>();
            // Display units are mmol/L, matching the Bg values the tests build.
            builder.RegisterInstance(Double<IDisplayUnits>(("BgUnit", BloodGlucoseUnit.Mmoll))).As<IDisplayUnits>();
            // Lets the tests resolve concrete classes such as WebRecordRepository and the upload
            // agents, which the scan registered only by their interfaces.
            builder.RegisterSource(new AnyConcreteTypeNotAlreadyRegisteredSource());
            _container = builder.Build();
            // Code that resolves through the static AppContainer sees this container; Dispose sets
            // it back to null.
            AppContainer.Instance = _container;
        }

        [Fact]
        public void SignInAssociatesThePatientTheServerHoldsAndDeletesTheLink()
        {
            // The manager is a single instance, so HasAssociation and Association reflect the
            // calls made on it here.
            var manager = _container.Resolve<IWebAssociationManager>();

            Assert.Equal(CreateAssociationResult.Success, manager.CreateAssociationAsync(_account.UserName, _account.Password, AccountActivationCode.None).Result);
            Assert.True(manager.HasAssociation);
            Assert.Equal(_account.PatientGuid, manager.Association.PatientGUID);
            // The credentials are kept before the delete, since the manager holds no association
            // afterwards.
            var credentials = manager.Association.ServerCredentials;

            Assert.Equal(DeleteAssociationResult.Success, manager.DeleteCurrentAssociationAsync().Result);
            Assert.False(manager.HasAssociation);
            // A GET with the old credentials now answers 401, showing that the delete reached the
            // server and not only the local state.
            Assert.Equal(HttpStatusCode.Unauthorized, Get(credentials.GetAssociationLink.ToString(), credentials).StatusCode);
        }

        [Fact]
        public void SignInTheServerRefusesEndsAsInvalidCredentials()
        {
            var manager = _container.Resolve<IWebAssociationManager>();

            // A wrong password is refused by the server, which maps to InvalidCredentials with no
            // association stored.
            Assert.Equal(CreateAssociationResult.InvalidCredentials, manager.CreateAssociationAsync(_account.UserName, "wrong", AccountActivationCode.None).Result);
            Assert.False(manager.HasAssociation);
        }

        [Fact]
        public void QueuedLogbookEntryIsUploadedAndTheServerHoldsIt()
        {
            var manager = _container.Resolve<IWebAssociationManager>();
            // The association's credentials are also what the final GET uses to read the server's
            // data.
            Assert.Equal(CreateAssociationResult.Success, manager.CreateAssociationAsync(_account.UserName, _account.Password, AccountActivationCode.None).Result);
            // Sets 7.4 mmol/L through the object initializer on the entry's existing BgValue.
            var entry = new LogBookEntry(_container.Resolve<IDisplayUnits>()) { BgValue = { DomainValue = new Bg(7.4m, BloodGlucoseUnit.Mmoll) } };
            _container.Resolve<ILogBookEntryRepository>().Save(entry);
            var queue = _container.Resolve<WebRecordRepository>();
            // The queue row names the entry by its Uuid, with operation New.
            queue.Save(new WebRecord(WebRecord.EntryType.LogBookEntry, entry.Uuid, WebRecord.OperationType.New));

            // Processes the queue synchronously before the assertions run.
            _container.Resolve<BrideZaWebUploadAgent>().ManageWebRecordQueue();

            Assert.True(queue.IsEmpty());
            // The server's patient data, fetched with Basic auth, must contain the entry's Uuid.
            var held = Get(_server.BaseAddress + "devicedataservice/v1/accounts/this/patient/data", manager.Association.ServerCredentials);
            Assert.Equal(HttpStatusCode.OK, held.StatusCode);
            Assert.Contains(entry.Uuid, held.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void AnEntryFromAZoneHalfHoursBehindUtcGoesUpWithItsOffset()
        {
            var manager = _container.Resolve<IWebAssociationManager>();
            Assert.Equal(CreateAssociationResult.Success, manager.CreateAssociationAsync(_account.UserName, _account.Password, AccountActivationCode.None).Result);
            // America/St_Johns is UTC−3:30 in January, outside daylight time.
            var newfoundland = new TimeZoneId("America/St_Johns");
            var entry = new LogBookEntry(_container.Resolve<IDisplayUnits>())
            {
                BgValue = { DomainValue = new Bg(7.1m, BloodGlucoseUnit.Mmoll) },
                Timestamp = new DateTimeWrapper(2022, 1, 10, 8, 15, 0, 0, newfoundland),
                TimeZone = newfoundland
            };
            _container.Resolve<ILogBookEntryRepository>().Save(entry);
            var queue = _container.Resolve<WebRecordRepository>();
            queue.Save(new WebRecord(WebRecord.EntryType.LogBookEntry, entry.Uuid, WebRecord.OperationType.New));

            _container.Resolve<BrideZaWebUploadAgent>().ManageWebRecordQueue();

            var held = Get(_server.BaseAddress + "devicedataservice/v1/accounts/this/patient/data", manager.Association.ServerCredentials);
            // The local time 08:15 must go up with its half-hour offset -03:30, neither converted
            // to UTC nor rounded to a whole hour.
            Assert.Contains("2022-01-10T08:15:00-03:30", held.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void AQueuedEntryStillGoesUpAfterTheServiceAddressChanges()
        {
            var manager = _container.Resolve<IWebAssociationManager>();
            Assert.Equal(CreateAssociationResult.Success, manager.CreateAssociationAsync(_account.UserName, _account.Password, AccountActivationCode.None).Result);
            // The same service, now named by its host name.
            ((SettingsDouble) (object) _container.Resolve<IUserSettings>()).Values["WebUrl"] = _server.BaseAddress.Replace("127.0.0.1", "localhost");
            // The address changes after sign-in and before the upload, and the queue must still
            // empty.
            var entry = new LogBookEntry(_container.Resolve<IDisplayUnits>()) { BgValue = { DomainValue = new Bg(6.8m, BloodGlucoseUnit.Mmoll) } };
            _container.Resolve<ILogBookEntryRepository>().Save(entry);
            var queue = _container.Resolve<WebRecordRepository>();
            queue.Save(new WebRecord(WebRecord.EntryType.LogBookEntry, entry.Uuid, WebRecord.OperationType.New));

            _container.Resolve<BrideZaWebUploadAgent>().ManageWebRecordQueue();

            Assert.True(queue.IsEmpty());
        }

        [Fact]
        public void QueuedPictureIsUploadedAndOneTheServiceCannotTakeStaysQueued()
        {
            var manager = _container.Resolve<IWebAssociationManager>();
            Assert.Equal(CreateAssociationResult.Success, manager.CreateAssociationAsync(_account.UserName, _account.Password, AccountActivationCode.None).Result);
            ((SettingsDouble) (object) _container.Resolve<IPictureHelper>()).Values["GetPictureInBytes"] = new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 };
            // Two meal pictures on one entry; at first only the first one is queued.
            var pictures = new[] { Picture.OfMeal("meal-1.jpg"), Picture.OfMeal("meal-2.jpg") };
            var entry = new LogBookEntry(_container.Resolve<IDisplayUnits>()) { BgValue = { DomainValue = new Bg(6.1m, BloodGlucoseUnit.Mmoll) } };
            entry.SetPictures(pictures);
            _container.Resolve<ILogBookEntryRepository>().Save(entry);
            var queue = _container.Resolve<WebRecordRepository>();
            var agent = _container.Resolve<BrideZaWebUploadAgent>();

            // Pictures are queued by their own Id as an invariant-culture string, not by the
            // entry's Uuid.
            queue.Save(new WebRecord(WebRecord.EntryType.Pictures, pictures[0].Id.ToString(CultureInfo.InvariantCulture), WebRecord.OperationType.New));
            agent.ManageWebRecordQueue();

            Assert.True(queue.IsEmpty());
            // The route is built from the root 1.2.3 given by the ICdfRootProvider double, the
            // entry's Uuid, the meal-size selector value and "1". A 200 answer shows the server
            // stored the picture there.
            Assert.Equal(HttpStatusCode.OK, Get(_server.BaseAddress + "devicedataservice/v1/" + Route.SendPicture("1.2.3", entry.Uuid, ESelector.MealSize.Value(), "1"),
                manager.Association.ServerCredentials).StatusCode);

            // The service cannot be reached: the second picture waits in the queue for a later run.
            _server.Dispose();
            queue.Save(new WebRecord(WebRecord.EntryType.Pictures, pictures[1].Id.ToString(CultureInfo.InvariantCulture), WebRecord.OperationType.New));
            agent.ManageWebRecordQueue();

            // A record whose send fails stays queued for a later run.
            Assert.False(queue.IsEmpty());
        }

        [Fact]
        public void OpenIdSignInUploadsTheEntryToTheAccountsBucketAndAUsedCodeIsRefused()
        {
            // Returns the authorization code from the redirect, or null if the form came back
            // instead.
            var code = AuthorizeInBrowser(_account.UserName, _account.Password);
            var login = _container.Resolve<OpenIdLoginManager>();
            OpenIdCredentials signedIn = null;
            // LoginWithToken reports the signed-in credentials through the callback, and Wait
            // blocks until the exchange ends.
            login.LoginWithToken(code, credentials => signedIn = credentials).Wait();
            Assert.NotNull(signedIn);
            // A second exchange of the same code throws HttpRequestException, so the server
            // accepts each code only once.
            Assert.Throws<HttpRequestException>(() => login.LoginWithToken(code, credentials => { }).GetAwaiter().GetResult());

            // The account screen saves the credentials as the association's secret.
            var serverCredentials = new ServerAssociationCredentials("123", _account.UserName, JsonConvert.SerializeObject(signedIn),
                new Uri(_server.BaseAddress), new Uri(_server.BaseAddress));
            // The association's secret is the serialized OpenIdCredentials, and both of its server
            // addresses point at the local server.
            _container.Resolve<IWebAssociationManager>().SaveAssociation(new AssociationInfo(serverCredentials, _account.UserName, "123", "123"));
            var entry = new LogBookEntry(_container.Resolve<IDisplayUnits>()) { BgValue = { DomainValue = new Bg(5.9m, BloodGlucoseUnit.Mmoll) } };
            _container.Resolve<ILogBookEntryRepository>().Save(entry);
            var queue = _container.Resolve<WebRecordRepository>();
            queue.Save(new WebRecord(WebRecord.EntryType.LogBookEntry, entry.Uuid, WebRecord.OperationType.New));

            // A different agent type from the other tests runs this queue; the object it writes is
            // read back below from the account's bucket.
            _container.Resolve<SmartPixWebUploadAgent>().ManageWebRecordQueue();

            Assert.True(queue.IsEmpty());
            // Uses the temporary key, secret and session token that came back from the sign-in.
            var aws = signedIn.StsCredentialsResponse.AwsCredentials;
            // The region is fixed, but requests go to the local server through
            // AWS_ENDPOINT_URL_S3, set in the constructor.
            using (var storage = new AmazonS3Client(new SessionAWSCredentials(aws.AccessKeyId, aws.SecretAccessKey, aws.SessionToken), RegionEndpoint.USEast1))
            using (var held = storage.GetObjectAsync(_account.Bucket, entry.Uuid + ".json").Result)
            {
                // The object stored under the entry's Uuid plus .json must contain that Uuid.
                Assert.Contains(entry.Uuid, new StreamReader(held.ResponseStream).ReadToEnd());
                // The object's metadata must carry the user name that signed in.
                Assert.Equal(_account.UserName, held.Metadata["gigyaId"]);
            }
        }

        public void Dispose()
        {
            // Cleared first so that nothing resolves through the container after it is disposed.
            AppContainer.Instance = null;
            _container.Dispose();
            // Connections are disposed before the file is deleted, so none holds it open.
            _connections.Dispose();
            _server.Dispose();
            File.Delete(_databasePath);
        }

        private static HttpResponseMessage Get(string uri, ServerAssociationCredentials credentials)
        {
            using (var client = new HttpClient())
            {
                var request = new HttpRequestMessage(HttpMethod.Get, uri);
                // Basic auth: UserName and Secret joined by a colon, UTF-8 encoded and base64'd.
                // The send blocks on Result.
                request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic",
                    Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials.UserName + ":" + credentials.Secret)));
                return client.SendAsync(request).Result;
            }
        }

        /// <summary>
        /// The browser's part of the sign-in: the login form posted to the address the code
        /// opens; the code the redirect carries, or null when the form is shown again.
        /// </summary>
        private string AuthorizeInBrowser(string userName, string password)
        {
            // The login URL's query is dropped: the form goes to its path only, with redirect_uri
            // posted in the body.
            var formAddress = new Uri(_container.Resolve<OpenIdLoginManager>().InitialLoginUrl).GetLeftPart(UriPartial.Path);
            // Redirects are not followed, so the redirect's Location header, which carries the
            // code, stays readable.
            using (var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
            {
                var response = client.PostAsync(formAddress, new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    { "username", userName }, { "password", password }, { "redirect_uri", RedirectUri }
                })).Result;
                var location = response.Headers.Location;
                // Only a Location that starts with RedirectUri counts as success; its code query
                // parameter is the result.
                return location != null && location.ToString().StartsWith(RedirectUri, StringComparison.Ordinal)
                    ? System.Web.HttpUtility.ParseQueryString(location.Query)["code"]
                    : null;
            }
        }

        private static T Double<T>(params (string Name, object Value)[] values)
        {
            // DispatchProxy.Create makes a T whose calls go to a SettingsDouble. The cast through
            // object reaches that double's Values dictionary so the pairs can be seeded, for
            // example GetStatus → Wifi.
            var proxy = DispatchProxy.Create<T, SettingsDouble>();
            foreach (var value in values)
            {
                ((SettingsDouble) (object) proxy).Values[value.Name] = value.Value;
            }
            return proxy;
        }

        private static int FreePort()
        {
            // Port 0 lets the OS pick a free loopback port. The listener is then stopped so that
            // the server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint) listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
