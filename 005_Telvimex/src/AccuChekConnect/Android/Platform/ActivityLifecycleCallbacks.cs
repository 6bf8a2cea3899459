/*
 * Tracks whether any activity is in the foreground by counting resume and pause callbacks across
 * every activity it is registered for.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Java.Lang;

namespace Telvimex.AccuChekConnect.Android.Platform
{
    public class ActivityLifecycleCallbacks : Object, global::Android.App.Application.IActivityLifecycleCallbacks
    {
        private uint _resumed;
        private uint _paused;

        /// <summary>
        /// Visible while resumes outnumber pauses: resuming A gives 1 to 0 (visible), pausing A
        /// gives 1 to 1 (not), and resuming B gives 2 to 1 (visible again).
        /// </summary>
        public bool IsVisible => _resumed > _paused;

        public ActivityLifecycleCallbacks() : base()
        {
        }

        /// <summary>
        /// Used by the Java bridge to wrap an existing Java instance.
        /// </summary>
        public ActivityLifecycleCallbacks(nint handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public ActivityLifecycleCallbacks(ApplicationContext context, IAttributeSet attrs, int defStype)
        {
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
        }

        public void OnActivityDestroyed(Activity activity)
        {
        }

        public void OnActivityPaused(Activity activity)
        {
            _paused++;
        }

        public void OnActivityResumed(Activity activity)
        {
            _resumed++;
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }

        public void OnActivityStarted(Activity activity)
        {
        }

        public void OnActivityStopped(Activity activity)
        {
        }
    }
}
