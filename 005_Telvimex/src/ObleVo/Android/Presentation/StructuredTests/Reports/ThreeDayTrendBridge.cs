/*
 * Connects a HighCharts web view's JavaScript to the three-day trend graph. Page script calls the
 * exported methods to read the container's size and to ask for the vertical or horizontal graph.
 * The bridge builds the script call and posts it to the container. For the vertical graph, it then
 * re-applies the last day selected through ShowSeries. _radioDay stores that selection and starts
 * at -1.
 */
using Android.Webkit;
using Telvimex.AccuChekConnect.Android.Presentation.Reports.Highcharts;
using Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports;
using Telvimex.AccuChekConnect.Android.Presentation.StructuredTests.Reports;

namespace Telvimex.ObleVo.Android.Presentation.StructuredTests.Reports
{
    public class ThreeDayTrendBridge : ThreeDayHighChartsBridge
    {

        private string _jsString;
        private int _radioDay = -1;

        public ThreeDayTrendBridge(HighChartsWebView graph, ThreeDayTestGraphViewModel viewModel, global::Android.Content.Context context) : base(graph, viewModel, context) { }

        [JavascriptInterface]
        [Java.Interop.Export("getHeight")]
        public override int GetHeight()
        {
            return Container.Height;
        }

        [JavascriptInterface]
        [Java.Interop.Export("getWidth")]
        public override int GetWidth()
        {
            return Container.Width;
        }

        [JavascriptInterface]
        [Java.Interop.Export("loadThreeDayGraph")]
        public void LoadThreeDayGraph()
        {
            LoadThreeDayTrend(false);
        }

        [JavascriptInterface]
        [Java.Interop.Export("loadHorizontalThreeDayGraph")]
        public void LoadHorizontalThreeDayGraph()
        {
            LoadThreeDayTrend(true);
        }


        /// <summary>
        /// The posted lambda reads the _jsString field when it runs, not when it is posted, so a
        /// later call that runs first would make both posts load the newer script.
        /// </summary>
        private void LoadThreeDayTrend(bool isHorizontal)
        {
            _jsString = GetThreeDayGraphJsCall(isHorizontal, false);
            if (Container != null)
            {
                Container.Post(() =>
                {
                    Container.LoadUrl(_jsString);
                });
                // Because it is posted after the graph load, the showSeries call runs once the
                // graph script has been sent. The horizontal graph skips it.
                if(!isHorizontal)
                {
                    ShowSeries(_radioDay);
                }
            }
        }

        /// <summary>
        /// Stores idx so the next vertical load can repeat it. For example, idx 2 sends
        /// "javascript:showSeries(2)".
        /// </summary>
        public void ShowSeries(int idx)
        {
            _radioDay = idx;
            Container.Post(() =>
            {
                Container.LoadUrl("javascript:showSeries(" + idx + ")");
            });
        }

    }
}
