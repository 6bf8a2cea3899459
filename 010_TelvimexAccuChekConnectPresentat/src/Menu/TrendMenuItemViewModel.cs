namespace Telvimex.AccuChekConnect.Presentation.Menu
{
    using Core.Navigation;
    using Core.Utilities.Analytics;
    using Localization.App;

    public class TrendMenuItemViewModel : MenuItemViewModel
    {
        private readonly IEventTracker _eventTracker;
        private readonly IHomeNavigator _homeNavigator;

        public TrendMenuItemViewModel(
            IEventTracker eventTracker,
            IHomeNavigator homeNavigator) : base(AppResources.ReportsTrendTitle, MenuItem.Trend)
        {
            _eventTracker = eventTracker;
            _homeNavigator = homeNavigator;
        }

        /// <summary>
        /// Reports the same event name as the other report items, not one of its own.
        /// </summary>
        protected override void ItemSelected()
        {
            _eventTracker.TrackEvent("ui", "uiButton", "menuSettingsClick", 1);
            _homeNavigator.ShowTrendReports();
        }
    }
}
