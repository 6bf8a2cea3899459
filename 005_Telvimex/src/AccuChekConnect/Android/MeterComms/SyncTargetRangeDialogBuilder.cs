/*
 * Posts a notification that opens a screen when tapped. One overload opens the target-range screen
 * with the meter's and the app's low and high limits, and the other opens the home screen with a
 * free-text message. Both use the same notification id, 4327234, and the same small icon. Both
 * also build their tap action through one PendingIntent helper, so the same request code and flags
 * apply to each.
 */
using System.Globalization;
using Android.Content;
using Telvimex.AccuChekConnect.Android.Platform;
using Telvimex.AccuChekConnect.Android.Presentation.Main;
using Telvimex.AccuChekConnect.Android.Presentation.Settings.Pairing;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.AccuChekConnect.Localization.App;
using PendingIntent = Android.App.PendingIntent;
using Telvimex.ObleVo.Android.Presentation.Settings.Pairing;

namespace Telvimex.AccuChekConnect.Android.MeterComms
{
    public class SyncTargetRangeDialogBuilder : ISyncTargetRangeDialogBuilder
    {
        private readonly Context _context;

        public SyncTargetRangeDialogBuilder(ApplicationContext appContext)
        {
            _context = appContext.AppContext;
        }

        public void SendNotification(Bg bgTargetLow, Bg bgTargetHigh, Bg appTargetLow, Bg appTargetHigh)
        {
            var intent = new Intent(_context, typeof(TargetRangeActivity));
            // Each limit is converted to mg/dL and written with the invariant culture, so the
            // activity can parse it back the same way on any device locale. For example, a comma
            // decimal locale still gives "5.5", not "5,5".
            intent.PutExtra("target_range_meter_low", bgTargetLow.RawValueInMgdl().ToString(CultureInfo.InvariantCulture));
            intent.PutExtra("target_range_meter_high", bgTargetHigh.RawValueInMgdl().ToString(CultureInfo.InvariantCulture));
            intent.PutExtra("target_range_app_low", appTargetLow.RawValueInMgdl().ToString(CultureInfo.InvariantCulture));
            intent.PutExtra("target_range_app_high", appTargetHigh.RawValueInMgdl().ToString(CultureInfo.InvariantCulture));

            NotificationHelper.SendNotification(_context, 4327234,
                AppResources.TargetRangeSyncNotificationMessage,
                null,
                Resource.Drawable.ic_stat_ic_charging_notification,
                global::Android.App.NotificationDefaults.All,
                true,
                true,
                null,
                null,
                null,
                BuildPendingIntent(intent),
                null,
                true,
                null,
                false);
        }

        public void SendNotification(string message)
        {
            var intent = new Intent(_context, typeof(HomeActivity));
            NotificationHelper.SendNotification(_context, 4327234,
                message,
                null,
                Resource.Drawable.ic_stat_ic_charging_notification,
                global::Android.App.NotificationDefaults.All,
                true,
                true,
                null,
                null,
                null,
                BuildPendingIntent(intent),
                null,
                true,
                null,
                false);
        }

        /// <summary>
        /// ClearTop brings an activity that is already in the back stack to the front and closes
        /// the ones above it, so taps do not stack copies. Request code 1 together with
        /// CancelCurrent replaces any earlier matching pending intent, so its extras hold the
        /// values from the latest call. Android 12 and later require an explicit mutability flag,
        /// which here is Mutable.
        /// </summary>
        private PendingIntent BuildPendingIntent(Intent intent)
        {
            intent.AddFlags(ActivityFlags.ClearTop);
            return PendingIntent.GetActivity(_context, 1, intent,
                global::Android.App.PendingIntentFlags.CancelCurrent | global::Android.App.PendingIntentFlags.Mutable);
        }
    }
}
