using Android.Content;
using Android.Util;
using Android.Webkit;
using Autofac;
using Telvimex.AccuChekConnect.Android.Presentation.Reports.Highcharts;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Presentation.Main;
using Telvimex.AccuChekConnect.Presentation.Reports;

namespace Telvimex.AccuChekConnect.Android.Presentation.Reports
{
    public class BgTrendGraph : HighChartsWebView
    {
        private HighChartsBridge _bridge;

        public BgTrendGraph(Context context) : base(context)
        {
        }

        public BgTrendGraph(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetupBgTrend(TrendGraphViewModel viewModel)
        {
            var bridge = new BgTrendBridge(this, viewModel, Context);
            SetBridge(bridge);
            LongClickable = true;
        }

        public void SetupHomeScreenGraph(HomeScreenGraphViewModel viewModel)
        {
            // The home screen bridge also takes the user's settings and target range calculator
            // from the container.
            var bridge = new HomeScreenTrendBridge(this, viewModel, AppContainer.Instance.Resolve<IUserSettings>(),
                AppContainer.Instance.Resolve<IBgRangeCalculator>(), Context);
            SetBridge(bridge);
            // The home screen graph turns long presses off; only the report trend enables them.
            LongClickable = false;
        }

        private void SetBridge(HighChartsBridge bridge)
        {
            // Drops the previous bridge's script interface before registering the new one, so
            // calling either setup method again leaves only the latest bridge exposed to the chart
            // script.
            if (_bridge != null)
                RemoveJavascriptInterface(_bridge.Namespace);
            _bridge = bridge;
            AddJavascriptInterface(bridge, bridge.Namespace);
        }
    }
}
