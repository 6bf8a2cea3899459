/*
 * A menu entry tagged MenuItem.Instructions and labelled with the help title; selecting it records
 * a help-click analytics event, then opens the instructions screen through the settings navigator
 * rather than the home navigator.
 */
namespace Telvimex.AccuChekConnect.Presentation.Menu
{
    using Core.Navigation;
    using Core.Utilities.Analytics;
    using Localization.App;

    public class HelpMenuItemViewModel : MenuItemViewModel
    {
        private readonly ISettingsNavigator _navigator;
        private readonly IEventTracker _eventTracker;

        public HelpMenuItemViewModel(
            IEventTracker eventTracker,
            ISettingsNavigator settingsNavigator) : base(AppResources.MenuHelpTitle, MenuItem.Instructions)
        {
            _eventTracker = eventTracker;
            _navigator = settingsNavigator;
        }

        protected override void ItemSelected()
        {
            _eventTracker.TrackEvent("ui", "uiButton", "menuHelpClick", 1);
            _navigator.ShowInstructions();
        }
    }
}
