/*
 * Opens the screen that compares the meter's target range with the app's, passing both ranges
 * together in one object.
 */
using Telvimex.ObleVo.Android.Presentation;
using Telvimex.ObleVo.Android.Presentation.Settings.Pairing;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Presentation.MeterPairing;

namespace Telvimex.ObleVo.Android.Navigation
{
    public class TargetRangeNavigator : NavigatorBase, ITargetRangeNavigator
    {
        public TargetRangeNavigator(IActivityTracker activityTracker, IHomeNavigationHelper homeNavigationHelper)
            : base(activityTracker, homeNavigationHelper)
        {
        }

        #region Target Range Message

        public void ShowTargetRangeMessage(Bg bgTargetLow, Bg bgTargetHigh, Bg appTargetLow, Bg appTargetHigh)
        {
            // Argument order matters: all four are Bg values, so swapping the meter and app pairs,
            // or low and high, would still compile yet carry the wrong ranges.
            var data = new TargetRangeSyncData(bgTargetLow, bgTargetHigh, appTargetLow, appTargetHigh);

            // Show the message asking if the target range in the meter should be synced to the app or not.
            StartActivity(typeof (TargetRangeActivity), null, false, data);
        }

        #endregion
    }
}
