/*
 * Builds the app's Autofac container for presentation tests by overriding
 * BaseAppContainerBuilder's hooks: the concrete classes of the core, bolus calculator and
 * presentation assemblies are registered under their interfaces, the database goes to a SQLite
 * file of its own, and each platform service and navigator becomes a DispatchProxy-based Fake. A
 * Fake records every call, then answers from its Answers table by method name, else acts as a
 * settings store for Get calls, else returns the return type's default. Tests reach the fakes
 * through Dialogs or Fake.Of to read Calls or plant answers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autofac;
using Telvimex.AccuChekConnect.BolusCalculator;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Application;
using Telvimex.AccuChekConnect.Core.Application.Background;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Persistence.Backup;
using Telvimex.AccuChekConnect.Core.Platform;
using Telvimex.AccuChekConnect.Core.Presentation;
using Telvimex.AccuChekConnect.Core.Reminders;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Core.Utilities.Time;
using Telvimex.AccuChekConnect.Core.Web;
using Telvimex.AccuChekConnect.Core.Web.Api;
using Telvimex.AccuChekConnect.Presentation;

namespace Telvimex.Tests.Presentation
{
    /// <summary>
    /// Test double for a platform interface: records each call, answers from Answers by method
    /// name, else with the return type's default.
    /// </summary>
    public class Fake : DispatchProxy
    {
        /// <summary>
        /// Calls are appended in call order before any answer runs, so a call is recorded even if
        /// its answer throws.
        /// </summary>
        public List<(string Name, object[] Args)> Calls { get; } = new List<(string, object[])>();
        /// <summary>
        /// Answers are keyed by method name alone, so all overloads share one entry, and a property
        /// getter is keyed as "get_" plus the property name.
        /// </summary>
        public Dictionary<string, Func<object[], object>> Answers { get; } = new Dictionary<string, Func<object[], object>>();

        /// <summary>
        /// DispatchProxy.Create needs T to be an interface; the proxy it makes derives from Fake,
        /// which is what lets the cast back succeed.
        /// </summary>
        public static T Of<T>() => (T) DispatchProxy.Create(typeof(T), typeof(Fake));

        /// <summary>
        /// Casts a proxy back to its Fake so a test can read its Calls or set Answers.
        /// </summary>
        public static Fake Of(object proxy) => (Fake) proxy;

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            Calls.Add((targetMethod.Name, args));
            Func<object[], object> answer;
            if (Answers.TryGetValue(targetMethod.Name, out answer))
            {
                return answer(args);
            }
            // The settings storage keeps what is set and answers a get with it or its default.
            if (targetMethod.Name.StartsWith("Get", StringComparison.Ordinal) && args.Length == 2 && args[0] is string)
            {
                // Example: after SetBool("k", true), GetBool("k", false) finds the last SetBool
                // call with key "k" and returns true; with no such call, LastOrDefault gives the
                // default tuple, whose Name is null, so the second argument, false, is returned.
                var set = Calls.LastOrDefault(c => c.Name == "Set" + targetMethod.Name.Substring(3) && Equals(c.Args[0], args[0]));
                return set.Name != null ? set.Args[1] : args[1];
            }
            var type = targetMethod.ReturnType;
            // void is left out because Activator cannot make it; reference types, Task included,
            // come back as null.
            return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
        }
    }

    /// <summary>
    /// The app's container as the presentation part builds it, with the core's own classes over a
    /// SQLite file in a temporary folder and doubles for the platform's part.
    /// </summary>
    public class TestAppContainerBuilder : BaseAppContainerBuilder
    {
        /// <summary>
        /// A new Guid per builder gives each container its own database file.
        /// </summary>
        public string DatabasePath { get; } = Path.Combine(Path.GetTempPath(), "presentation-" + Guid.NewGuid() + ".db3");
        public IDialogBuilder Dialogs { get; } = Fake.Of<IDialogBuilder>();
        /// <summary>
        /// One storage fake per builder, so values set through it stay readable by later gets
        /// within the same container.
        /// </summary>
        private readonly IUserSettingsStorage _storage = Fake.Of<IUserSettingsStorage>();

        protected override void RegisterPlatformDependencies(ContainerBuilder builder)
        {
            // The core's and presentation's classes stand for their interfaces, as the app joins them.
            builder.RegisterAssemblyTypes(typeof(UserSettings).Assembly, typeof(DualBolusCalculator).Assembly, typeof(BaseAppContainerBuilder).Assembly)
                .Where(t => t.Namespace != null && t.Namespace.StartsWith("Telvimex.AccuChekConnect", StringComparison.Ordinal) && t.GetConstructors().Length > 0)
                .AsImplementedInterfaces();
            // The bolus calculator's test file is read from the part's raw resources.
            Android.Content.Res.ResourceTable.Register(typeof(Telvimex.AccuChekConnect.BolusCalculator.Resource));
            // Classes that take an Android Context get the application context.
            builder.RegisterInstance(Android.App.Application.Context).As<Android.Content.Context>();
            // Reminders are scheduled on the platform's alarms.
            builder.Register(c => Fake.Of<IReminderScheduler>()).As<IReminderScheduler>();
            // Registered with a lambda and no lifetime setting, so each resolve gets a new fake
            // and its calls are not seen through another resolved instance.
            builder.Register(c => Fake.Of<IAlarmBuilder>()).As<IAlarmBuilder>();
        }

        protected override void RegisterNavigatorDependencies(ContainerBuilder builder)
        {
            // Every interface whose name ends in "Navigator", from the presentation and core
            // assemblies, gets a fake.
            foreach (var type in typeof(IDialogBuilder).Assembly.GetTypes().Concat(typeof(BaseAppContainerBuilder).Assembly.GetTypes())
                         .Where(t => t.IsInterface && t.Name.EndsWith("Navigator", StringComparison.Ordinal)))
            {
                // SingleInstance hands out one fake per navigator type, so a test can resolve it
                // again and inspect the calls the code made.
                builder.Register(c => DispatchProxy.Create(type, typeof(Fake))).As(type).SingleInstance();
            }
        }

        /// <summary>
        /// The real bolus calculator module is used, not a double.
        /// </summary>
        protected override BolusCalculatorModuleBase GetBolusCalculatorModule() => new BolusCalculatorModule();

        protected override void RegisterAdditionalModules(ContainerBuilder builder)
        {
        }

        /// <summary>
        /// The database lives at DatabasePath, which the test can read or delete.
        /// </summary>
        protected override IDatabaseConfig ResolveDatabaseConfig(IComponentContext c) => new DatabaseConfig(DatabasePath, null);
        /// <summary>
        /// The same Dialogs instance the test inspects is handed to the app.
        /// </summary>
        protected override IDialogBuilder ResolveDialogBuilder(IComponentContext c) => Dialogs;
        protected override IUserSettingsStorage ResolveUserSettingsStorage(IComponentContext c) => _storage;
        protected override IMainDispatcher ResolveMainDispatcher(IComponentContext c)
        {
            var dispatcher = Fake.Of<IMainDispatcher>();
            // Runs the posted action at once on the calling thread, so work sent to the main
            // thread is done before Invoke returns; the argument is cast to Action, so any Invoke
            // overload passing another delegate type would fail here.
            Fake.Of(dispatcher).Answers["Invoke"] = args => { ((Action) args[0])(); return null; };
            return dispatcher;
        }

        protected override IKeyStore ResolveKeyStore(IComponentContext c) => Fake.Of<IKeyStore>();
        protected override IProgressDialogBuilder ResolveProgressDialogBuilder(IComponentContext c) => Fake.Of<IProgressDialogBuilder>();
        protected override IEventTracker ResolveEventTracker(IComponentContext c) => Fake.Of<IEventTracker>();
        protected override IApplicationMetadata ResolveApplicationMetadata(IComponentContext c)
        {
            var metadata = Fake.Of<IApplicationMetadata>();
            // Only the country code is answered, with "US"; the metadata's other members return
            // defaults.
            Fake.Of(metadata).Answers["get_CountryCode"] = args => "US";
            return metadata;
        }

        protected override IApplicationState ResolveApplicationState(IComponentContext c) => Fake.Of<IApplicationState>();
        protected override IWebBrowser ResolveWebBrowser(IComponentContext c) => Fake.Of<IWebBrowser>();
        protected override INetworkMonitor ResolveNetworkMonitor(IComponentContext c) => Fake.Of<INetworkMonitor>();
        protected override IRingtoneProvider ResolveRingtoneProvider(IComponentContext c) => Fake.Of<IRingtoneProvider>();
        protected override IPictureHelper ResolveFileHelper(IComponentContext c) => Fake.Of<IPictureHelper>();
        protected override ISmsHelper ResolveSmsHelper(IComponentContext c) => Fake.Of<ISmsHelper>();
        /// <summary>
        /// Event subscriptions on this fake are only recorded as add_ calls and nothing raises
        /// them, so no comms events reach the app.
        /// </summary>
        protected override IPlatformCommsHandler ResolvePlatformCommsHandler(IComponentContext c) => Fake.Of<IPlatformCommsHandler>();
        protected override ICommunicationDelayConfiguration ResolveCommunicationDelayConfiguration(IComponentContext c) => Fake.Of<ICommunicationDelayConfiguration>();
        protected override IDataTransferDialogBuilder ResolveDataTransferDialogBuilder(IComponentContext c) => Fake.Of<IDataTransferDialogBuilder>();
        protected override IBluetoothStatus ResolveBluetoothStatus(IComponentContext c) => Fake.Of<IBluetoothStatus>();
        protected override IEnableBluetoothWorkflow ResolveEnableBluetoothWorkflow(IComponentContext c) => Fake.Of<IEnableBluetoothWorkflow>();
        protected override IEnableBluetoothForReminders ResolveEnableBluetoothForReminders(IComponentContext c) => Fake.Of<IEnableBluetoothForReminders>();
        protected override ISntpClient ResolveSntpClient(IComponentContext c) => Fake.Of<ISntpClient>();
        /// <summary>
        /// Like the other fakes here, these answer each call with a default, null for objects and
        /// zero or false for values.
        /// </summary>
        protected override ICreateChecksums ResolveChecksumFactory(IComponentContext c) => Fake.Of<ICreateChecksums>();
        protected override IDeltaNodeSerializer ResolveDeltaNodeSerializer(IComponentContext c) => Fake.Of<IDeltaNodeSerializer>();
        protected override ICdfRootProvider ResolveCdfRootProvider(IComponentContext c) => Fake.Of<ICdfRootProvider>();
        protected override IEmailClient ResolveEmailClient(IComponentContext c) => Fake.Of<IEmailClient>();
        protected override IRefreshFailureHandler ResolveRefreshFailureHandler(IComponentContext c) => Fake.Of<IRefreshFailureHandler>();
    }
}
