/*
 * Lets page JavaScript report that a page has finished loading, and passes that on to a listener
 * on the WebView's UI thread. The WebView and the listener are held only through weak references,
 * so the bridge does not keep them alive. If either has been collected, the signal is dropped.
 * Size queries return 0, and the base class is given null.
 */
using Android.Webkit;
using Telvimex.AccuChekConnect.Android.Presentation.Reports.Highcharts;
using Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports;
using Telvimex.AccuChekConnect.Android.Presentation.Reports;
using Telvimex.Logging;
using System;

namespace Telvimex.ObleVo.Android.Presentation.StructuredTests.Reports
{
    public class TipReportSharingBridge : HighChartsBridge
    {

        private readonly WeakReference<WebView>  _containerReference;
        private readonly WeakReference<IOnPageFinishedLoading> _onPageFinishedLoadingReference;

        public TipReportSharingBridge(WebView container, IOnPageFinishedLoading onPageFinishedLoading, global::Android.Content.Context context) : base(null, context)
        {
            _containerReference = new WeakReference<WebView>(container);
            _onPageFinishedLoadingReference = new WeakReference<IOnPageFinishedLoading>(onPageFinishedLoading);
        }

        [JavascriptInterface]
        [Java.Interop.Export("getHeight")]
        public override int GetHeight()
        {
            return 0;
        }

        [JavascriptInterface]
        [Java.Interop.Export("getWidth")]
        public override int GetWidth()
        {
            return 0;
        }

        [JavascriptInterface]
        [Java.Interop.Export("onPageFinishedLoading")]
        public void OnPageFinishedLoading()
        {
            WebView container = null;
            IOnPageFinishedLoading onPageFinishedLoading = null;

            // Both targets must still exist before posting, because the container is needed to
            // call Post.
            if (!_containerReference.TryGetTarget(out container)
                || !_onPageFinishedLoadingReference.TryGetTarget(out onPageFinishedLoading))
            {
                return;
            }

            // The targets are checked again inside the delegate, because either one can be
            // collected between posting and running.
            container.Post(delegate
            {
                if (_onPageFinishedLoadingReference.TryGetTarget(out onPageFinishedLoading)
                    && _containerReference.TryGetTarget(out container))
                {
                    onPageFinishedLoading.OnPageFinishedLoading(container);
                }
            });
        }

    }
}
