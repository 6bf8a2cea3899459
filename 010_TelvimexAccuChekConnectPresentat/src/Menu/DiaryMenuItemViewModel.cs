/*
 * A menu entry labelled with the diary title and tagged MenuItem.Diary; selecting it records an
 * analytics event and then asks the home navigator to open the diary screen.
 */
namespace Telvimex.AccuChekConnect.Presentation.Menu
{
    using Core.Navigation;
    using Core.Utilities.Analytics;
    using Localization.App;

    public class DiaryMenuItemViewModel : MenuItemViewModel
    {
        private readonly IEventTracker _eventTracker;
        private readonly IHomeNavigator _homeNavigator;

        public DiaryMenuItemViewModel(
            IEventTracker eventTracker,
            IHomeNavigator homeNavigator) : base(AppResources.MenuDiaryTitle, MenuItem.Diary)
        {
            _eventTracker = eventTracker;
            _homeNavigator = homeNavigator;
        }

        /// <summary>
        /// Runs through the base class's SelectedCommand; the event is recorded before navigation
        /// starts, so it is logged even if navigation throws.
        /// </summary>
        protected override void ItemSelected()
        {
            _eventTracker.TrackEvent("ui", "uiButton", "menuSettingsClick", 1);
            _homeNavigator.ShowDiary();
        }
    }
}
