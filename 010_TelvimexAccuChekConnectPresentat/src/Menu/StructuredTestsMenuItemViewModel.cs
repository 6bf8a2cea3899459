namespace Telvimex.AccuChekConnect.Presentation.Menu
{
    using Core.Navigation;
    using Core.Utilities.Analytics;
    using Localization.App;

    public class StructuredTestsMenuItemViewModel : MenuItemViewModel
    {
        private readonly IEventTracker _eventTracker;
        private readonly IReportsNavigator _reportsNavigator;

        public StructuredTestsMenuItemViewModel(
            IEventTracker eventTracker,
            IReportsNavigator reportsNavigator)
            : base(AppResources.StructuredTests, MenuItem.StructuredTests)
        {
            _eventTracker = eventTracker;
            _reportsNavigator = reportsNavigator;
        }

        /// <summary>
        /// Reports the same analytics event as the settings, trend and diary items, so these clicks
        /// cannot be told apart.
        /// </summary>
        protected override void ItemSelected()
        {
            _eventTracker.TrackEvent("ui", "uiButton", "menuSettingsClick", 1);
            _reportsNavigator.ShowThreeDayProfile();
        }
    }
}
