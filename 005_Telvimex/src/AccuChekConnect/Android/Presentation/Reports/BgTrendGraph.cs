/*
 * Hosts a Highcharts page in a WebView and wires one JavaScript bridge at a time, for either a
 * trend view model or a home-screen view model. Each setup method builds its bridge and registers
 * it under the bridge's namespace, replacing any earlier one. LoadBgTrendGraph then loads the
 * local page and plots the data once the page finishes. Long-click is enabled only in trend mode.
 */
using Android.Content;
using Android.Util;
using Android.Webkit;
using Autofac;
using Telvimex.AccuChekConnect.Android.Presentation.Reports.Highcharts;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using JavascriptGraphHelper = Telvimex.AccuChekConnect.Presentation.Graphing.JavascriptGraphHelper;
using Telvimex.AccuChekConnect.Presentation.Main;
using Telvimex.AccuChekConnect.Presentation.Reports;
using Telvimex.ObleVo.Android.Presentation.Reports;

namespace Telvimex.AccuChekConnect.Android.Presentation.Reports
{
    public class BgTrendGraph : HighChartsWebView
    {
        /// <summary>
        /// The currently registered bridge, kept so SetBridge can unregister its namespace before
        /// adding a new bridge.
        /// </summary>
        private HighChartsBridge _bridge;

        public BgTrendGraph(Context context) : base(context)
        {
        }

        public BgTrendGraph(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        private const string BgTrendUrl = "file:///android_asset/bgtrend.html";

        /// <summary>
        /// Set only by SetupBgTrend and read by the plot lambda when the page finishes loading.
        /// </summary>
        private TrendGraphViewModel _trendViewModel;

        public void SetupBgTrend(TrendGraphViewModel viewModel)
        {
            _trendViewModel = viewModel;
            var bridge = new BgTrendBridge(this, viewModel, Context);
            SetBridge(bridge);
            LongClickable = true;
        }

        public void SetupHomeScreenGraph(HomeScreenGraphViewModel viewModel)
        {
            // The home-screen bridge gets user settings and the range calculator from the app
            // container rather than from the caller.
            var bridge = new HomeScreenTrendBridge(this, viewModel, AppContainer.Instance.Resolve<IUserSettings>(),
                AppContainer.Instance.Resolve<IBgRangeCalculator>(), Context);
            SetBridge(bridge);
            LongClickable = false;
        }

        /// <summary>
        /// Loads the trend chart page and, once it is loaded, plots the view model's readings with
        /// the health events as hearts. SetupBgTrend must have run first.
        /// </summary>
        public void LoadBgTrendGraph()
        {
            ClearGraphContainer();
            // The script is built inside a lambda, so the readings are read when the page finishes
            // loading, not when this method runs.
            SetWebViewClient(new PlotOnPageFinished(() => JavascriptGraphHelper.BuildPlotPointsJavascriptCall(
                _trendViewModel.GetRange, _trendViewModel.EntriesWithBgValues, _trendViewModel.EntriesWithEvents)));
            LoadUrl(BgTrendUrl);
        }

        private sealed class PlotOnPageFinished : WebViewClient
        {
            private readonly System.Func<string> _plotScript;

            public PlotOnPageFinished(System.Func<string> plotScript)
            {
                _plotScript = plotScript;
            }

            public override void OnPageFinished(WebView view, string url)
            {
                // Finished loads of any other URL are ignored, so plotting happens only for the
                // trend page.
                if (url == BgTrendUrl)
                {
                    view.LoadUrl(_plotScript());
                }
            }
        }

        private void SetBridge(HighChartsBridge bridge)
        {
            // Removing the old namespace first keeps a second setup from leaving the previous
            // bridge callable from page script alongside the new one.
            if (_bridge != null)
                RemoveJavascriptInterface(_bridge.Namespace);
            _bridge = bridge;
            AddJavascriptInterface(bridge, bridge.Namespace);
        }
    }
}
