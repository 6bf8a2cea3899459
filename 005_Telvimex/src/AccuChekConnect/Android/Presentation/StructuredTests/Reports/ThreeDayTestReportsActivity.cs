/*
 * Hosts the three-day test reports as three tabs: graph, statistics and sharing. Each tab is a
 * child activity run through a LocalActivityManager, which receives this activity's lifecycle
 * calls. The activity owns the test: it takes it from fragment data on create, reloads it by the
 * id saved in the instance state when that is absent, and saves the id again on save. Whenever the
 * screen resumes, rotates or switches tab, the current child is given this view model and
 * refreshed if it implements IHasThreeDayViewModelActivity. Orientation changes are handled in
 * place, so the activity is not recreated.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Telvimex.AccuChekConnect.Android.Presentation.StructuredTests.Reports
{
    using System.ComponentModel;
    using Localization.App;
    using Telvimex.AccuChekConnect.Presentation.Menu;
    using Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports;
    using Telvimex.ObleVo.Android.Presentation.StructuredTests.Reports;
    using Core.DomainModel;

    //Launch mode set to avoid shake screen showing a new menu
    //Configuration changes set to prevent crashes when locking the screen while on this screen
    //Exported avoids showing a popup when other app try to call it
    [Activity(LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.Orientation |
        ConfigChanges.ScreenSize, Exported = false)]
    public class ThreeDayTestReportsActivity : ActivityBase
    {
        /// <summary>
        /// Bundle key for the test id written in OnSaveInstanceState and read back in OnCreate.
        /// </summary>
        const string TestIdKey = "TestIdKey";

        [InjectView(Resource.Id.threeday_report_mainscreen_tabhost)]
        private TabHost _tabHost;

        private ThreeDayTestReportsViewModel _viewModel;

        public ThreeDayTestReportsViewModel ViewModel => _viewModel ?? (_viewModel = this.CreateViewModel<ThreeDayTestReportsViewModel>());

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        protected override bool HasActionBarBackButton
        {
            get { return true; }
        }

        protected override string LabelTitle
        {
            get
            {
                return AppResources.ThreeDayReports;
            }
        }

        private LocalActivityManager _activityManager;
        /// <summary>
        /// Tag of the selected tab; SetThreeDayTestViewModel selects it again before looking up the
        /// child.
        /// </summary>
        private string _currentTabTag;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.activity_threedaytestreports);

            _activityManager = new LocalActivityManager(this, false);
            // The saved state is passed on so the child activities can restore theirs before the
            // tab host uses the manager.
            _activityManager.DispatchCreate(bundle);

            // Setup with the manager has to come before any tab whose content is an Intent is
            // added.
            _tabHost.Setup(_activityManager);

            this.GetFragmentDataMaybe<ThreeDayTest>(test =>
            {
                ViewModel.Test = test;

                // When no fragment data arrives, as after a restore from saved state, the test is
                // reloaded by its saved id.
                if (ViewModel.Test == null && bundle != null && bundle.ContainsKey(TestIdKey))
                {
                    var testId = bundle.GetInt(TestIdKey);
                    ViewModel.LoadTest(testId);
                }
            });

            SetUpTabs();
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // Assumes the test is set by now; its id lets OnCreate reload the test when no
            // fragment data is available.
            outState.PutInt(TestIdKey, ViewModel.Test.GetId());
        }

        protected override void OnResume()
        {
            base.OnResume();

            _activityManager.DispatchResume();

            // Stores the test again as fragment data, then hands this view model to the visible
            // tab.
            SetFragmentData(ViewModel.Test);
            SetThreeDayTestViewModel();
            ShowRotationToast();
        }

        protected override void OnPause()
        {
            base.OnPause();

            // Forwards the pause to the child activities along with whether this activity is
            // finishing.
            _activityManager.DispatchPause(IsFinishing);
        }

        protected override void OnDestroy()
        {
            // Children are torn down before the host's own teardown.
            _activityManager.DispatchDestroy(IsFinishing);

            base.OnDestroy();
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            // Orientation changes don't recreate this activity, so the visible child is refreshed
            // to switch between its portrait and landscape layouts.
            SetThreeDayTestViewModel();
        }

        private void ShowRotationToast()
        {
            // Tab 0 is the graph tab, the first one added in SetUpTabs; the rotation hint shows
            // only there and only in portrait.
            if ((_tabHost.CurrentTab == 0)
                && (Resources.Configuration.Orientation == global::Android.Content.Res.Orientation.Portrait))
            {
                ViewModel.ShowRotationToastCommand.Execute(null);
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            base.OnCreateOptionsMenu(menu);

            MenuInflater.Inflate(Resource.Menu.threeday_report_menu, menu);

            menu.FindItem(Resource.Id.three_day_details_button).SetTitle(AppResources.Details);

            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.three_day_details_button)
            {
                ViewModel.ShowThreeDayDetailsCommand.Execute(null);
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        protected override MenuViewModel GetMenuItems()
        {
            return ViewModel.MenuViewModel;
        }

        private void SetUpTabs()
        {
            // Each tab gets its own inflated indicator, since one view can't be attached to more
            // than one parent.
            var graphIndicator = (RelativeLayout)LayoutInflater.Inflate(Resource.Layout.tabs_indicator, null);
            var sharingIndicator = (RelativeLayout)LayoutInflater.Inflate(Resource.Layout.tabs_indicator, null);
            var statsIndicator = (RelativeLayout)LayoutInflater.Inflate(Resource.Layout.tabs_indicator, null);

            graphIndicator.FindViewById<TextView>(Resource.Id.lblTabsIndicatorValue).Text = AppResources.ThreeDayReportsGraph;
            statsIndicator.FindViewById<TextView>(Resource.Id.lblTabsIndicatorValue).Text = AppResources.ThreeDayReportsStatistics;
            sharingIndicator.FindViewById<TextView>(Resource.Id.lblTabsIndicatorValue).Text = AppResources.ReportsShare;

            var graphActivity = new Intent(this, typeof(ThreeDayTestGraphActivity)).AddFlags(ActivityFlags.ClearTop);
            var statsActivity = new Intent(this, typeof(ThreeDayTestStatsActivity)).AddFlags(ActivityFlags.ClearTop);
            var sharingActivity = new Intent(this, typeof(ThreeDayTestSharingActivity)).AddFlags(ActivityFlags.ClearTop);

            _tabHost.AddTab(_tabHost.NewTabSpec("graph").SetIndicator(graphIndicator).SetContent(graphActivity));
            _tabHost.AddTab(_tabHost.NewTabSpec("stats").SetIndicator(statsIndicator).SetContent(statsActivity));
            _tabHost.AddTab(_tabHost.NewTabSpec("sharing").SetIndicator(sharingIndicator).SetContent(sharingActivity));
            // Hooked up after all tabs are added, and the starting tab's tag is recorded as the
            // current selection.
            _tabHost.TabChanged += OnTabChanged;
            _currentTabTag = _tabHost.CurrentTabTag;
        }

        private void OnTabChanged(object sender, TabHost.TabChangeEventArgs e)
        {
            _currentTabTag = _tabHost.CurrentTabTag;
            SetThreeDayTestViewModel();
        }

        private void SetThreeDayTestViewModel()
        {
            _tabHost.SetCurrentTabByTag(_currentTabTag);

            // Only children implementing IHasThreeDayViewModelActivity get the view model and a
            // refresh; others are left as they are.
            var activity = _activityManager.GetActivity(_tabHost.CurrentTabTag) as IHasThreeDayViewModelActivity;
            if (activity != null)
            {
                activity.ViewModel.ThreeDayViewModel = ViewModel;
                activity.Refresh();
            }
        }
    }
}
