using Android.App;
using Android.Content;
using Autofac;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.ObleVo.Android.MeterComms;

namespace Telvimex.AccuChekConnect.Android.Application
{
    /// <summary>
    /// Starts the app's background services when the phone has started, and starts and stops them
    /// for the screens.
    /// </summary>
    [BroadcastReceiver, IntentFilter(new[] { Intent.ActionBootCompleted })]
    public class OnBootBroadcastReceiver : BroadcastReceiver
    {
        private const string OnBootExtra = "ON_BOOT";

        public override void OnReceive(Context context, Intent intent)
        {
            // Once retired the app runs no background service, as Home decides too.
            if (intent?.Action != Intent.ActionBootCompleted || AppContainer.Instance.Resolve<IRetirementManager>().HasRetired)
                return;

            // The domain service learns it runs after a restart, so the time keeper starts afresh.
            var domainIntent = new Intent(context, typeof(MeterConversionService));
            domainIntent.PutExtra(OnBootExtra, true);
            context.StartForegroundService(domainIntent);
            StartBTManagerService(context, withNotification: true);
        }

        /// <summary>
        /// Starts the meter domain service unless the app has retired; the app holds no other
        /// domain service, so <paramref name="startBriDomainService"/> starts nothing.
        /// </summary>
        public static void StartDomainService(Context context, bool startBriDomainService, bool startMsDomainService, bool hasRetired = false)
        {
            if (hasRetired || !startMsDomainService || MeterConversionService.isServiceRunning)
                return;
            context.StartForegroundService(new Intent(context, typeof(MeterConversionService)));
        }

        /// <summary>
        /// Starts the Bluetooth manager unless it runs or the app has retired; with a notification
        /// it is started as a foreground service.
        /// </summary>
        public static void StartBTManagerService(Context context, bool withNotification, bool hasRetired = false)
        {
            if (hasRetired || BluetoothManagerService.isServiceRunning)
                return;
            var intent = new Intent(context, typeof(BluetoothManagerService));
            if (withNotification)
                context.StartForegroundService(intent);
            else
                context.StartService(intent);
        }

        public static void KillDomainService(Context context)
        {
            context.StopService(new Intent(context, typeof(MeterConversionService)));
        }

        public static void KillBTManagerService(Context context)
        {
            context.StopService(new Intent(context, typeof(BluetoothManagerService)));
        }
    }
}
