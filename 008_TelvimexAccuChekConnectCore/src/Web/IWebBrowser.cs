/*
 * Opens a URL, given as a string, through a single method.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    public interface IWebBrowser
    {
        void OpenUrl(string url);
    }
}
