/*
 * Drives the app's home screen: it builds the navigation drawer from the menu view model, sets up
 * the action bar, and rebuilds a stack of information fragments from HomeViewModel. RefreshData is
 * the central cycle: it drops bindings and fragments, reloads the model, adds fragments chosen
 * from the loaded state, then rebinds. It runs on every resume and whenever the model reports new
 * data. OnPause undoes the same bindings and fragments and stops polling, so handlers stay
 * attached only while the activity is in the foreground. A URI arriving at creation or in a new
 * intent can trigger online account activation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using AndroidX.DrawerLayout.Widget;
using Android.Views;
using Android.Widget;
using Autofac;
using Telvimex.AccuChekConnect.Android.Application;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Android.JavaHelpers;
using Telvimex.AccuChekConnect.Android.Navigation;
using Telvimex.ObleVo.Android.Presentation.Main;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Web;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.Graphing;
using Telvimex.AccuChekConnect.Presentation.Main;
using Telvimex.AccuChekConnect.Presentation.Menu;
using ResourcesHelper = Telvimex.AccuChekConnect.Android.JavaHelpers.ResourcesHelper;
using Splat;
using Context = Android.Content.Context;
using Uri = Android.Net.Uri;
using Telvimex.AccuChekConnect.Core.Utilities;

namespace Telvimex.AccuChekConnect.Android.Presentation.Main
{
    public class HomeActivity : ActivityBase
    {
        private IUserSettings _userSettings;

        [InjectView(Resource.Id.dairy_button)]
        private Button _diaryButton;

        [InjectView(Resource.Id.add_bolus_calc_button)]
        private Button _addButton;

        [InjectView(Resource.Id.advisor_button)]
        private Button _advisorButton;

        [InjectView(Resource.Id.drawer_layout)]
        private DrawerLayout _drawerLayout;

        /// <summary>
        /// Looked up inside _drawerLayout in OnCreate rather than injected. It serves as the
        /// adapter host and as the drawer to close after a selection.
        /// </summary>
        private ListView _leftDrawer;
        private global::AndroidX.Legacy.App.ActionBarDrawerToggle _drawerToggle;
        /// <summary>
        /// Every fragment added through AddFragment is kept here so RemoveExistingFragments can
        /// take them all out again. The list is emptied after each removal.
        /// </summary>
        private readonly List<global::AndroidX.Fragment.App.Fragment> _fragments = new List<global::AndroidX.Fragment.App.Fragment>();

        private HomeViewModel _viewModel;

        protected override bool HasActionBarBackButton => false;

        protected override string LabelTitle => AppResources.LongAppName;

        /// <summary>
        /// Created lazily on first access, so members that reach ViewModel during OnCreate and
        /// later all share one instance.
        /// </summary>
        public HomeViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<HomeViewModel>());

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.home);

            // StartServices reads these settings on every resume.
            _userSettings = ContainerScope.Resolve<IUserSettings>();

            // Uses the burger drawable as the toggle icon. The two zeros go in the open and close
            // content-description resource id slots of ActionBarDrawerToggle.
            _drawerToggle = new global::AndroidX.Legacy.App.ActionBarDrawerToggle(this, _drawerLayout, Resource.Drawable.menu_burger, 0, 0);

            _drawerLayout.AddDrawerListener(_drawerToggle);
            _leftDrawer = _drawerLayout.FindViewById<ListView>(Resource.Id.left_drawer);
            // Each menu item becomes a (label, drawable id) pair. GetImage throws for any
            // MenuItemType it has no case for, so a new menu type needs a matching icon there or
            // OnCreate fails.
            _leftDrawer.Adapter = new GenericAdapter<Tuple<string, int>>(this, ViewModel.MenuViewModel.Items
                .Select(i => Tuple.Create(i.Label, GetImage(i.MenuItemType))).ToList(), Resource.Layout.menu_list_item,
                (view, t) =>
                {
                    view.FindViewById<TextView>(Resource.Id.menu_text).Text = t.Item1;
                    view.FindViewById<ImageView>(Resource.Id.menu_icon).SetImageDrawable(ResourcesHelper.GetDrawable(t.Item2, Resources));
                });

            _leftDrawer.ItemClick += LeftDrawer_ItemClick;

            // The title is cleared so only the logo shows. Home-as-up together with the home
            // button lets taps on the logo reach the drawer toggle through OnOptionsItemSelected.
            ActionBar.Title = null;
            ActionBar.SetDisplayHomeAsUpEnabled(true);
            ActionBar.SetHomeButtonEnabled(true);
            ActionBar.SetDisplayUseLogoEnabled(true);
            ActionBar.SetDisplayShowHomeEnabled(true);
            ActionBar.SetBackgroundDrawable(new ColorDrawable(AppColors.HomeScreenAppBarColor.ToNative()));
            ActionBar.SetLogo(Resource.Drawable.main_header);

            SetupButtons();
            // Handles a URI the activity was launched with; later URIs arrive through OnNewIntent.
            HandleIntentData(Intent.Data);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            HandleIntentData(intent.Data);
        }

        private void HandleIntentData(Uri intentData)
        {
            // Only a URI that parses as an activation URL does anything. A missing or unparseable
            // URI is ignored.
            if (intentData != null && AccountActivationCodeParser.TryParseFromActivationUrl(intentData.ToSystem(), out AccountActivationCode activationCode))
            {
                ViewModel.ActivateOnlineAccountCommand.Execute(activationCode);
            }
        }

        /// <summary>
        /// Maps each drawer menu type to its icon drawable resource.
        /// </summary>
        private static int GetImage(MenuItem type)
        {
            switch (type)
            {
                case MenuItem.Trend: return Resource.Drawable.menu_debug;
                case MenuItem.Settings: return Resource.Drawable.menu_setting;
                case MenuItem.PullFromMeter: return Resource.Drawable.menu_switch;
                case MenuItem.PushToWeb: return Resource.Drawable.menu_account;
                case MenuItem.Instructions: return Resource.Drawable.Help_icon_50dp;
                case MenuItem.StructuredTests: return Resource.Drawable.menu_terms;
                default: throw new ArgumentException("Invalid object type");
            }
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);

            // Syncs the toggle indicator with the drawer's restored open or closed state once
            // creation has finished.
            _drawerToggle.SyncState();
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            _drawerToggle.OnConfigurationChanged(newConfig);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The toggle gets first claim on the selection, which is the logo tap that opens or
            // closes the drawer. Anything it does not consume falls through to the base class.
            return _drawerToggle.OnOptionsItemSelected(item) || base.OnOptionsItemSelected(item);
        }

        private void LeftDrawer_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Ignores positions outside the menu list. For example, with 6 items only positions 0
            // to 5 run a command.
            if (e.Position >= 0
                && e.Position < ViewModel.MenuViewModel.Items.Count)
            {
                _drawerLayout.CloseDrawer(_leftDrawer);
                ViewModel.MenuViewModel.Items[e.Position].SelectedCommand.Execute(null);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // The whole screen is rebuilt on every resume, then background services are started
            // with the current EULA and retirement state.
            RefreshData();
            StartServices();
        }

        protected override void OnPause()
        {
            base.OnPause();

            // Mirrors the teardown in RefreshData, so no view-model events or bindings reach a
            // paused activity.
            ClearBindings();
            ViewModel.StopPollingForUpdates();
            RemoveExistingFragments();
        }

        private void RefreshData()
        {
            // Old bindings and fragments go before LoadData changes the model. AddBindings runs
            // last because its conditional watch reads the freshly loaded RecentEntryViewModel
            // state.
            ClearBindings();
            RemoveExistingFragments();
            ViewModel.LoadData();
            AddFragments();
            AddBindings();
        }

        private void RemoveExistingFragments()
        {
            using (var transaction = FragmentTransactionToken.Create(SupportFragmentManager))
            {
                // All removals share one transaction token. The list is cleared afterwards,
                // however many fragments it held.
                _fragments.ForEach(f => transaction.Transaction.Remove(f));
            }

            _fragments.Clear();
        }

        private void AddFragments()
        {
            // With no recent entry, only the empty-state banner is added, in the bottom banner
            // container, and nothing else.
            if (!ViewModel.RecentEntryViewModel.HasEntry)
            {
                AddFragment(new EmptyStateFragment(), Resource.Id.bottom_banner_container);
                return;
            }

            if (ViewModel.RecentEntryViewModel.HasEntry)
            {
                // A recent entry inside the now time frame gets the live reading fragment. An
                // older entry gets the latest-entry fragment, which also needs the picture
                // navigator.
                if (ViewModel.RecentEntryViewModel.WithinNowTimeFrame)
                {
                    AddFragment(new RecentMeterReadingFragment(ViewModel.RecentEntryViewModel), Resource.Id.special_container);
                }
                else
                {
                    AddFragment(new LatestEntryFragment(ViewModel.RecentEntryViewModel, ContainerScope.Resolve<IPictureNavigator>()), Resource.Id.special_container);
                }
            }

            // Advisor rows add the remaining-time fragment only while a recommendation window is
            // open, and always add the active insulin fragment.
            if (ViewModel.ShouldShowAdvisorRows)
            {
                if (ViewModel.RecentEntryViewModel.HasRecommendationTimeRemaining)
                {
                    AddFragment(new LatestEntryBgAdviceTimeFragment(ViewModel.RecentEntryViewModel, ViewModel.AdvisorCommand), Resource.Id.special_container);
                }
                AddFragment(new ActiveInsulinFragment(ViewModel.ActiveInsulinViewModel), Resource.Id.special_container);
            }

            // Tracks whether any of the four data fragments below was added. If none was, the
            // empty-state fragment fills special_container instead. For example, no three-day
            // test, no active tip test, TotalTests of 0 and no trend entries yield the empty
            // state.
            var bottomBannerFragmentAdded = false;

            if (ViewModel.ThreeDayHomeScreenGraphViewModel.IsThreeDayTestActive)
            {
                bottomBannerFragmentAdded = true;
                AddFragment(new TrendGraphFragment(ViewModel.ThreeDayHomeScreenGraphViewModel), Resource.Id.special_container);
            }

            if (ViewModel.TipStatusViewModel.ActiveTipTest != null)
            {
                bottomBannerFragmentAdded = true;
                AddFragment(new TipStatusFragment(ViewModel.TipStatusViewModel), Resource.Id.special_container);
            }

            if (ViewModel.StatsViewModel.TotalTests > 0)
            {
                bottomBannerFragmentAdded = true;
                AddFragment(new SevenDayStatsFragment(ViewModel.StatsViewModel), Resource.Id.special_container);
            }

            if (Enumerable.Any(ViewModel.TrendGraphViewModel.Entries))
            {
                bottomBannerFragmentAdded = true;
                AddFragment(new TrendGraphFragment(ViewModel.TrendGraphViewModel), Resource.Id.special_container);
            }

            if (!bottomBannerFragmentAdded)
            {
                AddFragment(new EmptyStateFragment(), Resource.Id.special_container);
            }
        }

        /// <summary>
        /// Each fragment is added in its own transaction token and recorded in _fragments for later
        /// removal. The default container is special_container.
        /// </summary>
        private void AddFragment(global::AndroidX.Fragment.App.Fragment fragment, int containerId = Resource.Id.special_container)
        {
            using (var transaction = FragmentTransactionToken.Create(SupportFragmentManager))
            {
                transaction.Transaction.Add(containerId, fragment);
            }

            _fragments.Add(fragment);
        }

        private void SetupButtons()
        {
            _diaryButton.Text = AppResources.HomeNavDiary;
            _addButton.Text = AppResources.HomeNavAdd;
            _advisorButton.Text = AppResources.HomeNavAdvisor;
        }

        protected override MenuViewModel GetMenuItems()
        {
            return MenuHelper.MenuIrrelevant();
        }

        private void StartServices()
        {
            var retirementManager = ContainerScope.Resolve<IRetirementManager>();
            // Called from every OnResume, so both services are started again each time the home
            // screen returns with the current EULA and retirement flags.
            OnBootBroadcastReceiver.StartDomainService(ApplicationContext, false, _userSettings.HasAcceptedEula, retirementManager.HasRetired);
            OnBootBroadcastReceiver.StartBTManagerService(ApplicationContext, _userSettings.HasAcceptedEula, retirementManager.HasRetired);
        }

        private void AddBindings()
        {
            Bindings.BindCommand(ViewModel.DiaryCommand, _diaryButton);
            Bindings.BindCommand(ViewModel.AddEntryCommand, _addButton);
            Bindings.BindCommand(ViewModel.AdvisorCommand, _advisorButton);

            // The watch is set only while a recommendation window or the now time frame is active.
            // When both later turn false, RefreshData rebuilds the screen so the time-bound
            // fragments give way to the latest-entry view. If neither is true at binding time, no
            // watch is added.
            if (ViewModel.RecentEntryViewModel.HasRecommendationTimeRemaining || ViewModel.RecentEntryViewModel.WithinNowTimeFrame)
            {
                Bindings.OneWayBind(ViewModel.RecentEntryViewModel, vm => vm.HasRecommendationTimeRemaining, vm => vm.WithinNowTimeFrame, () =>
                {
                    if (!ViewModel.RecentEntryViewModel.HasRecommendationTimeRemaining && !ViewModel.RecentEntryViewModel.WithinNowTimeFrame)
                    {
                        RefreshData();
                    }
                });
            }

            // Subscribed here and unsubscribed in ClearBindings. AddBindings is only reached
            // through RefreshData, which clears first, so each handler is attached at most once.
            ViewModel.MeterRecordsDownloaded += ViewModel_MeterRecordsDownloaded;
            ViewModel.BolusAdviceHistoryReset += ViewModel_BolusAdviceHistoryReset;
        }

        private void ClearBindings()
        {
            ViewModel.MeterRecordsDownloaded -= ViewModel_MeterRecordsDownloaded;
            ViewModel.BolusAdviceHistoryReset -= ViewModel_BolusAdviceHistoryReset;

            Bindings.Clear();
        }

        /// <summary>
        /// A finished meter download, like a bolus advice history reset, rebuilds the full screen.
        /// </summary>
        private void ViewModel_MeterRecordsDownloaded(object sender, EventArgs e)
        {
            RefreshData();
        }

        private void ViewModel_BolusAdviceHistoryReset(object sender, EventArgs e)
        {
            RefreshData();
        }

        protected override void AfterBackdoorInvoke()
        {
            base.AfterBackdoorInvoke();

            // Refreshes after the base backdoor handling, so any changes it made show up on
            // screen.
            RefreshData();
        }
    }
}
