/*
 * Shows one text line with the app version, filled into the localized version template, and a
 * second line with the GTIN, both read from VersionViewModel.
 */
using System.ComponentModel;
using Android.App;
using Android.OS;
using Android.Widget;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Settings;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings
{
    /// <summary>
    /// Shows the app's version and its GTIN.
    /// </summary>
    [Activity]
    public class VersionActivity : ActivityBase
    {
        [InjectView(Resource.Id.version_text)]
        private TextView _versionText;

        private VersionViewModel _viewModel;

        public VersionViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<VersionViewModel>());

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override string LabelTitle => null;

        protected override bool HasActionBarBackButton => true;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_version);
            // The version goes into the template's placeholder. The GTIN is appended after a line
            // break with a fixed label, outside the localized text.
            _versionText.Text = string.Format(AppResources.SplashScreenVersion, ViewModel.Version) + "\nGTIN " + ViewModel.GTIN;
        }

        protected override MenuViewModel GetMenuItems() => ViewModel.Menu;
    }
}
