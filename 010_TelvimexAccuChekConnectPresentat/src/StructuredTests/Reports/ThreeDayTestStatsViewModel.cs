/*
 * Statistics screen for a three-day test. It owns a ThreeDayProfileStatistics built once from the
 * user settings and BG range calculator, and gives it the current test each time ThreeDayViewModel
 * is assigned. The carb and calorie units are read from settings on every access, so they follow
 * setting changes.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Math;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Reports;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports
{
    public class ThreeDayTestStatsViewModel : ScreenViewModel, IHasThreeDayViewModel
    {
        private ThreeDayTestReportsViewModel _threeDayViewModel;
        private readonly IUserSettings _userSettings;

        public CarbUnit CarbUnit
        {
            get { return _userSettings.CarbUnit; }
        }

        public CalorieUnit CalorieUnit
        {
            get { return _userSettings.CalorieUnit; }
        }

        public MenuViewModel MenuViewModel { get; private set; }

        public ThreeDayProfileStatistics ThreeDayProfileStatistics { get; private set; }

        public ThreeDayTestReportsViewModel ThreeDayViewModel
        {
            get { return _threeDayViewModel; }
            set
            {
                // The statistics receive the test before change notification is raised, so
                // anything reacting to the change already sees the new numbers. Assigning null
                // throws here on value.Test.
                ThreeDayProfileStatistics.ThreeDayTest = value.Test;
                RaiseAndSetIfChanged(ref _threeDayViewModel, value);
            }
        }

        public ThreeDayTestStatsViewModel(IMenuViewModelFactory menuViewModelFactory, IUserSettings userSettings, IBgRangeCalculator bgRangeCalculator)
        {
            _userSettings = userSettings;
            MenuViewModel = menuViewModelFactory.Create(DefaultMenuItems);
            // Created in the constructor, because the ThreeDayViewModel setter writes into it.
            ThreeDayProfileStatistics = new ThreeDayProfileStatistics(_userSettings, bgRangeCalculator);
        }
    }
}
