using Android.App;
using Android.Content;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Settings;
using System.ComponentModel;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings
{
    /// <summary>
    /// This activity shows a complete web page with the instructions text.
    /// </summary>
    [Activity]
    public class InstructionsActivity : ActivityBase
    {
        // The web view showing the instructions page.
        [InjectView(Resource.Id.webView)]
        private WebView _webView;

        /// <summary>
        /// Created lazily on first access and reused afterwards, so every caller shares one
        /// instance.
        /// </summary>
        private InstructionsViewModel _viewModel;

        /// <summary>
        /// Gets the view model of the screen.
        /// </summary>
        public InstructionsViewModel ViewModel =>
            _viewModel ?? (_viewModel = CreateViewModel<InstructionsViewModel>());

        /// <summary>
        /// Returns the viewModel of the screen, if any.
        /// </summary>
        /// <returns>The <see cref="InstructionsViewModel"/>.</returns>
        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        /// <summary>
        /// Indicates whether or not the action bar has a back button.
        /// </summary>
        protected override bool HasActionBarBackButton => true;

        /// <summary>
        /// Gets the title to be set into the action bar title label.
        /// </summary>
        protected override string LabelTitle => AppResources.SettingsInstructionsTitle;

        /// <summary>
        /// Called when the activity is first created.
        /// </summary>
        /// <param name="savedInstanceState">If the activity is being re-initialized after 
        /// previously being shut down then this Bundle contains the data it most 
        /// recently supplied in OnSaveInstanceState(Bundle). <b><i>Note: Otherwise it is null.</i></b></param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The layout must be set before the injected web view field is touched on the next
            // lines.
            SetContentView(Resource.Layout.Instructions);
            _webView.LoadUrl("file:///android_asset/webviews/" + Context.GetString(Resource.String.instructions));
            // Only links followed after this point go through the client below; the initial asset
            // load is not routed through it.
            _webView.SetWebViewClient(new InstructionsWebViewClient(this));
        }

        /// <summary>
        /// Gets the menu items.
        /// </summary>
        /// <returns>The list of menu items.</returns>
        protected override MenuViewModel GetMenuItems()
        {
            return ViewModel.Menu;
        }

        /// <summary>
        /// Sends web links out to the phone's browser and lets every other link, such as local
        /// asset pages, load inside the web view.
        /// </summary>
        private sealed class InstructionsWebViewClient : WebViewClient
        {
            public InstructionsWebViewClient(Activity parentActivity)
            {
                _parentActivity = parentActivity;
            }
            readonly Activity _parentActivity;

#pragma warning disable 618
            /// <summary>
            /// Older Android versions call this string overload; the request overload below is used
            /// on newer ones, so both must agree.
            /// </summary>
            [System.Obsolete("deprecated")]
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                if (url != null)
                {
                    if (url.StartsWith("http://") || url.StartsWith("https://"))
                    {
                        // If no app on the device can handle the web link, StartActivity throws
                        // ActivityNotFoundException, and nothing here catches it.
                        _parentActivity.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(url)));
                        // Returning true tells the web view the link was handled, so it keeps
                        // showing the current page.
                        return true;
                    }
                }

                // Returning false lets the web view load the URL itself, as it does for null or
                // non-web links.
                return false;
            }
#pragma warning restore 618

            public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
            {
                global::Android.Net.Uri uri = request.Url;

                if (uri != null)
                {
                    // This uses the same prefix check as the string overload so that both API
                    // paths send the same links outside the app.
                    if (uri.ToString().StartsWith("http://") || uri.ToString().StartsWith("https://"))
                    {
                        _parentActivity.StartActivity(new Intent(Intent.ActionView, uri));
                        return true;
                    }
                }

                return false;
            }
        }

    }
}
