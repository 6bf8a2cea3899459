// Stand-ins for the Xamarin.Android manifest attributes the app uses: [Activity], [BroadcastReceiver],
// [IntentFilter], [Service]. The host reads the receivers' and activities' filters from them
// (HostEnvironment.RegisterAssembly) in place of the manifest.
using System;
using Android.Content.PM;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool Exported { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public Android.Views.SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions ?? new string[0];
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }

        /// <summary>
        /// Matching uses only actions and categories; Xamarin.Android's attribute also carries data
        /// settings (DataScheme, DataMimeType …), which this stub lacks, so no data test is made.
        /// </summary>
        internal bool Matches(Android.Content.Intent intent)
        {
            var filter = new Android.Content.IntentFilter();
            foreach (var action in Actions)
            {
                filter.AddAction(action);
            }
            foreach (var category in Categories ?? new string[0])
            {
                filter.AddCategory(category);
            }
            return filter.Matches(intent);
        }
    }
}

namespace Android.Content
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
    }
}
