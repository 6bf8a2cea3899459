/*
 * Hosts the trend report as four tabs (graph, statistics, table and sharing), each a child
 * activity run in a TabHost through a LocalActivityManager, with a date-range list in the action
 * bar. Every lifecycle step of this activity is forwarded to the manager so the children follow
 * it. BgTrendReportsViewModel.SelectedSection and the current tab are kept in step in both
 * directions. Whenever the tab changes, the configuration changes or the activity resumes,
 * SetTrendViewModel gives the current child the shared view model and calls its Refresh. Rotation
 * does not recreate the activity, so the children are refreshed rather than rebuilt.
 */
namespace Telvimex.AccuChekConnect.Android.Presentation.Reports
{
    using Telvimex.AccuChekConnect.Core.DomainModel;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using Telvimex.AccuChekConnect.Presentation.Menu;
    using Telvimex.AccuChekConnect.Presentation.Reports;
    using global::Android.App;
    using global::Android.Content;
    using global::Android.Content.PM;
    using global::Android.OS;
    using global::Android.Widget;
    using Orientation = global::Android.Content.Res.Orientation;

    /// <summary>
    /// Orientation and screen-size changes go to OnConfigurationChanged instead of recreating this
    /// activity and its child activities.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, Exported = false)]
    public class BgTrendReportsActivity : ActivityBase
    {
        /// <summary>
        /// Tab tags; SetTrendViewModel and InjectViewModelsIntoSharingTab look up child activities
        /// by these.
        /// </summary>
        private const string GraphTabName = "graph";
        private const string StatsTabName = "stats";
        private const string TableTabName = "table";
        private const string SharingTabName = "sharing";

        /// <summary>
        /// Position in this list is the tab index and must match the order in which SetUpTabs adds
        /// tabs; for example, Table is at index 2 and is the third tab.
        /// </summary>
        private readonly List<TrendReportSection> _sectionOrder = new List<TrendReportSection>
        {
            TrendReportSection.Graph,
            TrendReportSection.Statistics,
            TrendReportSection.Table,
            TrendReportSection.Share
        };
        /// <summary>
        /// Makes OnDateSpinnerItemSelected treat its first callback, which arrives when list
        /// navigation is set up rather than from the user, as a setup step.
        /// </summary>
        private bool _isFirstSetup = true;

        /// <summary>
        /// Filled through InjectView; OnCreate calls Setup on it right after SetContentView, so it
        /// must be set by then.
        /// </summary>
        [InjectView(Resource.Id.trendReportTabHost)]
        private TabHost _tabHost;

        private LocalActivityManager _activityManager;
        private BgTrendReportsViewModel _viewModel;

        protected override bool HasActionBarBackButton
        {
            get { return true; }
        }

        protected override string LabelTitle
        {
            get { return Localization.App.AppResources.ReportsTrendTitle; }
        }

        public BgTrendReportsViewModel ViewModel
        {
            get { return _viewModel ?? (_viewModel = CreateViewModel<BgTrendReportsViewModel>()); }
        }

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            SetContentView(Resource.Layout.reports_bg_tabs);
            
            // Need to use activity manager to run the child activities.
            _activityManager = new LocalActivityManager(this, false);
            // Create is dispatched before the TabHost is set up, because Setup needs the manager
            // to start the tab content.
            _activityManager.DispatchCreate(bundle);

            // Setting up with the manager is what lets each tab's SetContent take an activity
            // intent.
            _tabHost.Setup(_activityManager);
            
            SetUpDateSpinner();
            SetUpTabs();

            // Selecting a section in the view model switches the tab; OnTabChanged covers the
            // other direction.
            Bindings.OneWayBind(
                ViewModel,
                vm => vm.SelectedSection,
                UpdateSelectedTab
            );
        }
        
        public override void OnConfigurationChanged(global::Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            
            // Rotation keeps the child activities, so the current child is refreshed to re-inflate
            // for the new configuration.
            SetTrendViewModel();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Resume is passed on before SetTrendViewModel, so the current child is running when
            // it receives the view model and refreshes.
            _activityManager.DispatchResume();
            
            SetTrendViewModel();
            ShowRotationToast();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // IsFinishing tells the manager whether the children are pausing for good.
            _activityManager.DispatchPause(IsFinishing);
        }

