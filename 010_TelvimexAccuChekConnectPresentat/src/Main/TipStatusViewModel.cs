/*
 * Exposes the active testing-in-pairs test, a command that opens its reports, and the range
 * calculator for the view to use. ActiveTipTest is not cached, so every read asks the repository
 * again.
 */
namespace Telvimex.AccuChekConnect.Presentation.Main
{
    using System.Windows.Input;
    using Core;
    using Core.DomainModel;
    using Core.Navigation;
    using Core.Persistence;

    public class TipStatusViewModel : ViewModelBase
    {
        private readonly IStructuredTestRepository _structuredTestRepository;
        private readonly IStructuredTestingNavigator _structuredTestingNavigator;

        public IBgRangeCalculator BgRangeCalculator { get; }

        public TipTest ActiveTipTest => _structuredTestRepository.GetActiveTestingInPairsTest();

        public ICommand ShowTipReportCommand { get; }

        public TipStatusViewModel(IBgRangeCalculator bgRangeCalculator, IStructuredTestRepository structuredTestRepository, IStructuredTestingNavigator structuredTestingNavigator)
        {
            _structuredTestRepository = structuredTestRepository;
            _structuredTestingNavigator = structuredTestingNavigator;

            BgRangeCalculator = bgRangeCalculator;
            ShowTipReportCommand = new DelegateCommand(ShowTipReport);
        }

        private void ShowTipReport()
        {
            // The null check and the navigation argument are separate reads, so each command run
            // queries the repository twice.
            if (ActiveTipTest != null)
            {
                _structuredTestingNavigator.ShowTestingInPairsReports(ActiveTipTest);
            }
        }
    }
}
