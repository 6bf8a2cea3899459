/*
 * Works through the web account pages in a WebView by reacting to the URL of each finished page.
 * The home page leads on to the delete-account page, a script from the view model taps the delete
 * button on that page, and the account-deleted page hands control back to the view model. The URL
 * checks are prefix matches tried in a fixed order.
 */
using System.ComponentModel;
using Android.App;
using Android.OS;
using Android.Webkit;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Settings;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings
{
    /// <summary>
    /// Shows the online account's profile page and opens its close-account dialog; when the page
    /// reports the account closed, the view model goes back with the deletion.
    /// </summary>
    [Activity]
    public class DeleteOnlineAccountActivity : ActivityBase
    {
        [InjectView(Resource.Id.delete_online_account_webview)]
        private WebView _webView;

        private DeleteOnlineAccountViewModel _viewModel;

        public DeleteOnlineAccountViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<DeleteOnlineAccountViewModel>());

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override MenuViewModel GetMenuItems() => MenuHelper.MenuIrrelevant();

        protected override bool HasActionBarBackButton => true;

        protected override string LabelTitle => ViewModel.ScreenTitle;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_delete_online_account);

            // Script is needed for the button-tapping script injected on the delete page.
            _webView.Settings.JavaScriptEnabled = true;
            _webView.SetWebViewClient(new DeleteAccountWebViewClient(this));
            _webView.LoadUrl(ViewModel.Url);
        }

        private void OnPageFinished(WebView view, string url)
        {
            // The deleted-page check comes first, so a URL that also starts with one of the later
            // prefixes is still handled as the account being deleted.
            if (url.StartsWith(ViewModel.AccountDeletedUrl))
            {
                ViewModel.HandleAccountDeleted();
            }
            else if (url.StartsWith(ViewModel.HomeUrl))
            {
                // A login on the way lands on the home page: go on to the profile page.
                view.LoadUrl(ViewModel.DeleteAccountUrl);
            }
            else if (url.StartsWith(ViewModel.DeleteAccountBaseUrl))
            {
                // Runs on each load of a page under the delete base URL, so the button is tapped
                // again if that page loads again.
                view.LoadUrl(ViewModel.TapDeleteButtonJavascript());
            }
        }

        private sealed class DeleteAccountWebViewClient : WebViewClient
        {
            private readonly DeleteOnlineAccountActivity _activity;

            public DeleteAccountWebViewClient(DeleteOnlineAccountActivity activity)
            {
                _activity = activity;
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                // Every finished page goes through the activity's URL checks; pages that match
                // none of the prefixes are left alone.
                _activity.OnPageFinished(view, url);
            }
        }
    }
}
