// Stand-in for androidx.fragment.app.FragmentActivity: an activity with a support fragment manager whose
// fragments follow its lifecycle; Back first pops the fragment back stack.
using System;
using Android.App;
using IFragmentHost = Android.App.IFragmentHost;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace AndroidX.Fragment.App
{
    /// <summary>Fragments added during OnCreate get their views in OnPostCreate, once the content view is set.</summary>
    public class FragmentActivity : Activity, IFragmentHost
    {
        FragmentManager fragmentManager;

        public FragmentActivity()
        {
        }

        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public FragmentManager SupportFragmentManager
        {
            get { return fragmentManager ?? (fragmentManager = new FragmentManager(this)); }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Fragments saved in the bundle are not recreated here, unlike AndroidX, which
            // restores them in OnCreate.
            SupportFragmentManager.DispatchState(Fragment.State.Created);
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            SupportFragmentManager.DispatchState(Fragment.State.ViewCreated);
        }

        protected override void OnStart()
        {
            base.OnStart();
            SupportFragmentManager.DispatchState(Fragment.State.Started);
        }

        protected override void OnResume()
        {
            base.OnResume();
            SupportFragmentManager.DispatchState(Fragment.State.Resumed);
        }

        protected override void OnPause()
        {
            SupportFragmentManager.DispatchState(Fragment.State.Started);
            base.OnPause();
        }

        protected override void OnStop()
        {
            SupportFragmentManager.DispatchState(Fragment.State.ViewCreated);
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            SupportFragmentManager.DispatchState(Fragment.State.Initialized);
            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            if (!SupportFragmentManager.PopBackStackImmediate())
            {
                base.OnBackPressed();
            }
        }

        void IFragmentHost.InflateFragment(Type type, FrameLayout container, string tag)
        {
            var fragment = (Fragment)Activator.CreateInstance(type, true);
            fragment.Container = container;
            SupportFragmentManager.BeginTransaction().Add(container.Id, fragment, tag).Commit();
        }
    }
}
