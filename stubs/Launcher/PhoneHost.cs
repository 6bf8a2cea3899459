// The launcher's host (no Android counterpart): plays the phone's part and no more. It installs the app on the
// Android host stand-in (data folder, manifest, assemblies, resource folders), starts its process (the
// application context, then the start provider the manifest declares, whose OnCreate runs), sends the boot
// broadcast when a receiver of the manifest waits for it, and launches the activity the manifest gives
// MAIN/LAUNCHER. Its methods are the user's and the phone's actions on the running app (tap, type, pick, back,
// menu, fire due alarms, notifications, the simulated meter); each pumps the UI thread afterwards, and Screen()
// tells what the phone shows. The console front end (Program.cs) and the app's tests drive the app through it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using StandIn.Devices;

namespace StandIn.Launcher
{
    public sealed class PhoneHost
    {
        /// <summary>The app's assembly (part 005), loaded by name: the launcher uses none of its classes at compile time.</summary>
        public const string AppAssemblyName = "005_Telvimex";

        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        readonly Dictionary<string, Type> classesByName = new Dictionary<string, Type>();
        XElement application;
        int externalIntentsShown;

        /// <summary>The app's assembly.</summary>
        public Assembly App { get; private set; }

        /// <summary>The simulated glucose meter lying beside the phone (silent until it pairs or sends).</summary>
        public SimulatedGlucoseMeter Meter { get; } = new SimulatedGlucoseMeter("00:60:19:00:00:01", "meter", 0x21D5);

        /// <summary>How far the launcher has moved the clock on for firing alarms.</summary>
        public TimeSpan ClockOffset { get; private set; }

        /// <summary>Milliseconds since 1970 (UTC) by the launcher's clock.</summary>
        public long NowMillis
        {
            get { return DateTimeOffset.UtcNow.Add(ClockOffset).ToUnixTimeMilliseconds(); }
        }

        /// <summary>The app's data folder.</summary>
        public string DataFolder
        {
            get { return HostEnvironment.DataDirectory; }
        }

        /// <summary>
        /// Installs the app and starts it: the data folder named (or a fresh temporary one for null), the
        /// manifest and resources beside the launcher, the app's assembly by name.
        /// </summary>
        public static PhoneHost Start(string dataFolder)
        {
            var host = new PhoneHost();
            host.Install(dataFolder);
            host.StartProcess(true);
            return host;
        }

        void Install(string dataFolder)
        {
            Looper.PrepareMainLooper();
            // Null leaves the host to make a fresh temporary folder.
            HostEnvironment.DataDirectory = dataFolder;
            var manifestPath = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            if (!File.Exists(manifestPath))
            {
                throw new InvalidOperationException("The app's manifest is not beside the launcher: " + manifestPath);
            }
            HostEnvironment.LoadManifest(manifestPath);
            application = XDocument.Load(manifestPath).Root.Element("application") ?? new XElement("application");
            try
            {
                App = Assembly.Load(new AssemblyName(AppAssemblyName));
            }
            catch (FileNotFoundException)
            {
                throw new AppMissingException("The app's assembly " + AppAssemblyName + ".dll is not beside the launcher (" + AppContext.BaseDirectory
                    + "): part 005 must compile and stubs/Launcher/Launcher.csproj must reference 005_Telvimex/005_Telvimex.csproj.");
            }
            // The app's own assembly and the parts it brings that run on the host (their receivers, activities, views).
            var seen = new HashSet<string>();
            var assemblies = new List<Assembly>();
            var next = new Queue<Assembly>(new[] { App });
            while (next.Count > 0)
            {
                var assembly = next.Dequeue();
                if (!seen.Add(assembly.GetName().Name))
                {
                    continue;
                }
                if (assembly == App || assembly.GetReferencedAssemblies().Any(a => a.Name == "Mono.Android"))
                {
                    assemblies.Add(assembly);
                }
                foreach (var reference in assembly.GetReferencedAssemblies().Where(a => !seen.Contains(a.Name) && !IsFramework(a.Name)))
                {
                    try
                    {
                        next.Enqueue(Assembly.Load(reference));
                    }
                    catch (FileNotFoundException)
                    {
                        // A framework facade or an optional part: nothing of the app lies in it.
                    }
                }
            }
            foreach (var assembly in assemblies)
            {
                HostEnvironment.RegisterAssembly(assembly);
            }
            // The classes the manifest can name: the app's, and the host's own (a library's provider or receiver).
            foreach (var assembly in assemblies.Append(typeof(HostEnvironment).Assembly))
            {
                foreach (var type in LoadableTypes(assembly))
                {
                    var register = type.GetCustomAttribute<RegisterAttribute>(false);
                    if (register != null)
                    {
                        classesByName[register.Name.Replace('/', '.')] = type;
                    }
                    if (type.Namespace != null && !type.IsNested)
                    {
                        classesByName.TryAdd(type.Namespace.ToLowerInvariant() + "." + type.Name, type);
                        classesByName.TryAdd(type.FullName, type);
                    }
                }
            }
            // The app's generated Resource class: the one under the package's namespace, else the first that derives from no other.
            var resourceClasses = LoadableTypes(App).Where(t => t.Name == "Resource" && !t.IsNested && t.BaseType == typeof(object)).ToList();
            var resourceClass = resourceClasses.FirstOrDefault(t => t.Namespace?.ToLowerInvariant() == HostEnvironment.PackageName) ?? resourceClasses.FirstOrDefault();
            ResourceTable.Register(resourceClass, Path.Combine(AppContext.BaseDirectory, "Resources"));
        }

