/*
 * Settings menu item: selecting it records an analytics event and then opens the settings screen
 * through the home navigator.
 */
namespace Telvimex.AccuChekConnect.Presentation.Menu
{
    using Core;
    using Core.Navigation;
    using Core.Utilities.Analytics;
    using Localization.App;

    public class SettingsMenuItemViewModel : MenuItemViewModel
    {
        private readonly IEventTracker _eventTracker;
        private readonly IHomeNavigator _homeNavigator;

        public SettingsMenuItemViewModel(IEventTracker eventTracker, IHomeNavigator homeNavigator)
            : base(AppResources.Settings, MenuItem.Settings)
        {
            _eventTracker = eventTracker;
            _homeNavigator = homeNavigator;
        }

        protected override void ItemSelected()
        {
            _eventTracker.TrackEvent("ui", "uiButton", "menuSettingsClick", 1);
            // The event is recorded before navigation, and the screen is requested with
            // shouldClearHistory set to false.
            _homeNavigator.ShowSettings(shouldClearHistory: false);
        }
    }
}
