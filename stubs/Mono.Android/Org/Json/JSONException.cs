// Stand-in for org.json.JSONException (Org.Json.JSONException): a JSON text or value that is not what was asked for.
using Android.Runtime;

namespace Org.Json
{
    [Register("org/json/JSONException")]
    public class JSONException : Java.Lang.Exception
    {
        public JSONException(string message)
            : base(message)
        {
        }
    }
}
