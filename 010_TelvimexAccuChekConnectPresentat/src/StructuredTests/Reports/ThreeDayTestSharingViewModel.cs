/*
 * Sharing screen for a three-day report. It keeps the graph view model and report generator passed
 * in and builds its menu from the default items. Assigning ThreeDayViewModel also hands that same
 * instance to the graph, so the shared report and the graph read one test.
 */
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Reports;
using Telvimex.AccuChekConnect.Presentation.Settings;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports
{
    public class ThreeDayTestSharingViewModel : ReportSharingViewModel, IHasThreeDayViewModel
    {
        private ThreeDayTestReportsViewModel _threeDayViewModel;

        public ThreeDayTestGraphViewModel TrendGraphViewModel { get; private set; }

        public ThreeDayTestReportsViewModel ThreeDayViewModel
        {
            get { return _threeDayViewModel; }
            set
            {
                _threeDayViewModel = value;
                // Pushes the same instance into the graph, whose LoadData reads Test from it.
                // Assigning null passes null down as well.
                TrendGraphViewModel.ThreeDayViewModel = _threeDayViewModel;
            }
        }

        public MenuViewModel MenuViewModel { get; private set; }

        public ThreeDayTestGraphReportGenerator ReportGenerator { get; set; }

        public ThreeDayTestSharingViewModel(ThreeDayTestGraphViewModel trendGraphViewModel, PersonalInfoSettingsViewModel personalInfoViewModel, ThreeDayTestGraphReportGenerator reportGenerator, ISettingsNavigator settingsNavigator, IDialogBuilder dialogBuilder, IMenuViewModelFactory menuViewModelFactory)
            : base(personalInfoViewModel, dialogBuilder, settingsNavigator)
        {
            // This must be set here, because the ThreeDayViewModel setter dereferences
            // TrendGraphViewModel.
            TrendGraphViewModel = trendGraphViewModel;
            ReportGenerator = reportGenerator;
            MenuViewModel = menuViewModelFactory.Create(DefaultMenuItems);
        }
    }
}
