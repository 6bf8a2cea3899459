// Stand-in for android.app.Application: the process-wide application object and its context; the activity
// stack reports each activity's lifecycle steps to it (Dispatch…), and it hands them on to the callbacks
// registered with it.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        static Context context;

        readonly List<IActivityLifecycleCallbacks> lifecycleCallbacks = new List<IActivityLifecycleCallbacks>();

        public Application()
        {
        }

        /// <summary>The application context; the host sets it when it starts the app.</summary>
        public static Context Context
        {
            // When nothing is set, this stub builds a bare Application on first read and keeps it;
            // on Android the runtime supplies the real application context.
            get { return context ?? (context = new Application()); }
            set { context = value; }
        }

        public override Context ApplicationContext
        {
            get { return this; }
        }

        public virtual void OnCreate()
        {
        }

        public interface IActivityLifecycleCallbacks : Android.Runtime.IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityStarted(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityStopped(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityDestroyed(Activity activity);
        }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (lifecycleCallbacks)
            {
                lifecycleCallbacks.Add(callback);
            }
        }

        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (lifecycleCallbacks)
            {
                lifecycleCallbacks.Remove(callback);
            }
        }

        static void Dispatch(Action<IActivityLifecycleCallbacks> call)
        {
            // Callbacks only reach an Application that is set as Application.Context; any other
            // context, or none, drops the call silently, unlike Android, where each activity
            // reports to its own application.
            var application = context as Application;
            if (application == null)
            {
                return;
            }
            IActivityLifecycleCallbacks[] callbacks;
            lock (application.lifecycleCallbacks)
            {
                callbacks = application.lifecycleCallbacks.ToArray();
            }
            foreach (var callback in callbacks)
            {
                call(callback);
            }
        }

        /// <summary>Host hooks: the activity stack reports each lifecycle step here, after the activity's own method.</summary>
        public static void DispatchActivityCreated(Activity activity, Bundle savedInstanceState) { Dispatch(c => c.OnActivityCreated(activity, savedInstanceState)); }
        public static void DispatchActivityStarted(Activity activity) { Dispatch(c => c.OnActivityStarted(activity)); }
        public static void DispatchActivityResumed(Activity activity) { Dispatch(c => c.OnActivityResumed(activity)); }
        public static void DispatchActivityPaused(Activity activity) { Dispatch(c => c.OnActivityPaused(activity)); }
        public static void DispatchActivityStopped(Activity activity) { Dispatch(c => c.OnActivityStopped(activity)); }
        public static void DispatchActivitySaveInstanceState(Activity activity, Bundle outState) { Dispatch(c => c.OnActivitySaveInstanceState(activity, outState)); }
        public static void DispatchActivityDestroyed(Activity activity) { Dispatch(c => c.OnActivityDestroyed(activity)); }
    }
}
