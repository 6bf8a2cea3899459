/*
 * Hosts two tabs, a three-day profile list and a testing-in-pairs list, as fragments in a
 * ViewPager that is driven by a TabHost through GenericTabsAdapter. OnCreate resolves the view
 * model, sets the title and the up button, then builds the tabs. A boolean intent extra can open
 * the second tab at launch. The options menu comes from the view model's menu items, and each
 * entry's id is its index, which is passed back to the menu command when the entry is picked. The
 * IActivity members forward to the matching Android activity calls.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Autofac;
using Telvimex.AccuChekConnect.Android.Presentation.Reports;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.StructuredTests;
using Telvimex.ObleVo.Android.Presentation.Reports;

namespace Telvimex.AccuChekConnect.Android.Presentation.StructuredTests
{
    [Activity]
    public class TestContainerActivity : FragmentActivity, IActivity
    {
        /// <summary>
        /// Intent extra key. When its boolean value is true, SetUpTabs selects tab index 1, the
        /// testing-in-pairs tab.
        /// </summary>
        public const string ShouldNavigateToTipTab = "ShouldNavigateToTipTab";

        /// <summary>
        /// Set in OnCreate and read by OnCreateOptionsMenu, so the menu must be built after
        /// OnCreate has run.
        /// </summary>
        private TestContainerViewModel _viewModel;

        /// <summary>
        /// IActivity callers get the activity's base context, not the activity itself.
        /// </summary>
        public Context Context => BaseContext;

        string IActivity.Title
        {
            get => Title;
            set => Title = value;
        }

        /// <summary>
        /// Uses the runtime type name, so a subclass reports its own name.
        /// </summary>
        public string AnalyticsScreenName => GetType().Name;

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

        void IActivity.ResetCurrentData(object data)
        {
            // The container's own view model takes no navigation data; the tracker keeps it for
            // the screen shown next.
            AppContainer.Instance.Resolve<IActivityTracker>().Data = data;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Each label is fetched by position with ElementAt, and its index is used as both the
            // item id and the order; for example, the third item gets id 2.
            var menuItemCount = _viewModel.MenuViewModel.Items.ToList().Count();

            for (var i = 0; i < menuItemCount; i++)
            {
                menu.Add(0, i, i, _viewModel.MenuViewModel.Items.ElementAt(i).Label);
            }

            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The up arrow enabled in OnCreate arrives with the platform Home id. It is handled as
            // back and is not forwarded as a menu index.
            if (item.ItemId == global::Android.Resource.Id.Home)
            {
                OnBackPressed();
                return true;
            }

            // Any other id is the index that OnCreateOptionsMenu assigned.
            _viewModel.MenuViewModel.ItemSelectedCommand.Execute(item.ItemId);
            return true;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.test_container_activity);

            // Only the resolved reference is kept; the lifetime scope itself closes straight away.
            using (var scope = AppContainer.Instance.BeginLifetimeScope())
            {
                _viewModel = scope.Resolve<TestContainerViewModel>();
            }

            Title = AppResources.Tests;

            ActionBar.SetDisplayHomeAsUpEnabled(true);

            SetUpTabs();
        }

        private void SetUpTabs()
        {
            var host = FindViewById<TabHost>(Resource.Id.tabhost);
            // A TabHost found by id needs Setup before any tab is added.
            host.Setup();

            var view = FindViewById<ViewPager>(Resource.Id.test_container_view_pager);

            // Tabs get indices in the order they are added: the three-day tab is 0 and the pairs
            // tab is 1.
            var adapter = new GenericTabsAdapter(this, host, view);
            var threeDayTab = (RelativeLayout) LayoutInflater.Inflate(Resource.Layout.generic_tab_view, null);
            threeDayTab.FindViewById<TextView>(Resource.Id.generic_tab_text).Text = AppResources.ThreeDayProfile;
            // The fragment is created from its Java class name, with no arguments.
            adapter.AddTab(AndroidX.Fragment.App.Fragment.Instantiate(this, Java.Lang.Class.FromType(typeof(ThreeDayListFragment)).Name, null),
                threeDayTab, "threeDayTab");

            var tipTab = (RelativeLayout) LayoutInflater.Inflate(Resource.Layout.generic_tab_view, null);
            tipTab.FindViewById<TextView>(Resource.Id.generic_tab_text).Text = AppResources.TestingInPairs;
            adapter.AddTab(
                AndroidX.Fragment.App.Fragment.Instantiate(this, Java.Lang.Class.FromType(typeof(TestingInPairsListFragment)).Name, null), tipTab,
                "tipTab");

            view.Adapter = adapter;

            // Runs after the adapter is assigned, so switching to tab 1 has a page behind it.
            if (Intent.GetBooleanExtra(ShouldNavigateToTipTab, false))
            {
                host.CurrentTab = 1;
            }

        }
    }
}
