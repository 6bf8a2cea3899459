/*
 * Fills the Autofac container for Android by overriding the base builder's hooks. A
 * namespace-filtered scan registers the app's classes under their interfaces. Explicit
 * registrations then add the application context, two single-instance types and a few interface
 * mappings. Navigators are registered by naming convention. Each Resolve* override supplies one
 * platform service: some are built directly with new, others are obtained from the container by
 * their concrete type. Several of them are built on the same ApplicationContext given to the
 * constructor.
 */
using System;
using System.IO;
using System.Linq;
using Autofac;
using Android.Content;
using Telvimex.AccuChekConnect.BolusCalculator;
using Telvimex.AccuChekConnect.BolusCalculator.Integrity;
using Telvimex.AccuChekConnect.Android.Integrity;
using Telvimex.AccuChekConnect.Android.MeterComms;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Application;
using Telvimex.AccuChekConnect.Core.Application.Background;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Persistence.Backup;
using Telvimex.AccuChekConnect.Core.Platform;
using Telvimex.AccuChekConnect.Core.Presentation;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Core.Utilities.Time;
using Telvimex.AccuChekConnect.Core.Web;
using Telvimex.AccuChekConnect.Core.Web.Api;
using Telvimex.AccuChekConnect.Persistence;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.ObleVo.Android.MeterComms;
using Telvimex.ObleVo.Android.Platform;
using Telvimex.AccuChekConnect.Android.Application;
using Telvimex.AccuChekConnect.Android.Platform;
using Telvimex.AccuChekConnect.Android.Upgrade;
using Telvimex.AccuChekConnect.Core.Upgrade;
using Telvimex.AccuChekConnect.Core.Utilities;

namespace Telvimex.AccuChekConnect.Android
{
    /// <summary>
    /// The app's container: the core's, bolus calculator's and presentation's classes for their
    /// interfaces, and the Android implementations of the platform's part.
    /// </summary>
    public class AppContainerBuilder : BaseAppContainerBuilder
    {
        /// <summary>
        /// Joined to the app's private files directory in ResolveDatabaseConfig, giving a path of
        /// the form &lt;files dir&gt;/logbook.db3.
        /// </summary>
        private const string DatabaseName = "logbook.db3";

        /// <summary>
        /// Kept for the builder's lifetime. It is registered in the container and passed to several
        /// platform objects.
        /// </summary>
        private readonly ApplicationContext _appContext;

        public AppContainerBuilder(ApplicationContext appContext)
        {
            _appContext = appContext;
        }

        /// <summary>
        /// The scan keeps only types with a namespace starting with one of the two prefixes
        /// (ordinal, so case-sensitive), not derived from Java.Lang.Object, and with at least one
        /// public constructor. Static classes and types in the global namespace fall out. Matching
        /// types are registered under their interfaces only. Because Autofac's last registration
        /// for a service wins by default, the explicit registrations after the scan replace scanned
        /// ones for the same interface.
        /// </summary>
        protected override void RegisterPlatformDependencies(ContainerBuilder builder)
        {
            // Each of the app's own classes stands for the interfaces it implements; the Android
            // peers (activities, views, receivers) are created by the host, not by the container.
            builder.RegisterAssemblyTypes(typeof(UserSettings).Assembly, typeof(DualBolusCalculator).Assembly,
                    typeof(BaseAppContainerBuilder).Assembly, typeof(BolusCalculatorModule).Assembly, GetType().Assembly)
                .Where(t => t.Namespace != null
                            && (t.Namespace.StartsWith("Telvimex.AccuChekConnect", StringComparison.Ordinal) || t.Namespace.StartsWith("Telvimex.ObleVo", StringComparison.Ordinal))
                            && !typeof(Java.Lang.Object).IsAssignableFrom(t)
                            && t.GetConstructors().Length > 0)
                .AsImplementedInterfaces();

            // The ApplicationContext is registered as its own type. Its AppContext is registered
            // as Context, so consumers asking for a Context get the application-wide one, not an
            // activity.
            builder.RegisterInstance(_appContext);
            builder.RegisterInstance(_appContext.AppContext).As<Context>();
            // One tracker, so the navigators see the activity the screens set.
            builder.RegisterType<ActivityTracker>().As<IActivityTracker>().SingleInstance();
            // One set of lifecycle callbacks: the provider registers it, the application state reads it.
            builder.RegisterType<ActivityLifecycleCallbacks>().AsSelf().SingleInstance();
            // These three use Autofac's default lifetime, so each resolve creates a new instance.
            builder.RegisterType<BolusCalculatorCrcTester>().As<IBolusCalculatorCrcTester>();
            builder.RegisterType<WebClient>().As<IWebClient>();
            builder.RegisterType<TaskContinuer>().As<ITaskContinuer>();
            // The previous app's data upgrade is an SQLiteOpenHelper over its old database: a Java peer the app itself creates.
            builder.RegisterType<CongoUpgrader>().As<IUpgrader>();
        }

        /// <summary>
        /// Convention: a non-abstract type in this assembly whose namespace ends in
        /// ".Android.Navigation" and whose name ends in "Navigator". For example, HomeNavigator in
        /// such a namespace is registered under each interface it implements.
        /// </summary>
        protected override void RegisterNavigatorDependencies(ContainerBuilder builder)
        {
            builder.RegisterAssemblyTypes(GetType().Assembly)
                .Where(t => t.Namespace != null && t.Namespace.EndsWith(".Android.Navigation", StringComparison.Ordinal)
                            && t.Name.EndsWith("Navigator", StringComparison.Ordinal) && !t.IsAbstract)
                .AsImplementedInterfaces();
        }

