/*
 * Opens the screens reachable from home by handing activity types and payloads to the inherited
 * start helpers. Most methods are a single plain start. The trend methods pick an initial section
 * and a seven-day range. ShowOnlineAccount skips the start when account type selection is already
 * current, and ShowSettings can add ClearTop to its intent. ShowPictureGallery turns meal picture
 * paths into Picture objects before starting the gallery.
 */
using Telvimex.AccuChekConnect.Android.Presentation;
using Telvimex.AccuChekConnect.Android.Presentation.Logbook;
using Telvimex.AccuChekConnect.Android.Presentation.Main;
using Telvimex.AccuChekConnect.Android.Presentation.Reports;
using Telvimex.AccuChekConnect.Android.Presentation.Settings;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Web;
using Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels;
using Telvimex.AccuChekConnect.Presentation.Reports;

using AndroidContent = Android.Content;

using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Android.Navigation
{
    public class HomeNavigator : NavigatorBase, IHomeNavigator
    {
        public HomeNavigator(
            IActivityTracker activityTracker,
            IHomeNavigationHelper homeNavigationHelper)
            : base(activityTracker, homeNavigationHelper)
        {
        }

        public void ShowDiary()
        {
            StartActivity(typeof(LogBookListActivity));
        }

        public void ShowTrendReports()
        {
            StartActivity(typeof(BgTrendReportsActivity));
        }
        public void ShowSevenDayTrendGraph()
        {
            // A TrendReportInitialState chooses the section and the date range, whereas
            // ShowTrendReports passes no initial state.
            StartActivity(typeof(BgTrendReportsActivity), data: new TrendReportInitialState(TrendReportSection.Graph, TrendDateRange.SevenDays));
        }

        public void ShowSevenDayTrendStatistics()
        {
            StartActivity(typeof(BgTrendReportsActivity), data: new TrendReportInitialState(TrendReportSection.Statistics, TrendDateRange.SevenDays));
        }
        
        public void ShowOnlineAccount()
        {
            // Compares the current intent's component class name with the Java name of
            // AccountTypeSelectionActivity, so a repeat call while that screen is current starts
            // nothing; a null Component yields null, which never matches, so the screen opens.
            if (CurrentActivity.Intent.Component?.ClassName == Java.Lang.Class.FromType(typeof(AccountTypeSelectionActivity)).Name)
            {
                return;
            }

            StartActivity(typeof(AccountTypeSelectionActivity));
        }

        public void ActivateOnlineAccount(AccountActivationCode activationCode)
        {
            // Here the activation code goes to AccountTypeSelectionActivity, whereas
            // SettingsNavigator.ActivateOnlineAccount sends it to OnlineAccountActivity.
            StartActivity(typeof (AccountTypeSelectionActivity), data: activationCode);
        }

        public void ShowSettings(bool shouldClearHistory = false)
        {
            var intent = new AndroidContent.Intent(Context, typeof(SettingsActivity));

            if (shouldClearHistory)
            {
                // With ClearTop, if a SettingsActivity is already in the task, the activities
                // above it are closed instead of a second copy being stacked on top.
                intent.AddFlags(AndroidContent.ActivityFlags.ClearTop);
            }

            StartActivity(intent);
        }

        public void ShowEditEntry(LogBookEntry entry)
        {
            var editEntryData = new EditEntryData(DataEntryMode.Edit, entry);
            StartActivity(typeof(Presentation.AddEntry.AddEntryActivity), data: editEntryData);
        }

        public void ShowRetirementNotification()
        {
            StartActivity(typeof(RetirementActivity));
        }

        public void ShowConnectOnlineDiscontinuationNotification()
        {
            StartActivity(typeof(ConnectOnlineDiscontinuationActivity));
        }

        /// <summary>
        /// The paths are meal pictures; the gallery takes them as a fixed list of pictures.
        /// </summary>
        public void ShowPictureGallery(System.Collections.Generic.IEnumerable<string> picturePaths)
        {
            // ToList runs the Select at once, so the gallery gets a finished list; an empty
            // sequence still opens the gallery with no pictures, and a null one makes Select
            // throw.
            var pictures = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(picturePaths, Picture.OfMeal));
            StartActivity(typeof(Presentation.PhotoGallery.PhotoGalleryActivity), data: pictures);
        }
    }
}
