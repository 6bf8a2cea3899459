using System;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;
using Autofac;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    /// <summary>
    /// A base class for the app's screens where common features are implemented: the same helper
    /// wiring as <see cref="FragmentActivityBase"/>, plus result checks and data kept in a retained
    /// fragment across the activity's recreation.
    /// </summary>
    public abstract class ActivityBase : FragmentActivity, IActivity
    {
        private const string DataFragmentTag = "ActivityBase.DataFragment";

        private readonly ActivityHelper _helper;

        protected ActivityBase()
            : base()
        {
            _helper = new ActivityHelper(this, () => HasActionBarBackButton, () => LabelTitle);
        }

        protected ActivityBase(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            _helper = new ActivityHelper(this, () => HasActionBarBackButton, () => LabelTitle);
        }

        /// <summary>
        /// The context for the activity.
        /// </summary>
        public Context Context
        {
            get
            {
                return this;
            }
        }

        protected IMenuHelper MenuHelper
        {
            get
            {
                return _helper;
            }
        }

        protected ILifetimeScope ContainerScope
        {
            get
            {
                return _helper.ContainerScope;
            }
        }

        protected AndroidBinder Bindings
        {
            get
            {
                return _helper.Bindings;
            }
        }

        /// <summary>
        /// Returns the screen name for analytics.
        /// </summary>
        public virtual string AnalyticsScreenName
        {
            get
            {
                return GetType().Name;
            }
        }

        protected abstract INotifyPropertyChanged GetViewModel();
        protected abstract MenuViewModel GetMenuItems();
        protected abstract bool HasActionBarBackButton { get; }

        protected abstract string LabelTitle { get; }

        protected TViewModel CreateViewModel<TViewModel>()
        {
            return ContainerScope.Resolve<TViewModel>();
        }

        /// <summary>
        /// Called after data was changed behind the screen's back (the debug menu); subclasses
        /// refresh what they show.
        /// </summary>
        protected virtual void AfterBackdoorInvoke()
        {
        }

        /// <summary>
        /// True when the result answers <paramref name="expectedRequestCode"/> with OK and, unless
        /// <paramref name="allowNullData"/>, carries data.
        /// </summary>
        protected static bool IsOkResult(int expectedRequestCode, int requestCode, Result resultCode, Intent data, bool allowNullData = false)
        {
            return requestCode == expectedRequestCode && resultCode == Result.Ok && (allowNullData || data != null);
        }

        /// <summary>
        /// The address a result carries under <paramref name="extraKey"/>, or null when it carries none.
        /// </summary>
        protected static System.Uri ExtractUri(string extraKey, Intent data)
        {
            var uri = data?.GetParcelableExtra(extraKey) as global::Android.Net.Uri;
            return uri?.ToSystem();
        }

        /// <summary>
        /// Keeps <paramref name="data"/> in a retained fragment, which outlives the activity when it
        /// is recreated.
        /// </summary>
        protected void SetFragmentData(object data)
        {
            var fragment = SupportFragmentManager.FindFragmentByTag(DataFragmentTag) as DataHolderFragment;
            if (fragment == null)
            {
                fragment = new DataHolderFragment { RetainInstance = true };
                SupportFragmentManager.BeginTransaction().Add(fragment, DataFragmentTag).Commit();
            }
            fragment.Data = data;
        }

        /// <summary>
        /// Calls <paramref name="onData"/> only when a retained fragment exists (the activity was
        /// recreated), with its data, or the default when the data is of another type.
        /// </summary>
        protected void GetFragmentDataMaybe<TData>(Action<TData> onData)
        {
            var fragment = SupportFragmentManager.FindFragmentByTag(DataFragmentTag) as DataHolderFragment;
            if (fragment != null)
            {
                onData(fragment.Data is TData data ? data : default(TData));
            }
        }

        private class DataHolderFragment : AndroidX.Fragment.App.Fragment
        {
            public object Data { get; set; }
        }

        #region "Lifecycle methods"
        protected override void OnStart()
        {
            base.OnStart();
            _helper.OnStart();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _helper.OnCreate(GetViewModel);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            _helper.OnSaveInstanceState(outState);
            base.OnSaveInstanceState(outState);
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            _helper.OnRestoreInstanceState(savedInstanceState);
        }

        protected override void OnResume()
        {
            base.OnResume();
            _helper.OnResume();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _helper.OnDestroy();
        }
        #endregion "Lifecycle methods"

        public override void SetContentView(View view)
        {
            base.SetContentView(view);
            _helper.OnContentViewSet();
        }

        public override void SetContentView(int layoutResID)
        {
            base.SetContentView(layoutResID);
            _helper.OnContentViewSet();
        }

        public override void SetContentView(View view, ViewGroup.LayoutParams @params)
        {
            base.SetContentView(view, @params);
            _helper.OnContentViewSet();
        }

        public void ResetCurrentData(object data)
        {
            _helper.ResetCurrentData(data);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuHelper.SetMenuItems(menu, GetMenuItems());
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            return MenuHelper.OnOptionsItemSelected(item);
        }

        string IActivity.Title
        {
            get
            {
                return this.Title;
            }
            set
            {
                this.Title = value;
            }
        }

        void IActivity.StartActivity(Type activityType)
        {
            this.StartActivity(activityType);
        }

        void IActivity.StartActivityForResult(Type activityType, int requestCode)
        {
            this.StartActivityForResult(activityType, requestCode);
        }

        void IActivity.SetResult(Result resultCode)
        {
            this.SetResult(resultCode);
        }
    }
}
