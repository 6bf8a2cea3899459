/*
 * A fragment base that gives each fragment its own Autofac lifetime scope, resolves the view model
 * from it in OnCreate, and injects views once the view exists. Bindings live as long as the view:
 * they are disposed and replaced in OnDestroyView. The scope lasts until OnDestroy. OnCreate must
 * create the scope before resolving the view model.
 */
using Android.OS;
using Autofac;
using AndroidX.Fragment.App;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Android.Extensions;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    /// <summary>
    /// A base class for fragments where common features are implemented.
    /// </summary>
    public abstract class FragmentBase<TViewModel> : Fragment
    {
        private AndroidBinder _bindings = new AndroidBinder();

        protected ILifetimeScope ContainerScope { get; private set; }

        protected IActivityTracker Tracker { get; private set; }

        public TViewModel ViewModel { get; private set; }

        protected AndroidBinder Bindings
        {
            get
            {
                return _bindings;
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            CreateContainerScope();
            CreateViewModel();
        }

        public override void OnViewCreated(global::Android.Views.View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            this.InjectViews();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            Bindings.Dispose();
            // A fresh binder is made so that a later view can bind again after the old bindings
            // were disposed.
            _bindings = new AndroidBinder();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            if (ContainerScope != null)
            {
                ContainerScope.Dispose();
            }
            ContainerScope = null;
        }

        private void CreateContainerScope()
        {
            // A scope is only made if none exists, so a second OnCreate on the same instance
            // reuses it; after OnDestroy sets it to null, a new one is made.
            if (ContainerScope == null)
            {
                ContainerScope = AppContainer.Instance.BeginLifetimeScope();
            }
        }

        private void CreateViewModel()
        {
            ViewModel = ContainerScope.Resolve<TViewModel>();
        }
    }
}
