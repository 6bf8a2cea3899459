namespace Telvimex.AccuChekConnect.Android.Presentation.Reports
{
    using global::Android.Webkit;

    /// <summary>
    /// Told by a chart bridge when the page in the web view has finished drawing.
    /// </summary>
    public interface IOnPageFinishedLoading
    {
        void OnPageFinishedLoading(WebView webView);
    }
}
