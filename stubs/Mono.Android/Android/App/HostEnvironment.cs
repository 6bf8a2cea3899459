// Host-facing hooks of the stand-in Android host (no Android counterpart): the app's data folder, its
// package name, the app assemblies whose [BroadcastReceiver]/[Service]/[Activity] attributes stand for
// the manifest, and the activity stack that starts activities. The launcher sets these before the app starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content;

namespace Android.App
{
    public static class HostEnvironment
    {
        static readonly object gate = new object();
        static readonly List<Assembly> assemblies = new List<Assembly>();
        static readonly List<KeyValuePair<Type, IntentFilterAttribute>> receiverFilters = new List<KeyValuePair<Type, IntentFilterAttribute>>();
        static readonly List<KeyValuePair<Type, IntentFilterAttribute>> activityFilters = new List<KeyValuePair<Type, IntentFilterAttribute>>();
        static string dataDirectory;

        /// <summary>The app's own data folder (files/, databases/, shared_prefs/, cache/ below it); a fresh temporary folder unless the host sets one.</summary>
        public static string DataDirectory
        {
            get
            {
                lock (gate)
                {
                    if (dataDirectory == null)
                    {
                        dataDirectory = Path.Combine(Path.GetTempPath(), "telvimex-data-" + Guid.NewGuid().ToString("N"));
                    }
                    Directory.CreateDirectory(dataDirectory);
                    return dataDirectory;
                }
            }
            set
            {
                lock (gate)
                {
                    dataDirectory = value == null ? null : Path.GetFullPath(value);
                }
            }
        }

        /// <summary>The app's package name, as its manifest gives it.</summary>
        public static string PackageName { get; set; } = "com.telvimex.app";

        /// <summary>The app's version name and code, as its manifest gives them.</summary>
        public static string VersionName { get; set; } = "1.0";

        public static int VersionCode { get; set; } = 1;

        /// <summary>Where the app's native libraries lie (ApplicationInfo.NativeLibraryDir); the "lib" folder beside the app unless the host sets one.</summary>
        public static string NativeLibraryDirectory { get; set; } = Path.Combine(AppContext.BaseDirectory, "lib");

        /// <summary>
        /// The resource folders (each holding values/, raw/, layout/ …), searched in order: the "Resources" folder
        /// beside the app, where each part's build copies its own, unless the host sets others.
        /// </summary>
        public static List<string> ResourceDirectories { get; } = new List<string> { Path.Combine(AppContext.BaseDirectory, "Resources") };

        /// <summary>The asset folders, searched in order: the "Assets" folder beside the app unless the host sets others.</summary>
        public static List<string> AssetDirectories { get; } = new List<string> { Path.Combine(AppContext.BaseDirectory, "Assets") };

        /// <summary>Host hook: takes the package, version name and version code from an AndroidManifest.xml.</summary>
        public static void LoadManifest(string manifestPath)
        {
            var root = System.Xml.Linq.XDocument.Load(manifestPath).Root;
            System.Xml.Linq.XNamespace android = "http://schemas.android.com/apk/res/android";
            PackageName = (string)root.Attribute("package") ?? PackageName;
            VersionName = (string)root.Attribute(android + "versionName") ?? VersionName;
            int code;
            if (int.TryParse((string)root.Attribute(android + "versionCode"), out code))
            {
                VersionCode = code;
            }
        }

        /// <summary>
        /// Starts an activity for a context: set by the activity stack (Android.App.Activity's side of the host).
        /// </summary>
        public static Action<Context, Intent> ActivityStarter { get; set; }

        /// <summary>
        /// Host hook: reads the components an app assembly declares by attribute ([BroadcastReceiver] with
        /// its [IntentFilter]s, [Service], [Activity]); class names in intents are looked up in these assemblies.
        /// </summary>
        public static void RegisterAssembly(Assembly assembly)
        {
            lock (gate)
            {
                if (assemblies.Contains(assembly))
                {
                    return;
                }
                assemblies.Add(assembly);
                foreach (var type in LoadableTypes(assembly))
                {
                    List<KeyValuePair<Type, IntentFilterAttribute>> filters;
                    if (typeof(BroadcastReceiver).IsAssignableFrom(type) && type.GetCustomAttribute<BroadcastReceiverAttribute>() != null)
                    {
                        filters = receiverFilters;
                    }
                    else if (type.GetCustomAttribute<ActivityAttribute>() != null)
                    {
                        filters = activityFilters;
                    }
                    else
                    {
                        continue;
                    }
                    foreach (var filter in type.GetCustomAttributes<IntentFilterAttribute>())
                    {
                        filters.Add(new KeyValuePair<Type, IntentFilterAttribute>(type, filter));
                    }
                }
            }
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

        /// <summary>The app assemblies registered so far.</summary>
        public static IList<Assembly> Assemblies
        {
            get { lock (gate) { return assemblies.ToList(); } }
        }

        /// <summary>A class by its full name (or its [Register] Java name) in the registered app assemblies or this one.</summary>
        public static Type FindType(string className)
        {
            if (string.IsNullOrEmpty(className))
            {
                return null;
            }
            foreach (var assembly in Assemblies.Concat(new[] { typeof(HostEnvironment).Assembly }))
            {
                var type = assembly.GetType(className);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }

        /// <summary>The receiver classes declared by attribute whose filters match the intent.</summary>
        internal static IList<Type> ManifestReceiversFor(Intent intent)
        {
            lock (gate)
            {
                return receiverFilters
                    .Where(pair => pair.Value.Matches(intent))
                    .Select(pair => pair.Key)
                    .Distinct()
                    .ToList();
            }
        }

        /// <summary>
        /// The activity class an intent starts: the one it names, or else the first declared by attribute whose
        /// filter matches it (with the default category, as for StartActivity); null when no activity of the app handles it.
        /// </summary>
        public static Type ResolveActivity(Intent intent)
        {
            if (intent.Component != null)
            {
                return intent.Component.Type ?? FindType(intent.Component.ClassName);
            }
            var withDefault = new Intent(intent).AddCategory(Intent.CategoryDefault);
            lock (gate)
            {
                return activityFilters
                    .Where(pair => pair.Value.Matches(withDefault) || pair.Value.Matches(intent) && intent.Categories != null)
                    .Select(pair => pair.Key)
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Host hook: forgets the process's state (receivers registered in code, running services, system services
        /// with their alarms and notifications, pending intents, messages waiting on the UI thread, cached
        /// preferences, the application context), as when the app's process ends; the data folder stays.
        /// </summary>
        public static void ResetProcess()
        {
            Context.ResetState();
            PendingIntent.ResetState();
            Android.OS.Looper.MainLooper.Clear();
            SharedPreferences.ResetState();
            Application.Context = null;
        }

        /// <summary>Host hook: sends one of the host's own broadcasts (time set, time zone or locale changed, boot completed …) to the app.</summary>
        public static void SendHostBroadcast(string action)
        {
            Context.Broadcast(new Intent(action));
        }
    }
}
