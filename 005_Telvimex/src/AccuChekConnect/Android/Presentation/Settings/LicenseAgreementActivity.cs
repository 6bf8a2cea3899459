using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using System.ComponentModel;
using Android.Webkit;
using Telvimex.AccuChekConnect.Presentation.Settings;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings
{
    /// <summary>
    /// This activity shows a complete web page with the license agreement text.
    /// </summary>
    [global::Android.App.Activity]
    public class LicenseAgreementActivity : ActivityBase
    {
        /// <summary>
        /// The web view showing the license agreement page.
        /// </summary>
        [InjectView(Resource.Id.webView)]
        private WebView _webView;

        /// <summary>
        /// Created on first access to ViewModel and then reused, so the menu and the base class
        /// share one instance.
        /// </summary>
        private LicenseAgreementViewModel _viewModel;

        /// <summary>
        /// Gets the view model of the screen.
        /// </summary>
        public LicenseAgreementViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<LicenseAgreementViewModel>());

        /// <summary>
        /// Returns the viewModel of the screen, if any.
        /// </summary>
        /// <returns>The ViewModel.</returns>
        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        /// <summary>
        /// Gets the title to be set into the action bar title label.
        /// </summary>
        protected override string LabelTitle => AppResources.SettingsLicenseAgreementTitle;
        /// <summary>
        /// Indicates whether or not the action bar has a back button.
        /// </summary>
        protected override bool HasActionBarBackButton => true;

        /// <summary>
        /// Called when the activity is first created.
        /// </summary>
        /// <param name="savedInstanceState">If the activity is being re-initialized after 
        /// previously being shut down then this Bundle contains the data it most 
        /// recently supplied in OnSaveInstanceState(Bundle). <b><i>Note: Otherwise it is null.</i></b></param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The base call runs first, before the layout is set and the web view is used.
            base.OnCreate(savedInstanceState);

            // The injected web view field can only be used after this layout is set; calling
            // LoadUrl before it would act on an unset field.
            SetContentView(Resource.Layout.License_Agreement_Orig);
            // The page name comes from a string resource, so each localized build can bundle its
            // own file under the webviews asset folder.
            _webView.LoadUrl("file:///android_asset/webviews/" + Context.GetString(Resource.String.license_agreement));
        }

        /// <summary>
        /// Gets the menu items.
        /// </summary>
        /// <returns>The list of menu items.</returns>
        protected override MenuViewModel GetMenuItems() => ViewModel.Menu;
    }
}
