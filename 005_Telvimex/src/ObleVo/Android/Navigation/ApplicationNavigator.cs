/*
 * Opens the add-entry screen and the three-day defer, extend and stopped dialogs as Android
 * activities, each started through the base navigator's StartActivity with an optional payload
 * object.
 */
using Android.App;
using Telvimex.ObleVo.Android.Presentation;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Android.Presentation.AddEntry;
using Telvimex.ObleVo.Android.Presentation.StructuredTests;
using Android.Content;
using Telvimex.AccuChekConnect.Android.Presentation.StructuredTests;

namespace Telvimex.ObleVo.Android.Navigation
{
    public class ApplicationNavigator : NavigatorBase, IApplicationNavigator
    {
        public ApplicationNavigator(IActivityTracker activityTracker, IHomeNavigationHelper homeNavigationHelper) : base(activityTracker, homeNavigationHelper)
        {
        }

        public void ShowAddEntry()
        {
            // Passes null, so the add-entry screen opens with no payload.
            ShowAddEntry(null);
        }

        public void ShowAddEntry(object data)
        {
            StartActivity(typeof(AddEntryActivity), null, false, data);
        }

        public void ShowCancelTipOrDeferThreeday()
        {
            var intent = new Intent(Context, typeof(ThreeDayDeferActivity));
            // Android requires NewTask to start an activity from a non-activity context, and
            // SingleTop reuses an instance already on top of the stack instead of stacking a
            // second one.
            intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.SingleTop);
            StartActivity(intent, null, false, null);
        }

        public void ShowThreeDayExtendDialog(AccuChekConnect.Core.DomainModel.Day expiredDay)
        {
            var intent = new Intent(Context, typeof(ThreeDayExtendActivity));
            intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.SingleTop);
            // The expired day goes to StartActivity as the payload argument, not as an intent
            // extra.
            StartActivity(intent, null, false, expiredDay);
        }

        public void ShowThreeDayStoppedDialog(string reasonForStopping)
        {
            var intent = new Intent(Context, typeof(ThreeDayExtendDeclineActivity));
            // Unlike the other dialogs, this intent omits NewTask, and this is the only call that
            // passes true to StartActivity.
            intent.SetFlags(ActivityFlags.SingleTop);
            StartActivity(intent, null, true, reasonForStopping);
        }
    }
}
