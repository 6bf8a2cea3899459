/*
 * Shows the three-day test graph tab, which the reports screen feeds through
 * IHasThreeDayViewModelActivity. Once the parent three-day view model is assigned, a binding on
 * that view model's Test reloads the graph whenever the test changes. Portrait shows one day at a
 * time, picked with radio buttons, and landscape shows all three days. Refresh rebuilds the layout
 * before reloading, so the current orientation is picked up.
 */
using System.ComponentModel;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Graphing;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports;

namespace Telvimex.AccuChekConnect.Android.Presentation.StructuredTests.Reports
{
    [Activity]
    public class ThreeDayTestGraphActivity : ActivityBase, IHasThreeDayViewModelActivity
    {
        private ThreeDayTrendGraph _graph;

        protected override bool HasActionBarBackButton
        {
            get
            {
                return false;
            }
        }

        protected override string LabelTitle
        {
            get
            {
                return null;
            }
        }

        private ThreeDayTestGraphViewModel _viewModel;
        /// <summary>
        /// Created on first access, so OnCreate, the bindings and the parent screen all share one
        /// instance.
        /// </summary>
        public ThreeDayTestGraphViewModel ViewModel => _viewModel ?? (_viewModel = this.CreateViewModel<ThreeDayTestGraphViewModel>());

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            LoadAndroidView();

            // The inner binding on Test is set up only when a three-day view model is present;
            // until then no binding triggers a graph load.
            Bindings.OneWayBind<ThreeDayTestGraphViewModel, ThreeDayTestReportsViewModel>(ViewModel, vm => vm.ThreeDayViewModel, vm =>
            {
                if (vm != null)
                {
                    Bindings.OneWayBind(vm, tdvm => tdvm.Test, ReloadGraph);
                }
            });
        }

        private void LoadAndroidView()
        {
            SetContentView(Resource.Layout.activity_threedaytestgraph);
            FindViewById<TextView>(Resource.Id.threeday_report_home_loading).Text = AppResources.HomeLoading;

            // The day selector and meal headers are wired only in portrait; landscape plots all
            // days, so no selector is hooked up.
            if (Resources.Configuration.Orientation == global::Android.Content.Res.Orientation.Portrait)
            {
                FindViewById<RadioGroup>(Resource.Id.threeday_radio_group).CheckedChange += OnCheckedChanged;
                FindViewById<TextView>(Resource.Id.threeday_grax_day_one_button).Text = AppResources.ThreeDayDayOneButton;
                FindViewById<TextView>(Resource.Id.threeday_grax_day_two_button).Text = AppResources.ThreeDayDayTwoButton;
                FindViewById<TextView>(Resource.Id.threeday_grax_day_three_button).Text = AppResources.ThreeDayDayThreeButton;
                FindViewById<TextView>(Resource.Id.breakfast_header).Text = AppResources.BreakfastTitle;
                FindViewById<TextView>(Resource.Id.lunch_header).Text = AppResources.LunchTitle;
                FindViewById<TextView>(Resource.Id.dinner_header).Text = AppResources.DinnerTitle;
                FindViewById<TextView>(Resource.Id.empty_field).Text = AppResources.EmptyField;
            }

            _graph = FindViewById<ThreeDayTrendGraph>(Resource.Id.details_graph_container);
            _graph.SetupBgTrend(ViewModel);
            // Starts on the first day, index 0.
            _graph.SetRadioDay(0);
        }

        private void OnCheckedChanged(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            // Maps the three buttons to day indexes 0 to 2; any other id leaves the selection
            // unchanged.
            switch (e.CheckedId)
            {
                case Resource.Id.threeday_grax_day_one_button:
                    _graph.SetRadioDay(0);
                    break;
                case Resource.Id.threeday_grax_day_two_button:
                    _graph.SetRadioDay(1);
                    break;
                case Resource.Id.threeday_grax_day_three_button:
                    _graph.SetRadioDay(2);
                    break;
            }
        }

        /// <summary>
        /// Called by the hosting reports screen after it assigns the three-day view model, so the
        /// layout and graph match the current orientation.
        /// </summary>
        public void Refresh()
        {
            LoadAndroidView();
            ReloadGraph();
        }

        protected override MenuViewModel GetMenuItems()
        {
            return MenuHelper.DefaultMenu();
        }

        IHasThreeDayViewModel IHasThreeDayViewModelActivity.ViewModel => ViewModel;

        private void ReloadGraph()
        {
            // Landscape plots three days side by side; portrait plots one.
            var isHorizontal = Resources.Configuration.Orientation == global::Android.Content.Res.Orientation.Landscape;

            // Data is loaded before the chart is drawn, so the bridge reads the current dates and
            // ranges.
            ViewModel.LoadData();

            var instance = WebViewDatabase.GetInstance(this);

            // The graph loads only when a WebView database instance is available.
            if (instance != null)
            {
                _graph.LoadThreeDayTrendGraph(isHorizontal);
            }
        }
    }
}
