/*
 * A base for activities that forwards the lifecycle, content-view and menu calls to an
 * ActivityHelper, which also supplies the Autofac lifetime scope and the bindings. Subclasses
 * provide the view model, the menu items, the title and whether the action bar has a back button.
 * The helper reads the last two through delegates, so it sees their current values each time it
 * asks. The explicit IActivity members let shared code reach the activity through that interface.
 */
using System;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Autofac;
using AndroidX.Fragment.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Core.Platform;
using Android.Runtime;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    /// <summary>
    /// A base class for activities where common features are implemented.
    /// </summary>
    public abstract class FragmentActivityBase : FragmentActivity, IActivity
    {
        private readonly ActivityHelper _helper;

        protected FragmentActivityBase()
            : base()
        {
            // Passing delegates instead of values defers reading the abstract
            // HasActionBarBackButton and LabelTitle until the helper asks for them.
            _helper = new ActivityHelper(this, () => HasActionBarBackButton, () => LabelTitle);
        }
        
        /// <summary>
        /// This constructor is used by the Android runtime when it wraps an existing Java object.
        /// It builds the helper the same way, so both paths have one.
        /// </summary>
        protected FragmentActivityBase(IntPtr javaReference, JniHandleOwnership transfer)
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
            // GetType gives the runtime subclass, so each activity reports its own class name
            // unless it overrides this.
            get
            {
                return GetType().Name;
            }
        }

        protected abstract INotifyPropertyChanged GetViewModel();
        protected abstract MenuViewModel GetMenuItems();
        protected abstract bool HasActionBarBackButton { get; }

        protected abstract string LabelTitle { get; }

        /// <summary>
        /// Resolves from the helper's lifetime scope and not from the root container.
        /// </summary>
        protected TViewModel CreateViewModel<TViewModel>()
        {
            return ContainerScope.Resolve<TViewModel>();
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
            // GetViewModel is passed as a method group, so the helper decides when to call it.
            _helper.OnCreate(GetViewModel);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // The helper sees the bundle before base saves it, and restore runs in the opposite
            // order, with the helper after base.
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
            // Each SetContentView overload tells the helper only once the layout is in place.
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
            // Returning true tells Android to show the menu.
            MenuHelper.SetMenuItems(menu, GetMenuItems());
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            return MenuHelper.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// These explicit IActivity members map onto the Activity members of the same names, so
        /// code holding only an IActivity can set the title, start activities by type and set a
        /// result.
        /// </summary>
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
