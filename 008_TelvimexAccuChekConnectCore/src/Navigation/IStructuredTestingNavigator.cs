/*
 * Declares navigation for the two structured tests, the three-day profile and testing in pairs. It
 * covers their help, scheduling, advanced settings, reports and per-test details, and also jumps
 * into the log book.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.Navigation
{
    public interface IStructuredTestingNavigator : IBaseNavigator
    {
        void ShowThreeDayProfileHelp();
        void ShowScheduleThreeDayProfile();
        void ShowThreeDayAdvancedSettings();
        void ShowTestingInPairsHelp();
        void ShowScheduleTestingInPairs();
        void ShowScheduleTestingInPairsWithTipTest(TipTest tipTest);
        void ShowTestingInPairsAdvancedSettings();
        void ShowTestingInPairsEventTypeSelection(TipTest tipTest);
        void ShowTestingInPairsEventSettings(TipTest tipTest);
        void ShowTestingInPairsReports(TipTest test);
        void ShowThreeDayBgRangesDialog();
        void ShowThreeDayTestDetails(ThreeDayTest test);
        void ShowThreeDayTestReports(ThreeDayTest test);
        /// <summary>
        /// A new entry starts from a BgEvent, while editing takes an existing LogBookEntry.
        /// </summary>
        void AddEntry(BgEvent bgEvent);
        void EditEntry(LogBookEntry entryToEdit);
        void ShowLogBook(int idToShow);
    }
}
