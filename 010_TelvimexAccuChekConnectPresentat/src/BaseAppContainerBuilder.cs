/*
 * Builds the app's Autofac container by combining registrations supplied by a platform subclass
 * with shared core services. CreateContainer runs the registration steps in a fixed order: the
 * subclass's platform and navigator registrations, then factory registrations that forward to the
 * abstract Resolve* methods, then core services, then any extra modules from the subclass, and
 * finally a catch-all source for unregistered concrete types. Autofac lets the last registration
 * for a service win by default, so a later step overrides an earlier one for the same service.
 * Many core registrations resolve a concrete class and expose it under an interface as a single
 * instance.
 */
using System.Threading.Tasks;
using Autofac;
using Autofac.Features.ResolveAnything;
using Telvimex.AccuChekConnect.BolusCalculator;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Persistence.Backup;
using Telvimex.AccuChekConnect.Core.Platform;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Core.Application;
using Telvimex.AccuChekConnect.Core.Application.Background;
using Telvimex.AccuChekConnect.Core.Configuration;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Time;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation;
using Telvimex.AccuChekConnect.Core.Utilities.Time;
using Telvimex.AccuChekConnect.Core.Web;
using Telvimex.AccuChekConnect.Core.Web.Api;
using Telvimex.AccuChekConnect.Presentation.Settings;
using Telvimex.AccuChekConnect.Presentation.Startup;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Presentation
{
    /// <summary>
    /// Used by platform projects to create a IoC container to resolve dependencies.
    /// Uses Autofac.
    /// </summary>
    /// <see cref="http://docs.autofac.org/en/stable/getting-started/index.html#autofac-basics"/>
    public abstract class BaseAppContainerBuilder
    {
        #region Abstract methods
        /// <summary>
        /// Runs first in CreateContainer, so any service registered here that the shared steps or
        /// RegisterAdditionalModules also register is overridden by those later registrations.
        /// </summary>
        protected abstract void RegisterPlatformDependencies(ContainerBuilder builder);

        /// <summary>
        /// Runs right after the platform registrations and before the shared ones, so the same
        /// override rule applies.
        /// </summary>
        protected abstract void RegisterNavigatorDependencies(ContainerBuilder builder);

        /// <summary>
        /// Called once per CreateContainer, and the returned module is registered before the
        /// database and platform factories.
        /// </summary>
        protected abstract BolusCalculatorModuleBase GetBolusCalculatorModule();

        /// <summary>
        /// Runs after the core registrations, so a module registered here can replace any earlier
        /// registration for the same service.
        /// </summary>
        protected abstract void RegisterAdditionalModules(ContainerBuilder builder);

        /// <summary>
        /// Each Resolve* method is passed as a factory delegate in
        /// RegisterDependenciesImplementedByLibraryConsumers and receives the context doing the
        /// resolving; where that registration lacks SingleInstance, the method is called again on
        /// every resolve.
        /// </summary>
        protected abstract IKeyStore ResolveKeyStore(IComponentContext componentContext);

        protected abstract IDatabaseConfig ResolveDatabaseConfig(IComponentContext componentContext);

        protected abstract IDialogBuilder ResolveDialogBuilder(IComponentContext componentContext);

        protected abstract IProgressDialogBuilder ResolveProgressDialogBuilder(IComponentContext componentContext);

        protected abstract IUserSettingsStorage ResolveUserSettingsStorage(IComponentContext componentContext);

        protected abstract IMainDispatcher ResolveMainDispatcher(IComponentContext componentContext);

        protected abstract IEventTracker ResolveEventTracker(IComponentContext componentContext);
        /// <summary>
        /// Also called directly by the core UserSettings factory, which bypasses the container
        /// registration for IApplicationMetadata.
        /// </summary>
        protected abstract IApplicationMetadata ResolveApplicationMetadata(IComponentContext componentContext);

        protected abstract IApplicationState ResolveApplicationState(IComponentContext componentContext);

        protected abstract IWebBrowser ResolveWebBrowser(IComponentContext componentContext);

        protected abstract INetworkMonitor ResolveNetworkMonitor(IComponentContext componentContext);

        protected abstract IRingtoneProvider ResolveRingtoneProvider(IComponentContext componentContext);
        protected abstract IPictureHelper ResolveFileHelper(IComponentContext componentContext);
        protected abstract ISmsHelper ResolveSmsHelper(IComponentContext componentContext);
        protected abstract IPlatformCommsHandler ResolvePlatformCommsHandler(IComponentContext componentContext);
        protected abstract ICommunicationDelayConfiguration ResolveCommunicationDelayConfiguration(IComponentContext componentContext);
        protected abstract IDataTransferDialogBuilder ResolveDataTransferDialogBuilder(IComponentContext componentContext);
        protected abstract IBluetoothStatus ResolveBluetoothStatus(IComponentContext componentContext);
        protected abstract IEnableBluetoothWorkflow ResolveEnableBluetoothWorkflow(IComponentContext componentContext);
        protected abstract IEnableBluetoothForReminders ResolveEnableBluetoothForReminders(
            IComponentContext componentContext);
        protected abstract ISntpClient ResolveSntpClient(IComponentContext componentContext);
        protected abstract ICreateChecksums ResolveChecksumFactory(IComponentContext componentContext);
        protected abstract IDeltaNodeSerializer ResolveDeltaNodeSerializer(IComponentContext componentContext);
        protected abstract ICdfRootProvider ResolveCdfRootProvider(IComponentContext componentContext);
        protected abstract IEmailClient ResolveEmailClient(IComponentContext componentContext);
        protected abstract IRefreshFailureHandler ResolveRefreshFailureHandler(IComponentContext componentContext);
        #endregion

        /// <summary>
        /// Creates the built container.
        /// </summary>
        /// <returns>A container based on the concrete implementation, fully configured.</returns>
        public IContainer CreateContainer()
        {
            // A fresh builder per call means each call yields a separate container with its own
            // singletons, since an Autofac builder can only be built once.
            var builder = new ContainerBuilder();
            RegisterPlatformDependencies(builder);
            RegisterNavigatorDependencies(builder);
            RegisterDependenciesImplementedByLibraryConsumers(builder);
            RegisterCoreDependencies(builder);
            RegisterAdditionalModules(builder);
            // Added last, so it only supplies concrete types that no step above registered; it
            // lets factories below call c.Resolve on concrete classes such as WebStore without
            // registering those classes themselves.
            builder.RegisterSource(new AnyConcreteTypeNotAlreadyRegisteredSource());
            return builder.Build();
        }

        /// <summary>
        /// Shared services every platform gets; registrations marked SingleInstance give one object
        /// per container that all consumers share.
        /// </summary>
        private void RegisterCoreDependencies(ContainerBuilder builder)
        {
            builder.Register(c => new StartupState()).SingleInstance();
            // Exposed both as itself and as its interface, and with SingleInstance both requests
            // return the same object.
            builder.RegisterType<StartupIntegrityChecker>().AsSelf().As<IStartupIntegrityChecker>().SingleInstance();
            builder.RegisterType<DatabaseIntegrityTester>().As<IDatabaseIntegrityTester>();
            builder.RegisterType<ApplicationWorkflow>().AsSelf().SingleInstance();
            builder.RegisterType<NowTimeProvider>().As<INowTimeProvider>().SingleInstance();
            builder.RegisterType<TimeKeeper>().As<ITimeKeeper>().SingleInstance();
            builder.Register(c => new TinyMessengerHub()).As<ITinyMessengerHub>().SingleInstance();
            // Exposes a concrete class under its interface as a singleton; resolving WebStore
            // directly elsewhere does not go through this registration.
            builder.Register(c => c.Resolve<WebStore>()).As<IWebStore>().SingleInstance();
            builder.Register(c => c.Resolve<WebAssociationManager>()).As<IWebAssociationManager>().SingleInstance();
            builder.Register(c => c.Resolve<WebScheduler>()).As<IWebScheduler>().SingleInstance();
            // UserSettings is built by hand so it can take the application metadata straight from
            // the abstract method; with SingleInstance, IUserSettings and IDisplayUnits share one
            // object.
            builder.Register(c => new UserSettings(c.Resolve<UserSettingsDefaults>(),
                c.Resolve<IUserSettingsStorage>(), c.Resolve<IConfigurationManager>(),
                ResolveApplicationMetadata(c), c.Resolve<Insulins>(), c.Resolve<ITinyMessengerHub>()))
                .As<IUserSettings>().As<IDisplayUnits>().SingleInstance();
            builder.Register(c => c.Resolve<WebSettings>()).As<IWebSettings>().SingleInstance();
            builder.RegisterType<ProgressDialogManager>().SingleInstance();
            builder.RegisterType<NistTimeReceiver>().As<INistTimeReceiver>().SingleInstance();
            // Supplies the default thread-pool scheduler to any component that takes a
            // TaskScheduler dependency.
            builder.Register(c => TaskScheduler.Default).As<TaskScheduler>().SingleInstance();
            builder.Register(c => new AccountCredentialsCache()).SingleInstance();
            builder.RegisterType<CommsHandler>().As<ICommsHandler>().SingleInstance();
            builder.RegisterType<MeterRecordReceiver>().As<IMeterRecordReceiver>().SingleInstance();
        }

        /// <summary>
        /// Registers services whose implementations come from the subclass, each through its
        /// abstract Resolve* method used as a factory delegate.
        /// </summary>
        private void RegisterDependenciesImplementedByLibraryConsumers(ContainerBuilder builder)
        {
            builder.RegisterModule(GetBolusCalculatorModule());
            // Wraps the connection factory resolved from the container; it is exposed as both the
            // interface and the caching class, so both requests share the one wrapper.
            builder.Register(c => new CachingConnectionFactory(c.Resolve<DatabaseConnectionFactory>()))
                .As<IDatabaseConnectionFactory>().As<CachingConnectionFactory>().SingleInstance();
            builder.Register(ResolveDatabaseConfig).As<IDatabaseConfig>().SingleInstance();
            // Dialog builders carry no SingleInstance, so ResolveDialogBuilder runs on each
            // resolve.
            builder.Register(ResolveDialogBuilder).As<IDialogBuilder>();
            builder.Register(ResolveProgressDialogBuilder).As<IProgressDialogBuilder>();
            builder.Register(ResolveUserSettingsStorage).As<IUserSettingsStorage>().SingleInstance();
            builder.Register(ResolveMainDispatcher).As<IMainDispatcher>().SingleInstance();
            builder.Register(ResolveKeyStore).As<IKeyStore>();
            builder.Register(ResolveEventTracker).As<IEventTracker>().SingleInstance();
            builder.Register(ResolveApplicationMetadata).As<IApplicationMetadata>();
            builder.Register(ResolveApplicationState).As<IApplicationState>();
            builder.Register(ResolveWebBrowser).As<IWebBrowser>();
            builder.Register(ResolveNetworkMonitor).As<INetworkMonitor>();
            builder.Register(ResolvePlatformCommsHandler).As<IPlatformCommsHandler>().SingleInstance();
            builder.Register(ResolveCommunicationDelayConfiguration).As<ICommunicationDelayConfiguration>();
            builder.Register(ResolveDataTransferDialogBuilder).As<IDataTransferDialogBuilder>();
            builder.Register(ResolveBluetoothStatus).As<IBluetoothStatus>();
            builder.Register(ResolveEnableBluetoothWorkflow).As<IEnableBluetoothWorkflow>();
            builder.Register(ResolveEnableBluetoothForReminders).As<IEnableBluetoothForReminders>();
            builder.Register(ResolveRingtoneProvider).As<IRingtoneProvider>();
            builder.Register(ResolveFileHelper).As<IPictureHelper>();
            builder.Register(ResolveSmsHelper).As<ISmsHelper>().SingleInstance();
            builder.Register(ResolveSntpClient).As<ISntpClient>();
            builder.Register(ResolveChecksumFactory).As<ICreateChecksums>();
            builder.Register(ResolveDeltaNodeSerializer).As<IDeltaNodeSerializer>();
            builder.Register(ResolveCdfRootProvider).As<ICdfRootProvider>();
            builder.Register(ResolveEmailClient).As<IEmailClient>();
            // Singleton here, so ResolveRefreshFailureHandler runs once per container.
            builder.Register(ResolveRefreshFailureHandler).As<IRefreshFailureHandler>().SingleInstance();
        }
    }
}
