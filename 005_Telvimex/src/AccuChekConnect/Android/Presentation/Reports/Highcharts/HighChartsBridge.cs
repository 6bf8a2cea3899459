using Android.Content;
using Android.Webkit;
using Java.Interop;

namespace Telvimex.AccuChekConnect.Android.Presentation.Reports.Highcharts
{
    /// <summary>
    /// The object a chart page calls back into: it is added to the page's web view under
    /// <see cref="Namespace"/>, and each bridge tells the page the size to draw at and feeds it
    /// the data of its view model.
    /// </summary>
    public abstract class HighChartsBridge : Java.Lang.Object
    {
        /// <summary>
        /// The name the chart pages call the bridge by.
        /// </summary>
        public const string BridgeNamespace = "Android";

        protected HighChartsBridge(object viewModel, Context context)
        {
            Context = context;
        }

        protected Context Context { get; }

        public virtual string Namespace
        {
            get { return BridgeNamespace; }
        }

        [Export("getHeight")]
        [JavascriptInterface]
        public abstract int GetHeight();

        [Export("getWidth")]
        [JavascriptInterface]
        public abstract int GetWidth();
    }
}
