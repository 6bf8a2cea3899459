/*
 * Shows the privacy policy from a local HTML asset in a WebView, reusing the licence agreement
 * layout. The title is left empty, a back button is shown, and the menu comes from
 * PrivacyPolicyViewModel.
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
    /// Shows the privacy policy page, as the licence agreement screen shows its page.
    /// </summary>
    [Activity]
    public class PrivacyPolicyActivity : ActivityBase
    {
        [InjectView(Resource.Id.webView)]
        private WebView _webView;

        private PrivacyPolicyViewModel _viewModel;

        public PrivacyPolicyViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<PrivacyPolicyViewModel>());

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override string LabelTitle => null;

        protected override bool HasActionBarBackButton => true;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.License_Agreement_Orig);
            // The file name is read from a string resource rather than fixed here, so it can
            // differ with the resource configuration; the page is loaded from the app's bundled
            // assets under webviews.
            _webView.LoadUrl("file:///android_asset/webviews/" + Context.GetString(Resource.String.privacy_policy));
        }

        protected override MenuViewModel GetMenuItems() => ViewModel.Menu;
    }
}
