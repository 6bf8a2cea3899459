using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using Android.App;
using Android.Content;
using Autofac;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Web;
using Telvimex.Stubs.WebServer;
using Telvimex.Tests.Start;
using TinyMessenger;
using Xunit;

namespace Telvimex.Tests.WebApp
{
    /// <summary>
    /// The online account from its screen, against the stand-in service on a free loopback port that the app's web
    /// address setting names.
    /// </summary>
    [Collection(PhoneHostCollection.Name)]
    public class OnlineAccountTests : IDisposable
    {
        private readonly Account _account = new Account("ann@example.org", "s3cret", "Ann", "Berg");
        private readonly LocalWebServer _server;
        private readonly StandIn.Launcher.PhoneHost _host;

        public OnlineAccountTests()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _server = new LocalWebServer(port, new[] { _account });
            _server.Start();
            _host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            AppContainer.Instance.Resolve<IUserSettings>().WebUrl = _server.BaseAddress;
        }

        /// <summary>
        /// Signing in on the account screen associates the phone with the account; an entry saved afterwards is queued,
        /// and the screen's upload menu sends it to the server, which holds it; Home then ends the association.
        /// </summary>
        [Fact]
        public void SignInOnTheAccountScreenAssociatesAndUploadsASavedEntry()
        {
            SignIn(_account.Password);
            Assert.Contains("online_account_name", _host.Screen());
            var association = AppContainer.Instance.Resolve<IWebAssociationManager>();
            Assert.True(association.HasAssociation);

            // What AddEntry's save does (the retired app sends AddEntry home): the entry is stored and announced.
            var entry = new LogBookEntry(AppContainer.Instance.Resolve<IDisplayUnits>()) { BgValue = { DomainValue = new Bg(7.4m, BloodGlucoseUnit.Mmoll) } };
            AppContainer.Instance.Resolve<ILogBookEntryRepository>().Save(entry);
            AppContainer.Instance.Resolve<ITinyMessengerHub>().Publish(new LogbookEntrySavedMessage(entry, MethodOfEntry.Manual));
            _host.Menu("Upload data");
            _host.Wait(TimeSpan.FromSeconds(3));

            Assert.Contains("Upload complete", _host.Screen());
            var credentials = association.Association.ServerCredentials;
            using (var client = new HttpClient())
            {
                var request = new HttpRequestMessage(HttpMethod.Get, _server.BaseAddress + "devicedataservice/v1/accounts/this/patient/data");
                request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic",
                    Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials.UserName + ":" + credentials.Secret)));
                Assert.Contains(entry.Uuid, client.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
            }

            // Where the job stops: Home, on the retired app, deletes the association.
            _host.Open("HomeActivity");
            _host.Wait(TimeSpan.FromSeconds(2));
            Assert.False(association.HasAssociation);
        }

        /// <summary>
        /// Signed in, unchecking the screen's picture-upload box lets pictures go up over cellular data too, which holds
        /// after a restart; the online-site button opens the login page in the phone's browser.
        /// </summary>
        [Fact]
        public void AccountScreenSetsThePictureUploadAndOpensTheOnlineSite()
        {
            SignIn(_account.Password);
            _host.Tap("online_account_picture_upload");
            _host.Tap("online_account_online_site");

            var browser = ActivityStack.ExternalIntents.Last();
            Assert.Equal(Intent.ActionView, browser.Action);
            Assert.Equal(AppContainer.Instance.Resolve<IWebAssociationManager>().LoginUrl, browser.DataString);
            _host.Restart();
            Assert.Equal(PictureUploadSettings.UploadOnWifiOrCellular, AppContainer.Instance.Resolve<IUserSettings>().PictureUploadMethod);
        }

        /// <summary>A sign-in the server refuses ends with the app's incorrect-login message and no association.</summary>
        [Fact]
        public void RefusedSignInShowsTheIncorrectLoginMessage()
        {
            SignIn("wrong");

            Assert.Contains("The username or password is incorrect.", _host.Screen());
            Assert.False(AppContainer.Instance.Resolve<IWebAssociationManager>().HasAssociation);
        }

        /// <summary>
        /// Home starts the discontinuation notice once it is due, then the retirement notice over it, which cannot be
        /// left; the notice is not started again within its fortnight, and opened on its own it is dismissed.
        /// </summary>
        [Fact]
        public void HomeStartsTheDueDiscontinuationNoticeUnderTheRetirementNotice()
        {
            _host.Open("HomeActivity");
            var names = ActivityStack.Activities.Select(a => a.GetType().Name).ToList();
            Assert.Equal("RetirementActivity", names.Last());
            Assert.Equal("ConnectOnlineDiscontinuationActivity", names[names.Count - 2]);

            _host.Open("HomeActivity");
            Assert.Single(ActivityStack.Activities, a => a is Telvimex.AccuChekConnect.Android.Presentation.Main.ConnectOnlineDiscontinuationActivity);

            _host.Open("ConnectOnlineDiscontinuationActivity");
            _host.Tap("dismiss_button");
            Assert.StartsWith("RetirementActivity", _host.Screen());
        }

        private void SignIn(string password)
        {
            _host.Open("SettingsActivity");
            _host.Pick("settings_list", "8");
            _host.Tap("account_type_select_online");
            _host.Type("online_account_username", _account.UserName);
            _host.Type("online_account_password", password);
            _host.Tap("online_account_login");
            _host.Wait(TimeSpan.FromSeconds(2));
        }

        public void Dispose()
        {
            _server.Dispose();
        }
    }
}
