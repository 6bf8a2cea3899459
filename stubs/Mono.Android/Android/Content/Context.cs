// Stand-in for android.content.Context: the app's environment on the stand-in host. Every context of the
// process shares one state (data folder, receivers, services, preferences), as one app's contexts do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.OS;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0,
        MultiProcess = 4,
    }

    [Flags]
    public enum ReceiverFlags
    {
        None = 0,
        Exported = 2,
        NotExported = 4,
    }

    public abstract class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";
        public const string NotificationService = "notification";
        public const string TelephonyService = "phone";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string BluetoothService = "bluetooth";
        public const string WindowService = "window";

        sealed class Registration
        {
            public BroadcastReceiver Receiver;
            public IntentFilter Filter;
            public Context Context;
        }

        static readonly object gate = new object();
        static readonly List<Registration> registrations = new List<Registration>();
        static readonly Dictionary<string, object> systemServices = new Dictionary<string, object>();
        static readonly Dictionary<Type, Service> runningServices = new Dictionary<Type, Service>();
        static Handler mainHandler;

        readonly Dictionary<string, object> ownServices = new Dictionary<string, object>();

        static Handler MainHandler
        {
            get { return mainHandler ?? (mainHandler = new Handler(Looper.MainLooper)); }
        }

        public virtual string PackageName
        {
            get { return HostEnvironment.PackageName; }
        }

        public virtual Context ApplicationContext
        {
            get { return Application.Context; }
        }

        public virtual Android.Content.Res.Resources Resources
        {
            get { return Android.Content.Res.Resources.Instance; }
        }

        public Android.Content.Res.AssetManager Assets
        {
            get { return Resources.Assets; }
        }

        public virtual ContentResolver ContentResolver
        {
            get { return ContentResolver.Instance; }
        }

        public virtual Android.Content.PM.PackageManager PackageManager
        {
            get { return Android.Content.PM.PackageManager.Instance; }
        }

        public virtual Android.Content.PM.ApplicationInfo ApplicationInfo
        {
            get { return PackageManager.GetApplicationInfo(PackageName, 0); }
        }

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public string GetString(int resId, params object[] formatArgs)
        {
            return Resources.GetString(resId, formatArgs);
        }

        // ---- files ----

        static string Folder(string name)
        {
            var path = Path.Combine(HostEnvironment.DataDirectory, name);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>The app's private files folder (files/ in the data folder).</summary>
        public Java.IO.File FilesDir
        {
            get { return new Java.IO.File(Folder("files")); }
        }

        /// <summary>The app's folder on the "external" storage: a folder under the data folder.</summary>
        public Java.IO.File GetExternalFilesDir(string type)
        {
            return new Java.IO.File(Folder(type == null ? "external" : Path.Combine("external", type)));
        }

        /// <summary>Where a database of the app lies (databases/ in the data folder), as SQLiteOpenHelper opens it.</summary>
        public Java.IO.File GetDatabasePath(string name)
        {
            return new Java.IO.File(Path.Combine(Folder("databases"), name));
        }

        // ---- preferences ----

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return SharedPreferences.Open(Path.Combine(Folder("shared_prefs"), name + ".xml"));
        }

        // ---- permissions ----

        /// <summary>The runtime ("dangerous") permissions among those the app names; the others are granted at install.</summary>
        static readonly HashSet<string> RuntimePermissions = new HashSet<string>
        {
            Manifest.Permission.AccessFineLocation, Manifest.Permission.BluetoothConnect, Manifest.Permission.BluetoothScan,
            Manifest.Permission.ReadPhoneState, Manifest.Permission.SendSms,
        };

        /// <summary>The runtime permissions granted, per install (data folder): none until the app asks for them.</summary>
        static readonly Dictionary<string, HashSet<string>> grantedByInstall = new Dictionary<string, HashSet<string>>();

        public Android.Content.PM.Permission CheckSelfPermission(string permission)
        {
            lock (gate)
            {
                return !RuntimePermissions.Contains(permission) || grantedByInstall.TryGetValue(HostEnvironment.DataDirectory, out var granted) && granted.Contains(permission)
                    ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied;
            }
        }

        /// <summary>The user allows the permissions the app asks for.</summary>
        internal static void Grant(IEnumerable<string> permissions)
        {
            lock (gate)
            {
                if (!grantedByInstall.TryGetValue(HostEnvironment.DataDirectory, out var granted))
                {
                    grantedByInstall[HostEnvironment.DataDirectory] = granted = new HashSet<string>();
                }
                granted.UnionWith(permissions);
            }
        }

        // ---- system services ----

        /// <summary>
        /// The service for a name: the alarm, notification and telephony managers of this host, or, for
        /// other names, the class that stands for it in this assembly (created once, given this context
        /// when its constructor takes one).
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case AlarmService:
                    return Shared(name, () => new AlarmManager());
                case NotificationService:
                    return Shared(name, () => new NotificationManager());
                case TelephonyService:
                    return Shared(name, () => new Android.Telephony.TelephonyManager());
            }
            string typeName;
            if (!ServiceTypeNames.TryGetValue(name, out typeName))
            {
                return null;
            }
            var type = typeof(Context).Assembly.GetType(typeName);
            if (type == null)
            {
                return null;
            }
            var withContext = type.GetConstructor(
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
                null, new[] { typeof(Context) }, null);
            if (withContext != null)
            {
                lock (ownServices)
                {
                    object service;
                    if (!ownServices.TryGetValue(name, out service))
                    {
                        ownServices[name] = service = withContext.Invoke(new object[] { this });
                    }
                    return (Java.Lang.Object)service;
                }
            }
            return Shared(name, () => (Java.Lang.Object)Activator.CreateInstance(type, true));
        }

        static readonly Dictionary<string, string> ServiceTypeNames = new Dictionary<string, string>
        {
            { LayoutInflaterService, "Android.Views.LayoutInflater" },
            { InputMethodService, "Android.Views.InputMethods.InputMethodManager" },
            { BluetoothService, "Android.Bluetooth.BluetoothManager" },
        };

        static Java.Lang.Object Shared(string name, Func<Java.Lang.Object> create)
        {
            lock (gate)
            {
                object service;
                if (!systemServices.TryGetValue(name, out service))
                {
                    systemServices[name] = service = create();
                }
                return (Java.Lang.Object)service;
            }
        }

        // ---- broadcasts ----

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            return RegisterReceiver(receiver, filter, ReceiverFlags.None);
        }

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter, ReceiverFlags flags)
        {
            lock (gate)
            {
                registrations.Add(new Registration { Receiver = receiver, Filter = filter, Context = this });
            }
            return null;
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (gate)
            {
                if (registrations.RemoveAll(r => r.Receiver == receiver) == 0)
                {
                    throw new Java.Lang.IllegalArgumentException("Receiver not registered: " + receiver);
                }
            }
        }

        /// <summary>Receivers registered in code, for the host to inspect.</summary>
        public static IList<BroadcastReceiver> RegisteredReceivers
        {
            get { lock (gate) { return registrations.Select(r => r.Receiver).ToList(); } }
        }

        /// <summary>
        /// Delivers the intent, on the UI thread when the host next pumps it, to the receiver class it
        /// names, or else to each receiver registered in code or declared in the manifest whose filter
        /// matches it.
        /// </summary>
        public virtual void SendBroadcast(Intent intent)
        {
            Broadcast(intent);
        }

        /// <summary>Returns how many receivers the intent will reach.</summary>
        internal static int Broadcast(Intent intent)
        {
            intent = new Intent(intent);
            var deliveries = new List<Action>();
            var component = intent.Component;
            if (component != null)
            {
                var type = component.Type ?? HostEnvironment.FindType(component.ClassName);
                if (type != null && typeof(BroadcastReceiver).IsAssignableFrom(type))
                {
                    deliveries.Add(() => ((BroadcastReceiver)Activator.CreateInstance(type)).OnReceive(Application.Context, intent));
                }
            }
            else
            {
                lock (gate)
                {
                    foreach (var registration in registrations.Where(r => r.Filter.Matches(intent)))
                    {
                        var r = registration;
                        deliveries.Add(() =>
                        {
                            bool stillRegistered;
                            lock (gate)
                            {
                                stillRegistered = registrations.Contains(r);
                            }
                            if (stillRegistered)
                            {
                                r.Receiver.OnReceive(r.Context, intent);
                            }
                        });
                    }
                }
                foreach (var type in HostEnvironment.ManifestReceiversFor(intent))
                {
                    var t = type;
                    deliveries.Add(() => ((BroadcastReceiver)Activator.CreateInstance(t)).OnReceive(Application.Context, intent));
                }
            }
            foreach (var delivery in deliveries)
            {
                MainHandler.Post(delivery);
            }
            return deliveries.Count;
        }

        // ---- activities and services ----

        /// <summary>Starts the activity the intent names through the host's activity stack.</summary>
        public virtual void StartActivity(Intent intent)
        {
            if (HostEnvironment.ActivityStarter == null)
            {
                throw new InvalidOperationException("The host has no activity stack to start " + intent);
            }
            HostEnvironment.ActivityStarter(this, intent);
        }

        /// <summary>
        /// Creates the service the intent names (once: OnCreate) and hands it the intent (OnStartCommand),
        /// on the calling thread.
        /// </summary>
        public virtual ComponentName StartService(Intent intent)
        {
            var type = intent.Component?.Type ?? HostEnvironment.FindType(intent.Component?.ClassName);
            if (type == null || !typeof(Service).IsAssignableFrom(type))
            {
                return null;
            }
            Service service;
            bool created = false;
            lock (gate)
            {
                if (!runningServices.TryGetValue(type, out service))
                {
                    service = (Service)Activator.CreateInstance(type);
                    service.AttachBaseContext(Application.Context);
                    runningServices[type] = service;
                    created = true;
                }
            }
            if (created)
            {
                service.OnCreate();
            }
            service.OnStartCommand(intent, StartCommandFlags.None, service.NextStartId());
            return intent.Component;
        }

        /// <summary>As StartService: the host has no background limits to lift.</summary>
        public virtual ComponentName StartForegroundService(Intent intent)
        {
            return StartService(intent);
        }

        public virtual bool StopService(Intent intent)
        {
            var type = intent.Component?.Type ?? HostEnvironment.FindType(intent.Component?.ClassName);
            return type != null && StopService(type);
        }

        internal static bool StopService(Type type)
        {
            Service service;
            lock (gate)
            {
                if (!runningServices.TryGetValue(type, out service))
                {
                    return false;
                }
                runningServices.Remove(type);
            }
            service.OnDestroy();
            return true;
        }

        /// <summary>Services started and not stopped, for the host to inspect.</summary>
        public static IList<Service> RunningServices
        {
            get { lock (gate) { return runningServices.Values.ToList(); } }
        }

        internal static void ResetState()
        {
            // The process ends: its running services are destroyed first, so that the app's own record of them goes too.
            foreach (var type in RunningServices.Select(s => s.GetType()))
            {
                StopService(type);
            }
            lock (gate)
            {
                registrations.Clear();
                runningServices.Clear();
                systemServices.Clear();
            }
        }
    }
}
