using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.ViewModels;
using Telvimex.Logging;
using System.ComponentModel;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Android.Presentation.Main
{
    /// <summary>
    /// Newer Android versions require an activity with a launcher intent filter to be exported, so
    /// the home screen can start it.
    /// </summary>
    [Activity(Exported = true, MainLauncher = true, NoHistory = true, Theme = "@style/Theme.NoTitleBar.Splash")]
    [IntentFilter(new string[] { global::Android.Content.Intent.ActionMain }, Categories = new[] { global::Android.Content.Intent.CategoryLauncher })]
    public class SplashActivity : ActivityBase
    {
        [InjectView(Resource.Id.copyright_text)] private TextView _copyright;
        [InjectView(Resource.Id.version_text)] private TextView _version;

        private PackageInfo mPackageInfo;

        private SplashScreenViewModel _viewModel;

        public SplashScreenViewModel ViewModel
            => _viewModel ?? (_viewModel = this.CreateViewModel<SplashScreenViewModel>());

        protected override bool HasActionBarBackButton => false;

        protected override string LabelTitle => "";

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SplashView);

            _copyright.Text = AppResources.SplashScreenCopyright;

            try
            {
                // Flags 0 requests only the basic package data, which includes VersionName.
                mPackageInfo = PackageManager.GetPackageInfo(PackageName, 0);
            }
            catch (PackageManager.NameNotFoundException e)
            {
                Logger.Log<SplashActivity>("Exception trying to get the package info", e);
            }

            // If the lookup failed, the version label keeps whatever text the layout gave it.
            if (mPackageInfo != null)
            {
                _version.Typeface = Typeface.CreateFromAsset(Assets, "Roboto-Light.ttf");
                _version.Text = string.Format(AppResources.SplashScreenVersion, mPackageInfo.VersionName);
            }
        }

        protected override MenuViewModel GetMenuItems() => MenuHelper.MenuIrrelevant();
    }
}
