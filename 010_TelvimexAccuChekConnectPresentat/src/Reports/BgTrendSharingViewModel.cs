using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Presentation.Settings;

namespace Telvimex.AccuChekConnect.Presentation.Reports
{
    /// <summary>
    /// View-model allowing users to generate a PDF containing their bg trend related 
    /// data and then send the PDF somewhere. This could be support or emailed to their
    /// doctor.
    /// </summary>
    public class BgTrendSharingViewModel : ReportSharingViewModel, IHasTrendViewModel
    {
        public BgTrendReportsViewModel TrendViewModel { get; set; }
        public TrendGraphViewModel TrendGraphViewModel { get; private set; }

        public BgTrendReportGenerator ReportGenerator { get; private set; }

        public BgTrendSharingViewModel(
            PersonalInfoSettingsViewModel personalInfoViewModel,
            BgTrendReportGenerator reportGenerator,
            ISettingsNavigator settingsNavigator,
            IDialogBuilder dialogBuilder
            )
            : base(personalInfoViewModel, dialogBuilder, settingsNavigator)
        {
            ReportGenerator = reportGenerator;
        }

        /// <summary>
        /// The graph gets the trend view-model first, since its LoadData reads
        /// TrendViewModel.LogBookEntries.
        /// </summary>
        public void SetChildViewModels(BgTrendReportsViewModel trendViewModel, TrendGraphViewModel trendGraphViewModel)
        {
            TrendGraphViewModel = trendGraphViewModel;
            // Shares one trend view-model, so the graph and the PDF report show the same entries.
            TrendGraphViewModel.TrendViewModel = trendViewModel;
            TrendViewModel = trendViewModel;
        }
    }
}