        protected override void OnStop()
        {
            base.OnStop();
            _activityManager.DispatchStop();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _activityManager.DispatchDestroy(IsFinishing);
        }

        /// <summary>
        /// Shows the rotation hint when the graph tab is displayed in portrait orientation.
        /// </summary>
        private void ShowRotationToast()
        {
            // Index 0 is the graph tab, given the order used in SetUpTabs.
            var tabPosition = _tabHost.CurrentTab;
            var isGraphPage = tabPosition.Equals(0);
            var isPortrait = Resources.Configuration.Orientation == Orientation.Portrait;

            if (isGraphPage && isPortrait)
            {
                ViewModel.ShowRotationToastCommand.Execute(null);
            }
        }

        protected override MenuViewModel GetMenuItems()
        {
            return ViewModel.MenuViewModel;
        }

        /// <summary>
        /// The date ranges are offered as the action bar's list navigation; picking one goes to
        /// OnDateSpinnerItemSelected.
        /// </summary>
        private void SetUpDateSpinner()
        {
            // One title per PickerDateList entry in the same order, so a navigation position is an
            // index into that list.
            var titles = ViewModel.PickerDateList.Select(item => item.Title).ToList();
            var adapter = new ArrayAdapter<string>(this, global::Android.Resource.Layout.SimpleSpinnerItem, titles);
            adapter.SetDropDownViewResource(global::Android.Resource.Layout.SimpleSpinnerDropDownItem);

            ActionBar.NavigationMode = ActionBarNavigationMode.List;
            ActionBar.SetListNavigationCallbacks(adapter, new DateSpinnerListener(OnDateSpinnerItemSelected));
        }

        /// <summary>
        /// Wraps the callback in a Java.Lang.Object so that Android can call it as an action-bar
        /// navigation listener.
        /// </summary>
        private sealed class DateSpinnerListener : Java.Lang.Object, ActionBar.IOnNavigationListener
        {
            private readonly Func<int, bool> _onItemSelected;

            public DateSpinnerListener(Func<int, bool> onItemSelected)
            {
                _onItemSelected = onItemSelected;
            }

            public bool OnNavigationItemSelected(int itemPosition, long itemId)
            {
                return _onItemSelected(itemPosition);
            }
        }

        /// <summary>
        /// Always returns true, reporting every selection as handled.
        /// </summary>
        private bool OnDateSpinnerItemSelected(int selectedIndex)
        {
            var pickerReportDate = ViewModel.PickerDateList[selectedIndex];
            
            var isCustomDate = pickerReportDate.TrendDateRange == TrendDateRange.CustomDateRange;

            // The first callback runs no command; if the entry it selects is the custom range, the
            // selection moves to the last picker entry.
            if (_isFirstSetup)
            {
                _isFirstSetup = false;
                if (isCustomDate)
                {
                    // When the user tapped on a custom date before, select it again.
                    ActionBar.SetSelectedNavigationItem(ViewModel.PickerDateList.Count - 1);
                }
                
                return true;
            }

            // Entries marked IsFake appear in the list, but selecting one runs no command.
            if (!pickerReportDate.IsFake)
            {
                ViewModel.SelectPickerDateCommand.Execute(selectedIndex);

                // After the custom range is chosen and its command has run, the selection is moved
                // to the last picker entry.
                if (isCustomDate)
                {
                    // When the user tapped on a custom date, select it again.
                    ActionBar.SetSelectedNavigationItem(ViewModel.PickerDateList.Count - 1);
                }
            }

            return true;
        }

