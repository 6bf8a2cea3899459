/*
 * Foreground service that, on each start, makes sure the app's Autofac container exists, registers
 * itself as a user of the container, opens a lifetime scope and initialises the ITimeKeeper,
 * passing whether the start came from boot. Whether the system restarts it after it is killed
 * follows the user's ServicesSticky setting. OnDestroy disposes the scope and unregisters the
 * container user.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Autofac;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities.Time;
using Telvimex.Logging;

namespace Telvimex.ObleVo.Android.MeterComms
{
    [Service]
    public class MeterConversionService : Service
    {
        /// <summary>
        /// Lifetime scope opened in OnStartCommand and disposed in OnDestroy.
        /// </summary>
        private ILifetimeScope _scope;

        public static bool isServiceRunning;

        public override IBinder OnBind(Intent intent)
        {
            Logger.Log<MeterConversionService>("onBind");
            return null;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {

            //create foreground service notification channel
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var notification = BluetoothManagerService.BuildForegoundSerivceNotification(this);
                StartForeground(BluetoothManagerService.SERVICE_RUNNING_NOTIFICATION_ID, notification);
            }

            Logger.Log<MeterConversionService>(" - Foregrounding the Meter Conversion Service ");

            bool onBoot = false;
            // The intent can be null when the system restarts a sticky service, in which case
            // onBoot stays false.
            if (intent != null)
            {
                onBoot = intent.GetBooleanExtra("ON_BOOT", false);
            }

            Logger.Log<MeterConversionService>("OnStartCommand - onBoot => " + onBoot);

            // The container is built only if none exists yet; either way, this service then counts
            // itself as a container user.
            if (AppContainer.Instance == null)
            {
                var containerBuilder = new AppContainerBuilder(new ApplicationContext(this));
                AppContainer.Instance = containerBuilder.CreateContainer();
            }
            AppContainer.RegisterContainerUser();
            _scope = AppContainer.Instance.BeginLifetimeScope();
            _scope.Resolve<ITimeKeeper>().Initialize(onBoot);
            StartCommandResult commandResult = _scope.Resolve<IUserSettings>().ServicesSticky
                                                   ? StartCommandResult.Sticky
                                                   : StartCommandResult.NotSticky;
            Logger.Log<MeterConversionService>("OnStartCommand: sticky => " + commandResult);
            isServiceRunning = true;
            return commandResult;
        }

        public override void OnDestroy()
        {
            if (_scope != null)
            {
                _scope.Dispose();
                _scope = null;
            }

            // Unregisters only while a container exists, balancing the RegisterContainerUser call
            // in OnStartCommand.
            if (AppContainer.Instance != null)
            {
                AppContainer.UnregisterContainerUser();
            }
            base.OnDestroy();
            isServiceRunning = false;

            //stop foreground and remove notification
            StopForeground(true);
        }
    }
}
