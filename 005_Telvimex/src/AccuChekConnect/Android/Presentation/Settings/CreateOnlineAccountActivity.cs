/*
 * Drives a web registration form in a WebView from both sides. The activity loads the view model's
 * URL, and after each page load the web view client calls back into OnPageFinished. On the page
 * the view model recognises as the created-account page, a script reads the form's values and
 * passes them to the AccountForm object registered with the page. On any other page, script is
 * injected to fill in the stored first name, last name, e-mail and birth date. AccountForm then
 * hands the values to the view model on the UI thread.
 */
using System.ComponentModel;
using Android.App;
using Android.OS;
using Android.Webkit;
using Java.Interop;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Settings;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings
{
    /// <summary>
    /// Shows the online account registration form, fills it with the personal details already
    /// stored, and hands the entered details back to the view model once the form reports the
    /// account as created.
    /// </summary>
    [Activity]
    public class CreateOnlineAccountActivity : ActivityBase
    {
        /// <summary>
        /// The name the page's script calls the form object by; it has to match both the
        /// AddJavascriptInterface call and the script built in OnPageFinished.
        /// </summary>
        private const string FormInterfaceName = "AccountForm";

        [InjectView(Resource.Id.create_online_account_webview)]
        private WebView _webView;

        private CreateOnlineAccountViewModel _viewModel;

        public CreateOnlineAccountViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<CreateOnlineAccountViewModel>());

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override MenuViewModel GetMenuItems() => MenuHelper.MenuIrrelevant();

        protected override bool HasActionBarBackButton => true;

        protected override string LabelTitle => ViewModel.ScreenTitle;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_create_online_account);

            // Script has to be on both for the injected fill-in scripts and for the page to call
            // back into AccountForm.
            _webView.Settings.JavaScriptEnabled = true;
            // Added before the first LoadUrl, because a WebView makes an added interface available
            // to pages loaded after the call.
            _webView.AddJavascriptInterface(new AccountForm(this), FormInterfaceName);
            _webView.SetWebViewClient(new CreateAccountWebViewClient(this));
            _webView.LoadUrl(ViewModel.Url);
        }

        private void OnPageFinished(WebView view, string url)
        {
            // The created-account check comes first and returns, so no fields are filled in on
            // that page.
            if (ViewModel.IsAcccountCreatedUrl(url))
            {
                // The form's values come back through the interface below.
                view.LoadUrl("javascript: {" + FormInterfaceName + ".accountCreated(" +
                             CreateOnlineAccountViewModel.JavascriptForGetFirstName + ", " +
                             CreateOnlineAccountViewModel.JavascriptForGetLastName + ", " +
                             CreateOnlineAccountViewModel.JavascriptForGetDateOfBirth + ", " +
                             CreateOnlineAccountViewModel.JavascriptForGetEmail + ", " +
                             CreateOnlineAccountViewModel.JavascriptForGetUsername + ", " +
                             CreateOnlineAccountViewModel.JavascriptForGetPassword + ");};");
                return;
            }

            // Each field is set only when the view model holds a value for it. The setters run
            // after every page that is not the created-account page, so a reload of the form fills
            // it in again.
            if (ViewModel.HasFirstName)
            {
                view.LoadUrl(ViewModel.BuildSetFirstNameJavascript(ViewModel.FirstName));
            }
            if (ViewModel.HasLastName)
            {
                view.LoadUrl(ViewModel.BuildSetLastNameJavascript(ViewModel.LastName));
            }
            if (ViewModel.HasEmail)
            {
                view.LoadUrl(ViewModel.BuildSetEmailJavascript(ViewModel.Email));
            }
            if (ViewModel.HasDateOfBirth)
            {
                view.LoadUrl(ViewModel.BuildSetDateOfBirthJavascript(ViewModel.DateOfBirth));
            }
        }

        private sealed class CreateAccountWebViewClient : WebViewClient
        {
            private readonly CreateOnlineAccountActivity _activity;

            public CreateAccountWebViewClient(CreateOnlineAccountActivity activity)
            {
                _activity = activity;
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                // The client exists only to pass each finished page, with its URL, on to the
                // activity.
                _activity.OnPageFinished(view, url);
            }
        }

        /// <summary>
        /// Called by the page's script with the values the user entered in the form.
        /// </summary>
        private sealed class AccountForm : Java.Lang.Object
        {
            private readonly CreateOnlineAccountActivity _activity;

            public AccountForm(CreateOnlineAccountActivity activity)
            {
                _activity = activity;
            }

            [JavascriptInterface]
            [Export("accountCreated")]
            public void AccountCreated(string firstName, string lastName, string dateOfBirth, string email,
                string username, string password)
            {
                // Script interface calls arrive on a WebView background thread, not the UI thread,
                // so the view model call is posted to the UI thread.
                _activity.RunOnUiThread(() => _activity.ViewModel.HandleAccountCreated(
                    firstName, lastName, dateOfBirth, email, username, password));
            }
        }
    }
}