        private void SetUpTabs()
        {
            // Each tab gets its own inflated copy of the same indicator layout; the copies differ
            // only in their labels.
            var tabGraph = (RelativeLayout)LayoutInflater.Inflate(Resource.Layout.reports_bg_tab, null);
            var tabStats = (RelativeLayout)LayoutInflater.Inflate(Resource.Layout.reports_bg_tab, null);
            var tabTable = (RelativeLayout)LayoutInflater.Inflate(Resource.Layout.reports_bg_tab, null);
            var tabSharing = (RelativeLayout)LayoutInflater.Inflate(Resource.Layout.reports_bg_tab, null);

            tabGraph.FindViewById<TextView>(Resource.Id.tabText).Text = Localization.App.AppResources.BgTrendReportsGraph;
            tabStats.FindViewById<TextView>(Resource.Id.tabText).Text = Localization.App.AppResources.BgTrendReportsStatistics;
            tabTable.FindViewById<TextView>(Resource.Id.tabText).Text = Localization.App.AppResources.BgTrendReportsTable;
            tabSharing.FindViewById<TextView>(Resource.Id.tabText).Text = Localization.App.AppResources.ReportsShare;

            // Specify new intents for each tab to execute
            var graphIntent = new Intent(this, typeof(BgTrendGraphActivity))
                .AddFlags(ActivityFlags.ClearTop);
            var statsIntent = new Intent(this, typeof(BgTrendStatisticsActivity))
                .AddFlags(ActivityFlags.ClearTop);
            var tableIntent = new Intent(this, typeof(BgTrendTableActivity))
                .AddFlags(ActivityFlags.ClearTop);
            var shareIntent = new Intent(this, typeof(BgTrendSharingActivity))
                .AddFlags(ActivityFlags.ClearTop);

            // Tabs are added in _sectionOrder order with the tag constants, which
            // UpdateSelectedTab, ShowRotationToast and SetTrendViewModel rely on.
            _tabHost.AddTab(_tabHost.NewTabSpec(GraphTabName).SetIndicator(tabGraph).SetContent(graphIntent));
            _tabHost.AddTab(_tabHost.NewTabSpec(StatsTabName).SetIndicator(tabStats).SetContent(statsIntent));
            _tabHost.AddTab(_tabHost.NewTabSpec(TableTabName).SetIndicator(tabTable).SetContent(tableIntent));
            _tabHost.AddTab(_tabHost.NewTabSpec(SharingTabName).SetIndicator(tabSharing).SetContent(shareIntent));

            // Subscribed only after all tabs are added, so adding them does not reach
            // OnTabChanged.
            _tabHost.TabChanged += OnTabChanged;
        }

        private void UpdateSelectedTab(TrendReportSection section)
        {
            // Example: Statistics is at index 1 in _sectionOrder, so the second tab is shown.
            _tabHost.CurrentTab = _sectionOrder.IndexOf(section);
        }

        private void OnTabChanged(object sender, TabHost.TabChangeEventArgs e)
        {
            // Writes the section back to the view model, then hands the newly shown child the view
            // model.
            ViewModel.SelectedSection = _sectionOrder[_tabHost.CurrentTab];
            SetTrendViewModel();
        }

        private void SetTrendViewModel()
        {
            // Null when the current child has not been created yet or does not implement
            // IHasTrendViewModelActivity; in that case nothing happens.
            var activity = _activityManager.GetActivity(_tabHost.CurrentTabTag) as IHasTrendViewModelActivity;
            if (activity != null)
            {
                // Give the sub activity the same view model to work with.  To give the sharing
                // activity the correct child view models, send it special view models that own the
                // same core viewmodels.
                if (_tabHost.CurrentTabTag == SharingTabName)
                {
                    InjectViewModelsIntoSharingTab();
                }
                else
                {
                    activity.ViewModel.TrendViewModel = ViewModel;
                }
                
                // Refresh runs for each matching tab only after its view model has been set, so
                // the child reloads against it.
                activity.Refresh();
            }
        }

        private void InjectViewModelsIntoSharingTab()
        {
            // Both children are fetched by tag and cast directly, so this needs the graph and
            // sharing activities both present in the manager; the sharing view model gets this
            // activity's view model together with the graph child's.
            var graphActivity = (BgTrendGraphActivity)_activityManager.GetActivity(GraphTabName);
            var sharingActivity = (BgTrendSharingActivity)_activityManager.GetActivity(SharingTabName);

            sharingActivity.ViewModel.SetChildViewModels(ViewModel, graphActivity.ViewModel);
        }
    }
}