        static bool IsFramework(string name)
        {
            return name == "Mono.Android" || name == "netstandard" || name == "mscorlib" || name.StartsWith("System", StringComparison.Ordinal) || name.StartsWith("Microsoft.", StringComparison.Ordinal);
        }

        static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        /// <summary>The class a manifest entry names (".Name" is below the package), as the phone finds it.</summary>
        Type ManifestClass(XElement entry)
        {
            var name = (string)entry.Attribute(AndroidNs + "name");
            if (name != null && name.StartsWith(".", StringComparison.Ordinal))
            {
                name = HostEnvironment.PackageName + name;
            }
            if (name == null || !classesByName.TryGetValue(name, out var type))
            {
                throw new InvalidOperationException("The manifest names a class the app does not hold: " + name);
            }
            return type;
        }

        static bool Filters(XElement component, string action, string category)
        {
            return component.Elements("intent-filter").Any(filter =>
                filter.Elements("action").Any(a => (string)a.Attribute(AndroidNs + "name") == action)
                && (category == null || filter.Elements("category").Any(c => (string)c.Attribute(AndroidNs + "name") == category)));
        }

        /// <summary>The app's process starts afresh: application context, start providers, boot broadcast (after a boot), main activity.</summary>
        void StartProcess(bool afterBoot)
        {
            // Whatever ran before in this process (an earlier start) ends first.
            ActivityStack.Reset();
            HostEnvironment.ResetProcess();
            externalIntentsShown = 0;
            Application.Context = new Application();
            foreach (var provider in application.Elements("provider"))
            {
                ContentProvider instance;
                try
                {
                    instance = (ContentProvider)Activator.CreateInstance(ManifestClass(provider));
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }
                instance.AttachInfo(Application.Context);
            }
            Pump();
            if (afterBoot && application.Elements("receiver").Any(r => Filters(r, Intent.ActionBootCompleted, null)))
            {
                HostEnvironment.SendHostBroadcast(Intent.ActionBootCompleted);
                Pump();
            }
            var main = application.Elements("activity").FirstOrDefault(a => Filters(a, Intent.ActionMain, Intent.CategoryLauncher));
            var mainType = main != null ? ManifestClass(main) : ActivityStack.FindMainLauncher();
            if (mainType == null)
            {
                throw new InvalidOperationException("Neither the manifest nor the app marks a main launcher activity.");
            }
            ActivityStack.Launch(mainType);
            Pump();
        }

        /// <summary>
        /// Opens one of the app's screens by its class name, as a developer's "am start" on the phone does: over what is
        /// shown, without going through the screens before it (the screen's own checks still run).
        /// </summary>
        public Activity Open(string activityName)
        {
            var type = classesByName.Values.Distinct().SingleOrDefault(t => typeof(Activity).IsAssignableFrom(t) && (t.Name == activityName || t.FullName == activityName))
                ?? throw new ArgumentException("The app has no screen " + activityName);
            var intent = new Intent(Application.Context, type).AddFlags(ActivityFlags.NewTask);
            ActivityStack.Start(Application.Context, intent, -1);
            Pump();
            return ActivityStack.Top;
        }

        /// <summary>The app's process ends (its activities, receivers, alarms and notifications go) and the user starts it again; the data folder stays.</summary>
        public void Restart()
        {
            StartProcess(false);
        }

        /// <summary>Runs the UI thread's due work until it has been idle a moment.</summary>
        public void Pump()
        {
            Looper.MainLooper.PumpUntilIdle(250, 15000);
        }

        /// <summary>Runs the UI thread for a while, for work that takes longer (a start-up check, a meter transfer).</summary>
        public void Wait(TimeSpan time)
        {
            var end = DateTime.UtcNow + time;
            for (var left = time; left > TimeSpan.Zero; left = end - DateTime.UtcNow)
            {
                Looper.MainLooper.PumpUntilIdle((int)left.TotalMilliseconds, (int)left.TotalMilliseconds);
            }
        }

        /// <summary>
        /// What the phone shows: the top activity with its shown views (ids and texts), dialogs and menu, then the
        /// toasts shown since the last look, the notifications and the intents started for other apps since the last look.
        /// </summary>
        public string Screen()
        {
            var text = new StringBuilder(HostScreen.Describe());
            foreach (var toast in Toast.TakeShown())
            {
                text.Append("toast: ").Append(toast).Append('\n');
            }
            var notifications = Notifications;
            for (int i = 0; i < notifications.Count; i++)
            {
                var shown = notifications[i].Notification;
                text.Append("notification ").Append(i + 1).Append(": ").Append(shown.ContentTitle).Append(" — ").Append(shown.BigText ?? shown.ContentText).Append('\n');
            }
            var external = ActivityStack.ExternalIntents;
            foreach (var intent in external.Skip(externalIntentsShown))
            {
                text.Append("other app: ").Append(intent).Append('\n');
            }
            externalIntentsShown = external.Count;
            return text.ToString();
        }

