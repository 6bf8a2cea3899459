/*
 * Opens the structured-testing screens: help, scheduling and advanced settings for the three-day
 * profile and for testing in pairs, their details and reports, plus the add-entry and logbook
 * screens reached from them. Screens that need no input use the one-argument StartActivity; the
 * rest pass a TipTest, ThreeDayTest, BgEvent, EditEntryData or logbook id as the last argument.
 * The class keeps no state of its own beyond what NavigatorBase holds.
 */
using Telvimex.ObleVo.Android.Presentation;
using Telvimex.AccuChekConnect.Android.Presentation.AddEntry;
using Telvimex.ObleVo.Android.Presentation.Logbook;
using Telvimex.ObleVo.Android.Presentation.StructuredTests;
using Telvimex.ObleVo.Android.Presentation.StructuredTests.Reports;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels;
using Telvimex.AccuChekConnect.Android.Presentation.StructuredTests;
using Telvimex.AccuChekConnect.Android.Presentation.StructuredTests.Reports;
using Telvimex.AccuChekConnect.Android.Presentation.Logbook;

namespace Telvimex.ObleVo.Android.Navigation
{
    public class StructuredTestingNavigator : NavigatorBase, IStructuredTestingNavigator
    {
        public StructuredTestingNavigator(IActivityTracker activityTracker, IHomeNavigationHelper homeNavigationHelper)
            : base(activityTracker, homeNavigationHelper)
        {
        }

        #region 3 Day profile

        public void ShowThreeDayProfileHelp()
        {
            StartActivity(typeof(ThreeDayHelpActivity));
        }

        public void ShowScheduleThreeDayProfile()
        {
            StartActivity(typeof(ScheduleThreeDayProfileActivity));
        }

        public void ShowThreeDayAdvancedSettings()
        {
            StartActivity(typeof(ScheduleThreeDayProfileAdvancedSettingsActivity));
        }

        #endregion

        #region Testing in Pairs

        public void ShowTestingInPairsHelp()
        {
            StartActivity(typeof(TestingInPairsHelpActivity));
        }

        public void ShowScheduleTestingInPairs()
        {
            StartActivity(typeof(ScheduleTestingInPairsActivity));
        }

        public void ShowScheduleTestingInPairsWithTipTest(TipTest tipTest)
        {
            // Same schedule activity as ShowScheduleTestingInPairs, but given an existing TipTest;
            // the third argument is true here and in the other TipTest screens, except reports,
            // which passes false.
            StartActivity(typeof(ScheduleTestingInPairsActivity), null, true, tipTest);
        }

        public void ShowTestingInPairsAdvancedSettings()
        {
            StartActivity(typeof(ScheduleTestingInPairsAdvancedSettingsActivity));
        }

        public void ShowTestingInPairsEventTypeSelection(TipTest tipTest)
        {
            StartActivity(typeof(TestingInPairsEventTypeActivity), null, true, tipTest);
        }

        public void ShowTestingInPairsEventSettings(TipTest tipTest)
        {
            StartActivity(typeof(TestingInPairsEventTypeSettingsActivity), null, true, tipTest);
        }

        public void ShowTestingInPairsReports(TipTest test)
        {
            StartActivity(typeof(TestingInPairsReportsActivity), null, false, test);
        }

        #endregion

        #region 3 Day profile BG Ranges message

        public void ShowThreeDayBgRangesDialog()
        {
            StartActivity(typeof(ThreeDayBgRangesActivity));
        }

        #endregion

        #region 3 Day profile details

        public void ShowThreeDayTestDetails(ThreeDayTest test)
        {
            // The ThreeDayTest object itself goes to both the details and reports screens, each
            // started with false as the third argument.
            StartActivity(typeof(ThreeDayTestDetailsActivity), null, false, test);
        }

        public void ShowThreeDayTestReports(ThreeDayTest test)
        {
            StartActivity(typeof(ThreeDayTestReportsActivity), null, false, test);
        }

        #endregion

        #region Add Entry - Options popup

        public void AddEntry(BgEvent bgEvent)
        {
            // AddEntryActivity is reached with this bare BgEvent here and with an EditEntryData
            // from EditEntry, so both payload types arrive at the same screen.
            StartActivity(typeof(AddEntryActivity), null, false, bgEvent);
        }

        public void EditEntry(LogBookEntry entryToEdit)
        {
            // Wrapped exactly as in LogBookEntryDetailsNavigator.EditEntry, so both paths open the
            // add-entry screen in DataEntryMode.Edit.
            var data = new EditEntryData(DataEntryMode.Edit, entryToEdit);
            StartActivity(typeof(AddEntryActivity), null, false, data);
        }

        public void ShowLogBook(int idToShow)
        {
            // Only the numeric id goes to the logbook list, not the entry itself.
            StartActivity(typeof(LogBookListActivity), null, false, idToShow);
        }

        #endregion
    }
}
