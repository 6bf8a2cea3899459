// Stand-in for androidx.core.app.ActivityCompat: hands on to the Activity calls.
using Android.App;

namespace AndroidX.Core.App
{
    public class ActivityCompat : Java.Lang.Object
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            // Calls go straight to the activity, with no version checks.
            activity.RequestPermissions(permissions, requestCode);
        }

        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission)
        {
            return activity.ShouldShowRequestPermissionRationale(permission);
        }
    }
}
