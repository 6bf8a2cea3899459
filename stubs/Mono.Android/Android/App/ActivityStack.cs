// The stand-in host's activity manager (no Android class of this name): one in-process back stack of
// activities. Starting an activity creates the class its intent names, gives it the intent and runs
// OnCreate → OnStart → OnResume (pausing and stopping the one below); finishing one (Finish, Back) resumes
// the one below and hands it the result of a StartActivityForResult. Work asked for while another step runs
// (an activity that starts the next one in its OnCreate) waits until that step is done, as on Android;
// work asked for from another thread is posted to the UI thread. An intent no app activity answers (a
// browser, e-mail, the camera) is kept in ExternalIntents. The host reads Top and Activities.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    /// <summary>
    /// Keeps one back stack behind the gate lock and sends every change through Run, which queues
    /// each step in pending and drains the queue on the UI thread, so a lifecycle call made from
    /// inside another never nests. Remove adds the resume of the activity below and the destruction
    /// of the finished one to that same queue. Unlike Android, an intent for another app leaves the
    /// caller resumed, and saved state never comes back to OnCreate.
    /// </summary>
    public static class ActivityStack
    {
        static readonly object gate = new object();
        static readonly List<Activity> stack = new List<Activity>();
        static readonly Queue<Action> pending = new Queue<Action>();
        static readonly List<Intent> externalIntents = new List<Intent>();
        static bool running;

#pragma warning disable CA2255 // the host's own wiring, made when the stand-in assembly loads
        [System.Runtime.CompilerServices.ModuleInitializer]
#pragma warning restore CA2255
        internal static void Install()
        {
            HostEnvironment.ActivityStarter = (context, intent) => Start(context, intent, -1);
        }

        /// <summary>The activity on top of the stack (the one the user sees), or null.</summary>
        public static Activity Top
        {
            get { lock (gate) { return stack.LastOrDefault(); } }
        }

        /// <summary>The activities on the stack, bottom first.</summary>
        public static IList<Activity> Activities
        {
            get { lock (gate) { return stack.ToList(); } }
        }

        /// <summary>Intents started that no app activity answers (share, view, pick …), oldest first.</summary>
        public static IList<Intent> ExternalIntents
        {
            get { lock (gate) { return externalIntents.ToList(); } }
        }

        /// <summary>Host hook: the app class marked [Activity(MainLauncher = true)] in the registered assemblies.</summary>
        public static Type FindMainLauncher()
        {
            foreach (var assembly in HostEnvironment.Assemblies)
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                var main = types.FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                if (main != null)
                {
                    return main;
                }
            }
            return null;
        }

        /// <summary>Host hook: launches an activity class as the phone's launcher does (a new task, action MAIN).</summary>
        public static Activity Launch(Type activityType)
        {
            var intent = new Intent(Application.Context, activityType);
            intent.SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).AddFlags(ActivityFlags.NewTask);
            Start(Application.Context, intent, -1);
            return Top;
        }

        /// <summary>Host hook: the back key: the newest dialog shown over the top activity gets it, else the activity.</summary>
        public static void Back()
        {
            Run(() =>
            {
                var top = Top;
                var dialog = Dialog.ShowingDialogs.LastOrDefault(d => top == null || d.Owner == null || d.Owner == top || d.Owner.Parent == top);
                if (dialog != null)
                {
                    dialog.OnBackPressed();
                }
                else
                {
                    top?.OnBackPressed();
                }
            });
        }

        /// <summary>Host hook: finishes every activity (for a fresh start).</summary>
        public static void Reset()
        {
            Run(() =>
            {
                foreach (var activity in Activities.AsEnumerable().Reverse())
                {
                    activity.Finishing = true;
                    Remove(activity);
                }
                lock (gate)
                {
                    externalIntents.Clear();
                }
            });
        }

        /// <summary>Host hook: answers an external intent started for a result (a picked picture …).</summary>
        public static void DeliverResult(Activity target, int requestCode, Result resultCode, Intent data)
        {
            Run(() => target.PerformActivityResult(requestCode, resultCode, data));
        }

        /// <summary>Runs a step now, after the step in progress, or on the UI thread when called from another thread.</summary>
        static void Run(Action step)
        {
            var looper = Looper.MainLooper;
            if (looper.Thread != null && !looper.IsCurrentThread)
            {
                new Handler(looper).Post(() => Run(step));
                return;
            }
            lock (gate)
            {
                pending.Enqueue(step);
                if (running)
                {
                    return;
                }
                running = true;
            }
            try
            {
                while (true)
                {
                    Action next;
                    lock (gate)
                    {
                        if (pending.Count == 0)
                        {
                            break;
                        }
                        next = pending.Dequeue();
                    }
                    next();
                }
            }
            finally
            {
                lock (gate)
                {
                    running = false;
                    pending.Clear();
                }
            }
        }

        internal static string LabelOf(Type type)
        {
            var label = type.GetCustomAttribute<ActivityAttribute>()?.Label;
            return Android.Content.Res.ResourceTable.ResolveText(label) ?? type.Name;
        }

        static Type ResolveActivity(Intent intent)
        {
            var component = intent.Component;
            if (component == null)
            {
                return null;
            }
            var type = component.Type ?? HostEnvironment.FindType(component.ClassName) ?? LayoutInflater.FindType(component.ClassName);
            return type != null && typeof(Activity).IsAssignableFrom(type) ? type : null;
        }

        /// <summary>Starts the activity the intent names, for a caller (with a request code ≥ 0 for a result).</summary>
        public static void Start(Context caller, Intent intent, int requestCode)
        {
            intent = new Intent(intent);
            Run(() => DoStart(caller as Activity, intent, requestCode));
        }

        static void DoStart(Activity caller, Intent intent, int requestCode)
        {
            var type = ResolveActivity(intent);
            if (type == null)
            {
                lock (gate)
                {
                    // An intent no activity of the app resolves is only recorded here. On Android
                    // an intent that nothing answers throws ActivityNotFoundException, and one
                    // that another app answers pauses and stops the caller; in this stub the
                    // caller stays resumed.
                    externalIntents.Add(intent);
                }
                return;
            }
            var flags = intent.Flags;
            var attribute = type.GetCustomAttribute<ActivityAttribute>();
            bool singleTop = (flags & ActivityFlags.SingleTop) != 0 || attribute?.LaunchMode == Android.Content.PM.LaunchMode.SingleTop;
            if ((flags & ActivityFlags.ClearTask) != 0 && (flags & ActivityFlags.NewTask) != 0)
            {
                foreach (var old in Activities.AsEnumerable().Reverse())
                {
                    old.Finishing = true;
                    Remove(old);
                }
            }
            else if ((flags & ActivityFlags.ClearTop) != 0)
            {
                var existing = Activities.LastOrDefault(a => a.GetType() == type && !a.Finishing);
                if (existing != null)
                {
                    foreach (var above in Activities.SkipWhile(a => a != existing).Skip(1).Reverse())
                    {
                        above.Finishing = true;
                        Remove(above);
                    }
                    if (singleTop)
                    {
                        // As in the single-top branch below, the activity's Intent is replaced
                        // before OnNewIntent runs, unlike Android.
                        existing.Intent = intent;
                        existing.PerformNewIntent(intent);
                        Resume(existing);
                        return;
                    }
                    existing.Finishing = true;
                    Remove(existing);
                }
            }
            else if (singleTop && Top != null && Top.GetType() == type && !Top.Finishing)
            {
                var top = Top;
                Pause(top);
                // Android keeps the activity's Intent as the one that created it unless the
                // activity itself calls SetIntent; this stub replaces it before OnNewIntent runs.
                top.Intent = intent;
                top.PerformNewIntent(intent);
                Resume(top);
                return;
            }

            var below = Top;
            if (below != null)
            {
                Pause(below);
            }
            var activity = Create(type, intent);
            if (requestCode >= 0 && caller != null)
            {
                activity.ResultTo = caller;
                activity.RequestCode = requestCode;
            }
            lock (gate)
            {
                stack.Add(activity);
            }
            Bring(activity, null);
            if (activity.Finishing)
            {
                return;
            }
            if (below != null && stack.Contains(below))
            {
                bool noHistory = below.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true
                                 || (below.Intent != null && (below.Intent.Flags & ActivityFlags.NoHistory) != 0);
                if (noHistory)
                {
                    below.Finishing = true;
                    Remove(below);
                }
                else
                {
                    Stop(below);
                }
            }
        }

        static Activity Create(Type type, Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(type, true);
            activity.AttachBaseContext(Application.Context);
            activity.Intent = intent;
            return activity;
        }

        /// <summary>Creates a child activity of a parent (a tab's content) and brings it as far as the parent is.</summary>
        internal static Activity CreateEmbedded(Activity parent, Intent intent)
        {
            var type = ResolveActivity(intent) ?? throw new ActivityNotFoundException("No activity for " + intent);
            var activity = Create(type, intent);
            activity.Parent = parent;
            Bring(activity, parent.IsResumed ? (Activity.State?)null : Activity.State.Started);
            return activity;
        }

        /// <summary>Runs create, start and resume on a new activity, stopping early when it finishes itself.</summary>
        static void Bring(Activity activity, Activity.State? upTo)
        {
            // OnCreate always gets a null bundle here. The state Stop saves is never handed back,
            // unlike Android, which passes it to OnCreate when it recreates an activity.
            activity.PerformCreate(null);
            activity.LifecycleState = Activity.State.Created;
            Application.DispatchActivityCreated(activity, null);
            if (activity.Finishing)
            {
                Remove(activity);
                return;
            }
            activity.PerformStart();
            activity.LifecycleState = Activity.State.Started;
            Application.DispatchActivityStarted(activity);
            if (activity.Finishing)
            {
                Remove(activity);
                return;
            }
            if (upTo == Activity.State.Started)
            {
                return;
            }
            Resume(activity);
            if (activity.Finishing)
            {
                Remove(activity);
            }
        }

        internal static void Resume(Activity activity)
        {
            if (activity.LifecycleState == Activity.State.Resumed || activity.LifecycleState == Activity.State.Destroyed)
            {
                return;
            }
            if (activity.LifecycleState == Activity.State.Stopped)
            {
                activity.PerformRestart();
                activity.PerformStart();
                activity.LifecycleState = Activity.State.Started;
                Application.DispatchActivityStarted(activity);
            }
            var results = activity.PendingResults.ToList();
            activity.PendingResults.Clear();
            foreach (var result in results)
            {
                result();
            }
            activity.PerformResume();
            activity.LifecycleState = Activity.State.Resumed;
            Application.DispatchActivityResumed(activity);
            if (activity.MenuInvalid && activity.Parent == null)
            {
                BuildMenu(activity);
            }
        }

        internal static void BuildMenu(Activity activity)
        {
            activity.MenuInvalid = false;
            var menu = new MenuImpl();
            activity.OptionsMenu = activity.OnCreateOptionsMenu(menu) && activity.OnPrepareOptionsMenu(menu) ? menu : null;
        }

        internal static void Pause(Activity activity)
        {
            if (activity.LifecycleState != Activity.State.Resumed)
            {
                return;
            }
            activity.PerformPause();
            activity.LifecycleState = Activity.State.Paused;
            Application.DispatchActivityPaused(activity);
        }

        internal static void Stop(Activity activity)
        {
            Pause(activity);
            if (activity.LifecycleState != Activity.State.Paused && activity.LifecycleState != Activity.State.Started)
            {
                return;
            }
            if (!activity.Finishing)
            {
                var state = new Bundle();
                activity.PerformSaveInstanceState(state);
                Application.DispatchActivitySaveInstanceState(activity, state);
            }
            activity.PerformStop();
            activity.LifecycleState = Activity.State.Stopped;
            Application.DispatchActivityStopped(activity);
        }

        internal static void Destroy(Activity activity)
        {
            if (activity.LifecycleState == Activity.State.Destroyed)
            {
                return;
            }
            Stop(activity);
            foreach (var dialog in Dialog.ShowingDialogs.Where(d => d.Owner == activity).ToList())
            {
                dialog.Dismiss();
            }
            activity.PerformDestroy();
            activity.LifecycleState = Activity.State.Destroyed;
            Application.DispatchActivityDestroyed(activity);
        }

        /// <summary>
        /// Takes a finishing activity off the stack: its result is queued for its caller; the one below resumes,
        /// then the finished one is stopped and destroyed (as on Android).
        /// </summary>
        static void Remove(Activity activity)
        {
            bool wasTop;
            lock (gate)
            {
                wasTop = stack.LastOrDefault() == activity;
                stack.Remove(activity);
            }
            Pause(activity);
            var caller = activity.ResultTo;
            if (caller != null && !caller.IsDestroyed)
            {
                int requestCode = activity.RequestCode;
                var code = activity.ResultCode;
                var data = activity.ResultData;
                caller.PendingResults.Add(() => caller.PerformActivityResult(requestCode, code, data));
                if (caller.IsResumed)
                {
                    lock (gate)
                    {
                        pending.Enqueue(() =>
                        {
                            Pause(caller);
                            Resume(caller);
                        });
                    }
                }
            }
            if (wasTop && Top != null)
            {
                var below = Top;
                lock (gate)
                {
                    pending.Enqueue(() =>
                    {
                        if (Top == below)
                        {
                            Resume(below);
                        }
                    });
                    pending.Enqueue(() => Destroy(activity));
                }
            }
            else
            {
                Destroy(activity);
            }
        }

        internal static void Finish(Activity activity)
        {
            if (activity.Finishing && !Activities.Contains(activity))
            {
                return;
            }
            activity.Finishing = true;
            if (activity.Parent != null)
            {
                activity.Parent.Finish();
                return;
            }
            Run(() =>
            {
                if (Activities.Contains(activity))
                {
                    Remove(activity);
                }
            });
        }

        internal static void FinishAffinity(Activity activity)
        {
            Run(() =>
            {
                foreach (var old in Activities.TakeWhile(a => a != activity).Concat(new[] { activity }).Reverse().ToList())
                {
                    old.Finishing = true;
                    if (Activities.Contains(old))
                    {
                        Remove(old);
                    }
                }
            });
        }

        internal static void FinishStartedFor(Activity caller, int requestCode)
        {
            foreach (var started in Activities.Where(a => a.ResultTo == caller && a.RequestCode == requestCode))
            {
                Finish(started);
            }
        }
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message)
            : base(message)
        {
        }
    }
}
