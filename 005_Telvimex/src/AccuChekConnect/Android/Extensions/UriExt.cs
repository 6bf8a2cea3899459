/*
 * Converts URIs between the .NET and Android types through their string form.
 */
using AndroidUri = Android.Net.Uri;
using SystemUri = System.Uri;

namespace Telvimex.AccuChekConnect.Android.Extensions
{
    public static class UriExt
    {
        public static AndroidUri ToAndroid(this SystemUri target)
        {
            // OriginalString passes the text as it was given, not an escaped form.
            return AndroidUri.Parse(target.OriginalString);
        }

        public static SystemUri ToSystem(this AndroidUri target)
        {
            return new SystemUri(target.ToString());
        }
    }
}