        /// <summary>
        /// Returns a new module on each call.
        /// </summary>
        protected override BolusCalculatorModuleBase GetBolusCalculatorModule()
        {
            return new BolusCalculatorModule();
        }

        /// <summary>
        /// Android adds no modules beyond the base builder's.
        /// </summary>
        protected override void RegisterAdditionalModules(ContainerBuilder builder)
        {
        }

        /// <summary>
        /// Created directly, not resolved from the container.
        /// </summary>
        protected override IKeyStore ResolveKeyStore(IComponentContext componentContext)
        {
            return new KeyStore();
        }

        protected override IDatabaseConfig ResolveDatabaseConfig(IComponentContext componentContext)
        {
            // Places the database file under the app's FilesDir.
            return new DatabaseConfig(Path.Combine(_appContext.AppContext.FilesDir.AbsolutePath, DatabaseName), null);
        }

        protected override IDialogBuilder ResolveDialogBuilder(IComponentContext componentContext)
        {
            // DialogBuilder serves both dialog interfaces. Whether both share one instance depends
            // on how that type is registered.
            return componentContext.Resolve<DialogBuilder>();
        }

        protected override IProgressDialogBuilder ResolveProgressDialogBuilder(IComponentContext componentContext)
        {
            return componentContext.Resolve<DialogBuilder>();
        }

        protected override IUserSettingsStorage ResolveUserSettingsStorage(IComponentContext componentContext)
        {
            return new UserSettingsStorage(_appContext.AppContext);
        }

        protected override IMainDispatcher ResolveMainDispatcher(IComponentContext componentContext)
        {
            return componentContext.Resolve<MainDispatcher>();
        }

        protected override IEventTracker ResolveEventTracker(IComponentContext componentContext)
        {
            return componentContext.Resolve<EventTrackerWrapper>();
        }

        protected override IApplicationMetadata ResolveApplicationMetadata(IComponentContext componentContext)
        {
            // Takes the settings storage from the container instead of creating its own.
            return new ApplicationMetadata(componentContext.Resolve<IUserSettingsStorage>(), _appContext.AppContext);
        }

        protected override IApplicationState ResolveApplicationState(IComponentContext componentContext)
        {
            return componentContext.Resolve<ApplicationState>();
        }

        protected override IWebBrowser ResolveWebBrowser(IComponentContext componentContext)
        {
            return componentContext.Resolve<WebBrowser>();
        }

        protected override INetworkMonitor ResolveNetworkMonitor(IComponentContext componentContext)
        {
            return new NetworkMonitor();
        }

        protected override IRingtoneProvider ResolveRingtoneProvider(IComponentContext componentContext)
        {
            // The resolver is built on the ApplicationContext held by this builder.
            return new RingtoneProvider(new RingtoneResolver(_appContext));
        }

        protected override IPictureHelper ResolveFileHelper(IComponentContext componentContext)
        {
            return componentContext.Resolve<PictureHelper>();
        }

        protected override ISmsHelper ResolveSmsHelper(IComponentContext componentContext)
        {
            return componentContext.Resolve<SmsHelper>();
        }

        protected override IPlatformCommsHandler ResolvePlatformCommsHandler(IComponentContext componentContext)
        {
            return componentContext.Resolve<PlatformCommsHandler>();
        }

        protected override ICommunicationDelayConfiguration ResolveCommunicationDelayConfiguration(IComponentContext componentContext)
        {
            return componentContext.Resolve<CommunicationDelayConfiguration>();
        }

        protected override IDataTransferDialogBuilder ResolveDataTransferDialogBuilder(IComponentContext componentContext)
        {
            return componentContext.Resolve<DataTransferDialogBuilder>();
        }

        protected override IBluetoothStatus ResolveBluetoothStatus(IComponentContext componentContext)
        {
            // Receives the ApplicationContext itself, not its AppContext.
            return new BluetoothStatus(_appContext);
        }

        protected override IEnableBluetoothWorkflow ResolveEnableBluetoothWorkflow(IComponentContext componentContext)
        {
            return componentContext.Resolve<EnableBluetoothWorkflow>();
        }

        protected override IEnableBluetoothForReminders ResolveEnableBluetoothForReminders(IComponentContext componentContext)
        {
            return componentContext.Resolve<EnableBluetoothForReminders>();
        }

        protected override ISntpClient ResolveSntpClient(IComponentContext componentContext)
        {
            return new SntpClient();
        }

        protected override ICreateChecksums ResolveChecksumFactory(IComponentContext componentContext)
        {
            return new ChecksumFactory();
        }

        protected override IDeltaNodeSerializer ResolveDeltaNodeSerializer(IComponentContext componentContext)
        {
            return new DeltaNodeSerializer();
        }

        protected override ICdfRootProvider ResolveCdfRootProvider(IComponentContext componentContext)
        {
            return new CdfRootProvider();
        }

        protected override IEmailClient ResolveEmailClient(IComponentContext componentContext)
        {
            // The same concrete WebBrowser type also serves as the email client.
            return componentContext.Resolve<WebBrowser>();
        }

        protected override IRefreshFailureHandler ResolveRefreshFailureHandler(IComponentContext componentContext)
        {
            return componentContext.Resolve<RefreshFailureHandler>();
        }
    }
}
