// Stand-in for android.app.Activity: a screen of the app. The activity stack (ActivityStack) creates it for
// an intent and runs its lifecycle (OnCreate → OnStart → OnResume …, back, finish, results); its content
// view is inflated from the app's layout XML into its window, and its options menu and action bar keep
// what the app puts in them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// Models an activity whose On… hooks are reached through the internal Perform methods.
    /// SetResult records the result code and data in internal fields. The window, action bar and
    /// content view are made on first use. Result and the two int constants carry Android's result
    /// codes.
    /// </summary>
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1,
    }

    public class Activity : ContextWrapper
    {
        public const int ResultOk = -1;
        public const int ResultCanceled = 0;

        internal enum State
        {
            Initialized,
            Created,
            Started,
            Resumed,
            Paused,
            Stopped,
            Destroyed,
        }

        internal State LifecycleState;
        internal bool Finishing;
        internal Activity ResultTo;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal readonly List<Action> PendingResults = new List<Action>();
        internal bool MenuInvalid = true;
        internal bool CalledBase;

        Window window;
        ActionBar actionBar;
        string title;

        public Activity()
        {
        }

        /// <summary>The wrapper constructor of a Java peer; on the stand-in host every activity is its own Java side.</summary>
        protected Activity(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        /// <summary>The intent that started the activity (or the one set since).</summary>
        public Intent Intent { get; set; }

        public Activity Parent { get; internal set; }

        public bool IsChild
        {
            get { return Parent != null; }
        }

        public virtual bool IsFinishing
        {
            get { return Finishing; }
        }

        public bool IsDestroyed
        {
            get { return LifecycleState == State.Destroyed; }
        }

        /// <summary>True between OnResume and OnPause.</summary>
        public bool IsResumed
        {
            get { return LifecycleState == State.Resumed; }
        }

        public Application Application
        {
            get { return Application.Context as Application; }
        }

        public virtual string Title
        {
            get { return title ?? ActivityStack.LabelOf(GetType()); }
            set
            {
                title = value;
                OnTitleChanged(value);
            }
        }

        public void SetTitle(int titleId)
        {
            Title = Resources.GetString(titleId);
        }

        protected virtual void OnTitleChanged(string title)
        {
        }

        public Window Window
        {
            get { return window ?? (window = new Window(this)); }
        }

        public IWindowManager WindowManager { get; } = new WindowManagerImpl();

        public virtual ActionBar ActionBar
        {
            get { return actionBar ?? (actionBar = new ActionBar(this)); }
        }

        /// <summary>
        /// Returns true for every feature and acts only on NoTitle, by hiding the action bar. It
        /// never checks whether content is already set, whereas Android throws when a feature is
        /// requested after the content is set.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures featureId)
        {
            if (featureId == WindowFeatures.NoTitle)
            {
                ActionBar.Hide();
            }
            return true;
        }

        public LayoutInflater LayoutInflater
        {
            get { return new LayoutInflater(this); }
        }

        public MenuInflater MenuInflater
        {
            get { return new MenuInflater(this); }
        }

        public View CurrentFocus
        {
            get { return Window.CurrentFocus; }
        }

        public ScreenOrientation RequestedOrientation { get; set; }

        public ComponentName ComponentName
        {
            get { return new ComponentName(this, GetType()); }
        }

        public string LocalClassName
        {
            // Gives the full type name, whereas Android gives the class name with the app's
            // package prefix removed.
            get { return GetType().FullName; }
        }

        // ---- content ----

        /// <summary>The view the activity shows (its content view), or null before SetContentView.</summary>
        public View ContentView
        {
            get { return Window.DecorView.ChildCount == 0 ? null : Window.DecorView.GetChildAt(0); }
        }

        public virtual void SetContentView(int layoutResID)
        {
            Window.DecorView.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, Window.DecorView, true);
        }

        public virtual void SetContentView(View view)
        {
            SetContentView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        public virtual void SetContentView(View view, ViewGroup.LayoutParams @params)
        {
            Window.DecorView.RemoveAllViews();
            (view.Parent as ViewGroup)?.RemoveView(view);
            Window.DecorView.AddView(view, @params);
        }

        public View FindViewById(int id)
        {
            return id == Android.Resource.Id.ActionBar ? ActionBar.View : Window.DecorView.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        // ---- lifecycle (run by ActivityStack) ----

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            CalledBase = true;
        }

        protected virtual void OnPostCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPostResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public virtual void OnUserInteraction()
        {
        }

        public virtual void OnWindowFocusChanged(bool hasFocus)
        {
        }

        internal void PerformCreate(Bundle state)
        {
            OnCreate(state);
            // OnRestoreInstanceState and then OnPostCreate run here, straight after OnCreate and
            // before any OnStart; on Android both run after OnStart.
            if (state != null)
            {
                OnRestoreInstanceState(state);
            }
            OnPostCreate(state);
        }

        internal void PerformStart() { OnStart(); }
        internal void PerformRestart() { OnRestart(); }
        internal void PerformResume() { OnResume(); OnPostResume(); }
        internal void PerformPause() { OnPause(); }
        internal void PerformStop() { OnStop(); }
        internal void PerformDestroy() { OnDestroy(); }
        internal void PerformNewIntent(Intent intent) { OnNewIntent(intent); }
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) { OnActivityResult(requestCode, resultCode, data); }
        internal void PerformSaveInstanceState(Bundle outState) { OnSaveInstanceState(outState); }

        // ---- starting and finishing ----

        public override void StartActivity(Intent intent)
        {
            ActivityStack.Start(this, intent, -1);
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            ActivityStack.Start(this, intent, requestCode);
        }

        public void StartActivityForResult(Type activityType, int requestCode)
        {
            StartActivityForResult(new Intent(this, activityType), requestCode);
        }

        public void SetResult(Result resultCode)
        {
            SetResult(resultCode, null);
        }

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        /// <summary>Closes the activity: it is paused, stopped and destroyed, and its result goes to the one that started it for one.</summary>
        public virtual void Finish()
        {
            ActivityStack.Finish(this);
        }

        /// <summary>Finishes this activity and every one below it on the stack.</summary>
        public void FinishAffinity()
        {
            ActivityStack.FinishAffinity(this);
        }

        /// <summary>Finishes the activities this one started with the request code.</summary>
        public void FinishActivity(int requestCode)
        {
            ActivityStack.FinishStartedFor(this, requestCode);
        }

        /// <summary>The back key: finishes the activity.</summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        public void RunOnUiThread(Action action)
        {
            var looper = Looper.MainLooper;
            // Runs the action inline both when the main looper has no thread and when called on
            // the UI thread. Android always has a main thread, so there only a call from it runs
            // inline.
            if (looper.Thread == null || looper.IsCurrentThread)
            {
                action();
            }
            else
            {
                new Handler(looper).Post(action);
            }
        }

        /// <summary>The user allows every permission asked for: the answer comes at once, all granted.</summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            Android.Content.Context.Grant(permissions);
            var results = new Permission[permissions.Length];
            for (int i = 0; i < results.Length; i++)
            {
                results[i] = Permission.Granted;
            }
            OnRequestPermissionsResult(requestCode, permissions, results);
        }

        public bool ShouldShowRequestPermissionRationale(string permission)
        {
            // Always false here; Android returns true after the user has turned a request down.
            return false;
        }

        // ---- options menu ----

        /// <summary>The options menu as the activity built it, or null when it shows none.</summary>
        public MenuImpl OptionsMenu { get; internal set; }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnPrepareOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public void InvalidateOptionsMenu()
        {
            MenuInvalid = true;
            if (IsResumed)
            {
                ActivityStack.BuildMenu(this);
            }
        }

        /// <summary>Host hook: taps a menu item (or, with Android.Resource.Id.Home, the action bar's home/up button).</summary>
        public bool PerformOptionsItem(int itemId)
        {
            var item = itemId == Android.Resource.Id.Home ? HomeItem : OptionsMenu?.FindItem(itemId);
            return item != null && item.IsEnabled && OnOptionsItemSelected(item);
        }

        IMenuItem HomeItem
        {
            get { return new MenuImpl().Add(0, Android.Resource.Id.Home, 0, "Home"); }
        }

        // ---- touch ----

        public virtual bool DispatchTouchEvent(MotionEvent ev)
        {
            // Called for every event here; Android calls OnUserInteraction only for a down event.
            OnUserInteraction();
            return Window.DecorView.DispatchTouchEvent(ev) || OnTouchEvent(ev);
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        public override Java.Lang.Object GetSystemService(string name)
        {
            if (name == WindowService)
            {
                return (Java.Lang.Object)WindowManager;
            }
            return base.GetSystemService(name);
        }

        public override string ToString()
        {
            return GetType().Name;
        }
    }

    /// <summary>An activity that can hold the fragments a layout's &lt;fragment&gt; elements name.</summary>
    internal interface IFragmentHost
    {
        void InflateFragment(Type type, Android.Widget.FrameLayout container, string tag);
    }
}
