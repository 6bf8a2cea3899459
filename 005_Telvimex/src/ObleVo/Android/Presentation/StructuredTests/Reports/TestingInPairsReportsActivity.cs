/*
 * Reports screen for a testing-in-pairs test. It embeds three child activities (table, sharing,
 * questions) as tabs through a LocalActivityManager. Create, resume, pause, stop and destroy are
 * each forwarded to the manager, so the embedded activities follow this activity's lifecycle.
 * After each resume and each tab change, RefreshCurrentTab reloads the test in the view model and,
 * when the current tab's activity implements ITipTabActivity, hands it the test and asks it to
 * refresh. A binding keeps the action bar title equal to the view model's TipEventTypeTitle.
 */
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Telvimex.ObleVo.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports;
using Telvimex.AccuChekConnect.Android.Presentation.StructuredTests.Reports;

namespace Telvimex.ObleVo.Android.Presentation.StructuredTests.Reports
{
    /// <summary>
    /// Declaring orientation and screen size changes here stops rotation from recreating the
    /// activity, so the tab host and the embedded activities stay alive.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, Exported = false)]
    public class TestingInPairsReportsActivity : ActivityBase
    {
        [InjectView(Resource.Id.tip_reports_tabHost)]
        private TabHost _tabHost;

        /// <summary>
        /// Owns the embedded tab activities. It is created in OnCreate and is used by every
        /// lifecycle override after that.
        /// </summary>
        private LocalActivityManager _activityManager;
        private TestingInPairsReportsViewModel _viewModel;

        protected override bool HasActionBarBackButton
        {
            get { return true; }
        }

        protected override string LabelTitle
        {
            get { return AppResources.TipHeader; }
        }

        protected override MenuViewModel GetMenuItems()
        {
            return ViewModel.MenuViewModel;
        }

        public TestingInPairsReportsViewModel ViewModel
        {
            get { return _viewModel ?? (_viewModel = this.CreateViewModel<TestingInPairsReportsViewModel>()); }
        }

        protected override INotifyPropertyChanged GetViewModel()
        {
            return this.ViewModel;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.tip_reports);
            // Passing false turns off single mode, so the manager keeps each started tab activity
            // instead of only one.
            _activityManager = new LocalActivityManager(this, false);
            // This must run before Setup so that the embedded activities' saved state in the
            // bundle is restored.
            _activityManager.DispatchCreate(bundle);
            // Setup with the manager is needed before adding tabs whose content is an intent.
            _tabHost.Setup(_activityManager);
            this.SetUpTabs();

            this.Bindings.OneWayBind(this.ViewModel, vm => vm.TipEventTypeTitle, () =>
                {
                    ActionBar.Title = ViewModel.TipEventTypeTitle;
                });
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The embedded activities are resumed before the refresh, so the current tab gets its
            // data while it is already active.
            _activityManager.DispatchResume();
            this.RefreshCurrentTab();
        }

        protected override void OnPause()
        {
            // The child activities are paused before the base class. IsFinishing tells them
            // whether the whole screen is going away.
            _activityManager.DispatchPause(IsFinishing);
            base.OnPause();
        }

        protected override void OnStop()
        {
            _activityManager.DispatchStop();
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            _activityManager.DispatchDestroy(IsFinishing);
            base.OnDestroy();
        }

        /// <summary>
        /// All three indicators come from the same layout and differ only in their text. The tab
        /// tags also serve as the ids of the embedded activities, which is why RefreshCurrentTab
        /// can look an activity up by CurrentTabTag.
        /// </summary>
        private void SetUpTabs()
        {
            var tab1 = (RelativeLayout)this.LayoutInflater.Inflate(Resource.Layout.logbook_tab_indicator_layout, null);
            var tab2 = (RelativeLayout)this.LayoutInflater.Inflate(Resource.Layout.logbook_tab_indicator_layout, null);
            var tab3 = (RelativeLayout)this.LayoutInflater.Inflate(Resource.Layout.logbook_tab_indicator_layout, null);

            tab1.FindViewById<TextView>(Resource.Id.tabTextView).Text = AppResources.TipTable;
            tab2.FindViewById<TextView>(Resource.Id.tabTextView).Text = AppResources.ReportsShare;
            tab3.FindViewById<TextView>(Resource.Id.tabTextView).Text = AppResources.TipQuestions;

            var table_intent = new Intent(this, typeof(TestingInPairsTableActivity)).AddFlags(ActivityFlags.ClearTop);

            var share_intent = new Intent(this, typeof(TestingInPairsSharingActivity)).AddFlags(ActivityFlags.ClearTop);

            var questions_intent = new Intent(this, typeof(TestingInPairsQuestionsActivity)).AddFlags(ActivityFlags.ClearTop);

            _tabHost.AddTab(_tabHost.NewTabSpec("table").SetIndicator(tab1).SetContent(table_intent));
            _tabHost.AddTab(_tabHost.NewTabSpec("sharing").SetIndicator(tab2).SetContent(share_intent));
            _tabHost.AddTab(_tabHost.NewTabSpec("questions").SetIndicator(tab3).SetContent(questions_intent));
            // The handler is attached after all tabs are added, so adding them does not trigger a
            // refresh. The first refresh comes from OnResume.
            _tabHost.TabChanged += this.OnTabChanged;
        }

        private void OnTabChanged(object sender, TabHost.TabChangeEventArgs e)
        {
            this.RefreshCurrentTab();
        }

        private void RefreshCurrentTab()
        {
            // The cast gives null when no activity is registered under the tag or when the
            // activity does not implement ITipTabActivity. In that case nothing is reloaded.
            var currenTab = _activityManager.GetActivity(_tabHost.CurrentTabTag) as ITipTabActivity;
            if (currenTab != null)
            {
                // The test is reloaded before it is handed over, so each refresh shows the view
                // model's latest data, including answers edited on the questions tab.
                this.ViewModel.ReloadTest();
                currenTab.SetTest(this.ViewModel.Test);
                currenTab.Refresh();
            }
        }
    }
}
