/*
 * Holds the per-screen work an activity hands to it: a child Autofac lifetime scope for resolving
 * services, creating and saving the view model, passing on navigation data, the options menu and
 * screen-view tracking. OnCreate must run first, because it sets Tracker and ViewModel, which
 * OnResume, ResetCurrentData and the save and restore methods read. Pending navigation data waits
 * on the IActivityTracker and is given to the view model once, and only when the view model
 * accepts it. OnDestroy disposes both the bindings and the scope.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Autofac;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
	public class ActivityHelper : IMenuHelper
	{
		private const string ViewModelStateKey = "ViewModelState";

		private readonly IActivity _activity;
		private readonly Func<bool> _hasActionBarBackButtonGetter;
		private readonly Func<string> _titleGetter;
		private MenuViewModel _menuViewModel;
		/// <summary>
		/// Created from the app-wide container on first use; every Resolve in this class goes
		/// through it, and OnDestroy disposes it.
		/// </summary>
		private readonly Lazy<Autofac.ILifetimeScope> _containerScope = new Lazy<Autofac.ILifetimeScope>(() => AppContainer.Instance.BeginLifetimeScope());

		public AndroidBinder Bindings { get; } = new AndroidBinder();
		public Autofac.ILifetimeScope ContainerScope { get { return _containerScope.Value; } }
        public IActivityTracker Tracker { get; private set; }
        public INotifyPropertyChanged ViewModel { get; private set; }
		
		public ActivityHelper(IActivity activity, Func<bool> hasActionBarBackButtonGetter, Func<string> titleGetter)
		{
			_activity = activity;
			_hasActionBarBackButtonGetter = hasActionBarBackButtonGetter;
			_titleGetter = titleGetter;
		}
		/// <summary>
		/// Returning null makes SetMenuItems add no items, so the screen shows no options menu.
		/// </summary>
		public MenuViewModel MenuIrrelevant()
		{
			return null;
		}

		/// <summary>
		/// The menu most screens show (the same items as the view models' default menu).
		/// </summary>
		public MenuViewModel DefaultMenu()
		{
			return ContainerScope.Resolve<IMenuViewModelFactory>().Create(MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Settings, MenuItem.Instructions);
		}

		/// <summary>
		/// The default menu of a screen from which the settings must not be reached.
		/// </summary>
		public MenuViewModel DefaultMenuWithoutSettings()
		{
			return ContainerScope.Resolve<IMenuViewModelFactory>().Create(MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Instructions);
		}

		public bool OnOptionsItemSelected(IMenuItem item)
		{
			// The action-bar home/up button arrives as the platform's Home id and is handled as
			// back; every other id is a menu position.
			if (item.ItemId == global::Android.Resource.Id.Home)
			{
				OnHomeSelected();
				return true;
			}
			// Needs a menu view model stored by SetMenuItems first; the id passed on is the
			// position SetMenuItems gave the item.
			_menuViewModel.ItemSelectedCommand.Execute(item.ItemId);
			return true;
		}
		public void SetMenuItems(IMenu menu, MenuViewModel menuViewModel)
		{
			if (menuViewModel == null) return;

			_menuViewModel = menuViewModel;
			// Each item gets its position as both id and order, so three items get ids 0, 1 and 2,
			// which is what OnOptionsItemSelected sends to ItemSelectedCommand.
			var itemsCount = _menuViewModel.Items.ToList().Count();
			for (var i = 0; i < itemsCount; i++)
			{
				menu.Add(0, i, i, _menuViewModel.Items.ElementAt(i).Label);
			}
		}

		private void OnHomeSelected()
		{
			ContainerScope.Resolve<IEventTracker>().TrackEvent("ui", "uiMenuActionbar", "menuHomeOrBack", 1);
			_activity.OnBackPressed();
		}

		public void OnStart()
		{
			TrackScreenView();
		}

		public void OnCreate(Func<INotifyPropertyChanged> viewModelFunc)
		{
            Tracker = ContainerScope.Resolve<IActivityTracker>();
            Tracker.CurrentActivity = _activity;
            ViewModel = viewModelFunc();
		}

		public void OnSaveInstanceState(Bundle outState)
		{
			// State is saved only when the view model implements ISerializeState, as one string
			// under ViewModelStateKey.
			var serializer = ViewModel as ISerializeState;
			if (serializer == null) return;

			var state = serializer.GetSerializedState();
			outState.PutString(ViewModelStateKey, state);
		}
        public void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            var serializer = ViewModel as ISerializeState;
            // Nothing is restored when the bundle lacks the key, for example when the view model
            // did not implement ISerializeState at save time.
            if (serializer == null || !savedInstanceState.ContainsKey(ViewModelStateKey))
                return;

            var state = savedInstanceState.GetString(ViewModelStateKey);
            serializer.DeserializeStateFrom(state);
        }

        public void OnResume()
        {
            SetNavigationData();
            Tracker.CurrentActivity = _activity;
        }

        public void OnDestroy()
        {
            Bindings.Dispose();
            ContainerScope.Dispose();
        }

        public void OnContentViewSet()
        {
            _activity.InjectViews();
            // ActionBar may be null, in which case the up button setting is skipped but the title
            // is still set.
            _activity.ActionBar?.SetDisplayHomeAsUpEnabled(_hasActionBarBackButtonGetter());
            _activity.Title = _titleGetter();
        }

        // Update Navigation Data so we will take that data if we will come back from child
        // after orientation  change, etc.
        public void ResetCurrentData(object data)
        {
            Tracker.Data = data;
            // Data the view model does not accept stays on the tracker and is tried again on the
            // next OnResume.
            SetNavigationData();
        }

        private void SetNavigationData()
        {
            if (Tracker.HasData && ViewModelAcceptsDataFor(Tracker.Data))
            {
                SetDataOnViewModelAndClearTracker();
            }
        }

        private void SetDataOnViewModelAndClearTracker()
        {
            var data = Tracker.Data;
            // Cleared before the view model receives it, so the same data is not handed over again
            // on a later resume.
            Tracker.Data = null;

            ViewModel.SetDataOnViewModel(data);
        }

        private bool ViewModelAcceptsDataFor(object data)
        {
            return ViewModel.GetDataSetterTypeFor(data) != null;
        }

        private void TrackScreenView()
        {
            ContainerScope.Resolve<IEventTracker>().TrackView(_activity.AnalyticsScreenName);
        }
    }
}
