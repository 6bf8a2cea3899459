/*
 * Drives the chart page of the shared three-day report. When the page asks for the graph, the
 * bridge loads the horizontal three-day sharing plot script; when the page reports the graph
 * drawn, it hands the WebView to the page-finished listener.
 */
using Android.Content;
using Android.Webkit;
using Java.Interop;
using Telvimex.AccuChekConnect.Android.Presentation.Reports;
using Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports;

namespace Telvimex.AccuChekConnect.Android.Presentation.StructuredTests.Reports
{
    public class ThreeDayReportSharingBridge : ThreeDayHighChartsBridge
    {
        string _jsString;
        private readonly IOnPageFinishedLoading _onPageFinishedLoading;

        public ThreeDayReportSharingBridge(WebView graph, ThreeDayTestGraphViewModel viewModel, IOnPageFinishedLoading onPageFinishedLoading, Context context)
            :base(graph, viewModel, context)
        {
            _onPageFinishedLoading = onPageFinishedLoading;
        }

        /// <summary>
        /// Gets the height.
        /// </summary>
        /// <returns>Height.</returns>
        [Export("getHeight"),JavascriptInterface]
        public override int GetHeight()
        {
            //not needed
            return 0;
        }

        /// <summary>
        /// Gets the width.
        /// </summary>
        /// <returns>Width.</returns>
        [Export("getWidth"),JavascriptInterface]
        public override int GetWidth()
        {
            //not needed
            return 0;
        }

        /// <summary>
        /// Loads the trend graph.
        /// </summary>
        [Export("loadThreeDayReportGraph"),JavascriptInterface]
        public void LoadThreeDayReportGraph()
        {
            // Without a WebView there is nothing to draw into.
            if (Container == null)
            {
                return;
            }

            _jsString = GetThreeDayGraphJsCall(true, true);

            // JavaScript interface calls arrive off the UI thread, so the script load is posted to
            // the WebView's thread.
            Container.Post(() => Container.LoadUrl(_jsString));
        }

        [Export("onGraphFinishedLoading"), JavascriptInterface]
        public void OnGraphFinishedLoading()
        {
            // Posted for the same reason. The listener receives the WebView once the chart has
            // rendered, and a null listener is skipped.
            Container.Post(() =>
            {
                if (_onPageFinishedLoading != null)
                {
                    _onPageFinishedLoading.OnPageFinishedLoading(Container);
                }
            });
        }
    }
}
