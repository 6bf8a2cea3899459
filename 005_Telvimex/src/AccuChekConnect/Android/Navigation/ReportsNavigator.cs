/*
 * Opens report screens: trends, the log book, structured-test profiles and the small trend-point
 * dialogs. The three-day profile and testing-in-pairs methods build the same TestContainerActivity
 * intent. They differ only in the ShouldNavigateToTipTab extra and, for the profile, in whether
 * finishCurrentActivity is set.
 */
using Telvimex.AccuChekConnect.Android.Presentation;
using Telvimex.AccuChekConnect.Android.Presentation.Reports;

using Intent = Android.Content.Intent;

using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Android.Presentation.StructuredTests;
using Telvimex.AccuChekConnect.Android.Presentation.Logbook;
using Telvimex.ObleVo.Android.Presentation.Reports;

namespace Telvimex.AccuChekConnect.Android.Navigation
{
    public class ReportsNavigator : NavigatorBase, IReportsNavigator
    {
        public ReportsNavigator(IActivityTracker activityTracker, IHomeNavigationHelper homeNavigationHelper) 
            : base(activityTracker, homeNavigationHelper)
        {
        }

        /// <summary>
        /// Open trends (graph + statistics) screen.
        /// </summary>
        public void ShowTrends()
        {
            StartActivity(typeof(BgTrendReportsActivity));
        }

        public void ShowLogBook()
        {
            StartActivity(typeof(LogBookListActivity));
        }

        public void ShowLogBook(int idToShow)
        {
            // The int id is the only payload, as it is for the two dialog methods below.
            StartActivity(typeof(LogBookListActivity), data: idToShow);
        }

        public void ShowThreeDayProfile()
        {
            ShowThreeDayProfile(false);
        }

        public void ShowThreeDayProfileFromDialog()
        {
            ShowThreeDayProfile(true);
        }

        /// <summary>
        /// ShowThreeDayProfile passes false and ShowThreeDayProfileFromDialog passes true, so only
        /// the dialog route sets finishCurrentActivity.
        /// </summary>
        private void ShowThreeDayProfile(bool shouldFinishCurrentActivity)
        {
            var testsIntent = new Intent(Context, typeof(TestContainerActivity));
            // The extra is false here and true in ShowTestingInPairs; that flag is all that
            // separates the two entries into TestContainerActivity.
            testsIntent.PutExtra("ShouldNavigateToTipTab", false);
            StartActivity(testsIntent, finishCurrentActivity: shouldFinishCurrentActivity);
        }

        public void ShowTestingInPairs()
        {
            var testsIntent = new Intent(Context, typeof(TestContainerActivity));
            testsIntent.PutExtra("ShouldNavigateToTipTab", true);
            StartActivity(testsIntent);
        }

        public void ShowCustomDateRangeDialog()
        {
            StartActivity(typeof(BgTrendCustomDateRangeActivity));
        }

        /// <summary>
        /// Display entry details for a particular BG entry
        /// </summary>
        public void ShowBgEntryDetailsDialog(int id)
        {
            StartActivity(typeof(BgTrendPointDialogActivity), data: id);
        }
        
        public void ShowHealthEventDialog(int id)
        {
            // Health events use their own dialog activity but take the same int id payload as BG
            // points.
            StartActivity(typeof(BgTrendEventDialogActivity), data: id);
        }
    }
}