        /// <summary>The shown view with the id name, or else with the text.</summary>
        public View View(string idOrText)
        {
            var view = HostScreen.Find(idOrText) ?? HostScreen.FindByText(idOrText);
            if (view == null)
            {
                throw new ArgumentException("No shown view has the id or text \"" + idOrText + "\".");
            }
            return view;
        }

        public bool Tap(string idOrText)
        {
            return After(HostScreen.Tap(View(idOrText)));
        }

        public bool LongTap(string idOrText)
        {
            return After(HostScreen.LongTap(View(idOrText)));
        }

        public bool Type(string idOrText, string text)
        {
            return After(HostScreen.Type(View(idOrText), text));
        }

        /// <summary>Picks a position of a list or spinner, a number, a date (2024-03-15), a time (07:30) or a seek bar's value; "navigation" is the action bar's list.</summary>
        public bool Pick(string idOrText, string value)
        {
            if (idOrText == "navigation" && int.TryParse(value, out var position))
            {
                return After(HostScreen.Navigate(position));
            }
            return After(HostScreen.Pick(View(idOrText), value));
        }

        /// <summary>Taps an options menu item by its id name or title.</summary>
        public bool Menu(string idOrTitle)
        {
            return After(HostScreen.Menu(idOrTitle));
        }

        /// <summary>The action bar's up button.</summary>
        public bool Up()
        {
            return After(HostScreen.Up());
        }

        public void Back()
        {
            HostScreen.Back();
            Pump();
        }

        bool After(bool done)
        {
            Pump();
            return done;
        }

        AlarmManager Alarms
        {
            get { return (AlarmManager)Application.Context.GetSystemService(Context.AlarmService); }
        }

        NotificationManager NotificationManager
        {
            get { return (NotificationManager)Application.Context.GetSystemService(Context.NotificationService); }
        }

        /// <summary>The alarms the app has scheduled, soonest first.</summary>
        public IList<AlarmManager.ScheduledAlarm> ScheduledAlarms
        {
            get { return Alarms.ScheduledAlarms; }
        }

        /// <summary>Moves the launcher's clock on, then fires every alarm due by it into its receiver.</summary>
        public IList<AlarmManager.ScheduledAlarm> FireDueAlarms(TimeSpan moveClockOn)
        {
            ClockOffset += moveClockOn;
            var fired = Alarms.FireDueAlarms(NowMillis);
            Pump();
            return fired;
        }

        /// <summary>The notifications on show, oldest first.</summary>
        public IList<NotificationManager.Shown> Notifications
        {
            get { return NotificationManager.ActiveNotifications; }
        }

        /// <summary>The user taps (or swipes away) the notification at a position from 1, as Screen() numbers them.</summary>
        public bool Notification(int number, bool dismiss)
        {
            var shown = Notifications.ElementAtOrDefault(number - 1);
            if (shown == null)
            {
                return false;
            }
            return After(dismiss ? NotificationManager.Dismiss(shown.Tag, shown.Id) : NotificationManager.Tap(shown.Tag, shown.Id));
        }

        /// <summary>The phone's own broadcast: time set, time zone or locale changed, boot completed.</summary>
        public void Broadcast(string action)
        {
            HostEnvironment.SendHostBroadcast(action);
            Pump();
        }

        /// <summary>The user holds the meter's pairing button.</summary>
        public void MeterStartPairing()
        {
            Meter.StartPairing();
            Pump();
        }

        /// <summary>The meter takes a reading (at the launcher's clock unless a time is given); meal 0 none, 1 before … 5 bedtime.</summary>
        public SimulatedReading MeterAddReading(double mgPerDl, DateTime? time, int meal, int mealTimeId)
        {
            return Meter.AddReading(new SimulatedReading
            {
                Time = time ?? DateTime.Now + ClockOffset,
                MgPerDl = mgPerDl,
                Meal = meal,
                MealTimeId = mealTimeId,
            });
        }

        /// <summary>The meter sends its records to the phone it is paired with.</summary>
        public void MeterSendRecords()
        {
            Meter.SendRecords();
            Pump();
        }

        /// <summary>Whether the meter accepts the phone's bonding request.</summary>
        public void MeterAcceptsBonding(bool accepts)
        {
            Meter.AcceptsBonding = accepts;
        }
    }

    /// <summary>The app's assembly is not beside the launcher (part 005 does not compile yet, or is not referenced).</summary>
    public sealed class AppMissingException : Exception
    {
        public AppMissingException(string message)
            : base(message)
        {
        }
    }
}
