/*
 * Log book menu item registered as MenuItem.JumpToDate with the LogbookMenuJump title; its
 * selection handler here only records an analytics event.
 */
namespace Telvimex.AccuChekConnect.Presentation.Menu
{
    using Core.Utilities.Analytics;
    using Localization.App;

    public class LogBookJumpToDateMenuItemViewModel : MenuItemViewModel
    {
        private readonly IEventTracker _eventTracker;

        public LogBookJumpToDateMenuItemViewModel(IEventTracker eventTracker)
            : base(AppResources.LogbookMenuJump, MenuItem.JumpToDate)
        {
            _eventTracker = eventTracker;
        }

        protected override void ItemSelected()
        {
            // No navigation happens in this class when the item is selected.
            _eventTracker.TrackEvent("ui", "uiMenuActionbar", "menuSyncWithWebClick", 1);
        }
    }
}
