/*
 * Shows a three-day trend chart in a web view. SetupBgTrend wraps a view model in a
 * ThreeDayTrendBridge and registers it as a JavaScript interface. LoadThreeDayTrendGraph loads one
 * of two bundled HTML pages, and SetRadioDay forwards a day index to the bridge. SetupBgTrend must
 * run before SetRadioDay, since _bridge stays null until then.
 */
using System;

using Android.Content;
using Android.Util;

using Telvimex.AccuChekConnect.Android.Presentation.Reports.Highcharts;
using Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports;
using Telvimex.ObleVo.Android.Presentation.StructuredTests.Reports;

namespace Telvimex.AccuChekConnect.Android.Presentation.StructuredTests.Reports
{
    public class ThreeDayTrendGraph : HighChartsWebView
    {

        private ThreeDayTrendBridge _bridge;

        private static readonly string ThreeDayHorizontalUrl = "file:///android_asset/3day_horizontal.html";
        private static readonly string ThreeDayVerticalUrl   = "file:///android_asset/3day_vertical.html";

        public ThreeDayTrendGraph(Context context) : base(context) { }
        public ThreeDayTrendGraph(Context context, IAttributeSet attrs) : base(context, attrs) { }


        public void SetupBgTrend(ThreeDayTestGraphViewModel viewModel)
        {
            ThreeDayTrendBridge bridge = new ThreeDayTrendBridge(this, viewModel, Context);
            SetBridge(bridge);
            this.LongClickable = true;
        }

        void SetBridge(ThreeDayTrendBridge bridge)
        {
            // Unregisters the earlier bridge's namespace so repeated setup leaves only the newest
            // bridge exposed to the page.
            if (_bridge != null)
                this.RemoveJavascriptInterface(_bridge.Namespace);
            _bridge = bridge;
            
            this.AddJavascriptInterface(bridge, bridge.Namespace);
        }

        public void LoadThreeDayTrendGraph(bool horizontal)
        {
            ClearGraphContainer();

            // Starts from the horizontal page; passing false switches to the vertical one.
            String url = ThreeDayHorizontalUrl;
            if (!horizontal)
                url = ThreeDayVerticalUrl;


            this.LoadUrl(url);
        }

        public virtual void SetRadioDay(int idx)
        {
            // The index is passed through unchanged, with no range check here.
            _bridge.ShowSeries(idx);
        }
    }
}
