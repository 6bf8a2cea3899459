using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Webkit;

namespace Telvimex.AccuChekConnect.Android.Presentation.Reports.Highcharts
{
    /// <summary>
    /// A web view that shows a chart page: scripts are on, since the page draws the chart and
    /// calls its <see cref="HighChartsBridge"/>.
    /// </summary>
    public class HighChartsWebView : WebView
    {
        private const string BlankPage = "about:blank";

        protected HighChartsWebView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public HighChartsWebView(Context context)
            : base(context)
        {
            Settings.JavaScriptEnabled = true;
        }

        public HighChartsWebView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Settings.JavaScriptEnabled = true;
        }

        /// <summary>
        /// Drops the chart shown, so a page that loads next never shows the old one first.
        /// </summary>
        public void ClearGraphContainer()
        {
            LoadUrl(BlankPage);
        }
    }
}
