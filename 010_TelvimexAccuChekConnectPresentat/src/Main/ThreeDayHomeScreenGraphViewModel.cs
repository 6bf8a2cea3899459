/*
 * Feeds the home screen graph with the days and entries of the active three-day structured test,
 * if there is one. LoadData pulls the test from the repository and fills the base graph's Dates
 * and Entries. The reports command opens that test's reports only while a test is active.
 */
namespace Telvimex.AccuChekConnect.Presentation.Main
{
    using System.Linq;
    using System.Windows.Input;
    using Core;
    using Core.DomainModel;
    using Core.Navigation;
    using Core.Persistence;
    using Graphing;
    using Localization.App;

    public class ThreeDayHomeScreenGraphViewModel : GraphViewModelBase
    {
        private readonly IStructuredTestRepository _structuredTestRepository;
        private readonly IStructuredTestingNavigator _structuredTestingNavigator;

        public string GraphHeader => AppResources.HomeThreeDayTitle;

        public override int NumberOfDays => 3;

        public ThreeDayTest ThreeDayTest { get; private set; }

        public bool IsThreeDayTestActive => ThreeDayTest != null;

        public ICommand ShowThreeDayReportsCommand { get; }

        public ThreeDayHomeScreenGraphViewModel(
            IBgRangeCalculator bgRangeCalculator,
            IUserSettings userSettings,
            IStructuredTestRepository structuredTestRepository,
            IStructuredTestingNavigator structuredTestingNavigator)
            : base(bgRangeCalculator, userSettings)
        {
            _structuredTestRepository = structuredTestRepository;
            _structuredTestingNavigator = structuredTestingNavigator;

            ShowThreeDayReportsCommand = new DelegateCommand(ShowThreeDayReports);
        }

        /// <summary>
        /// Dual ranges follow the user's three-day ranges setting rather than a fixed value.
        /// </summary>
        public override bool HasDualRanges => UserSettings.ThreeDayRangesEnabled;

        public override void LoadData()
        {
            ThreeDayTest = _structuredTestRepository.GetActiveThreeDayTest();

            // With no active test, ThreeDayTest becomes null and Dates and Entries keep whatever
            // they held before.
            if (IsThreeDayTestActive)
            {
                var days = ThreeDayTest.GetDays().ToList();
                // days is a materialized list, so Dates projects its dates from that fixed
                // snapshot each time it is enumerated.
                Dates = days.Select(d => d.GetDate());
                Entries = ThreeDayTest.GetAllEntries().ToList();
            }
        }

        private void ShowThreeDayReports()
        {
            // Uses the test captured by the last LoadData, not a fresh repository query.
            if (IsThreeDayTestActive)
            {
                _structuredTestingNavigator.ShowThreeDayTestReports(ThreeDayTest);
            }
        }
    }
}
