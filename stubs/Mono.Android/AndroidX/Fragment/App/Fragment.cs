// Stand-in for androidx.fragment.app.Fragment: a part of an activity's screen. Its fragment manager runs its
// lifecycle with the activity's (OnAttach, OnCreate, OnCreateView into its container, OnViewCreated,
// OnStart, OnResume … OnDestroyView, OnDestroy, OnDetach).
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object
    {
        internal enum State
        {
            Initialized,
            Created,
            ViewCreated,
            Started,
            Resumed,
        }

        internal State LifecycleState;
        internal int ContainerId;
        internal ViewGroup Container;

        public Fragment()
        {
        }

        /// <summary>Creates the fragment class a name gives (its C# or Java-style name) and hands it the arguments.</summary>
        public static Fragment Instantiate(Context context, string fname, Bundle args)
        {
            // A class that cannot be found throws InvalidOperationException here, where AndroidX
            // throws Fragment.InstantiationException.
            var type = LayoutInflater.FindType(fname) ?? HostEnvironment.FindType(fname)
                       ?? throw new InvalidOperationException("Unable to instantiate fragment " + fname + ": make sure class name exists");
            var fragment = (Fragment)Activator.CreateInstance(type, true);
            fragment.Arguments = args;
            return fragment;
        }

        public Bundle Arguments { get; set; }

        public FragmentActivity Activity { get; internal set; }

        public Context Context
        {
            get { return Activity; }
        }

        public FragmentActivity RequireActivity()
        {
            return Activity ?? throw new InvalidOperationException("Fragment " + this + " not attached to an activity.");
        }

        public Context RequireContext()
        {
            return RequireActivity();
        }

        public Resources Resources
        {
            get { return RequireContext().Resources; }
        }

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public FragmentManager FragmentManager { get; internal set; }

        public FragmentManager ParentFragmentManager
        {
            get { return FragmentManager; }
        }

        public int Id
        {
            get { return ContainerId; }
        }

        public string Tag { get; internal set; }

        public View View { get; internal set; }

        public LayoutInflater LayoutInflater
        {
            get { return new LayoutInflater(Activity); }
        }

        public bool IsAdded
        {
            get { return Activity != null; }
        }

        public bool IsHidden { get; internal set; }

        public bool IsVisible
        {
            // The view counts as shown once it has a parent, whereas AndroidX checks for a window
            // token instead.
            get { return IsAdded && !IsHidden && View != null && View.Parent != null && View.Visibility == ViewStates.Visible; }
        }

        public bool IsResumed
        {
            get { return LifecycleState == State.Resumed; }
        }

        public bool RetainInstance { get; set; }

        public bool HasOptionsMenu { get; private set; }

        /// <summary>
        /// Only records the flag; AndroidX also asks the host to rebuild the options menu when the
        /// fragment is added and not hidden.
        /// </summary>
        public void SetHasOptionsMenu(bool hasMenu)
        {
            HasOptionsMenu = hasMenu;
        }

        public void StartActivity(Intent intent)
        {
            RequireActivity().StartActivity(intent);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            RequireActivity().StartActivityForResult(intent, requestCode);
        }

        public virtual void OnAttach(Context context)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }

        public virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        public virtual void OnHiddenChanged(bool hidden)
        {
        }

        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }
    }
}
