using Android.Content;
using Telvimex.AccuChekConnect.Core.Web;

namespace Telvimex.AccuChekConnect.Android.Platform
{
    /// <summary>
    /// Opens a page in the phone's browser, and a new mail in its mail app.
    /// </summary>
    public class WebBrowser : IWebBrowser, IEmailClient
    {
        private readonly Context _context;

        public WebBrowser(ApplicationContext appContext)
        {
            _context = appContext.AppContext;
        }

        public void OpenUrl(string url)
        {
            Start(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(url)));
        }

        public void OpenEmailClient()
        {
            var intent = new Intent(Intent.ActionMain);
            intent.AddCategory(Intent.CategoryAppEmail);
            Start(intent);
        }

        private void Start(Intent intent)
        {
            // Started from the application's context, so the browser opens in a task of its own.
            intent.AddFlags(ActivityFlags.NewTask);
            _context.StartActivity(intent);
        }
    }
}
