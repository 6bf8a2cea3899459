// Stand-in for android.content.Intent: an action, data, categories, flags, a target component and extras.
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT";
        public const string ActionTimeChanged = "android.intent.action.TIME_SET";
        public const string ActionTimezoneChanged = "android.intent.action.TIMEZONE_CHANGED";
        public const string ActionLocaleChanged = "android.intent.action.LOCALE_CHANGED";
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string CategoryAppEmail = "android.intent.category.APP_EMAIL";

        readonly List<string> categories = new List<string>();
        Bundle extras;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = new ComponentName(packageContext, type);
        }

        public Intent(Intent other)
        {
            Action = other.Action;
            Data = other.Data;
            Type = other.Type;
            Package = other.Package;
            Component = other.Component;
            Flags = other.Flags;
            categories.AddRange(other.categories);
            if (other.extras != null)
            {
                extras = new Bundle(other.extras);
            }
        }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public string DataString
        {
            get { return Data?.ToString(); }
        }

        public string Type { get; set; }

        public string Package { get; set; }

        public ComponentName Component { get; set; }

        public ActivityFlags Flags { get; set; }

        public ICollection<string> Categories
        {
            get { return categories.Count == 0 ? null : categories; }
        }

        /// <summary>A copy of the extras, or null when there are none (as on Android).</summary>
        public Bundle Extras
        {
            get { return extras == null ? null : new Bundle(extras); }
        }

        Bundle Store
        {
            get { return extras ?? (extras = new Bundle()); }
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            Type = null;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            Data = null;
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent AddCategory(string category)
        {
            if (!categories.Contains(category))
            {
                categories.Add(category);
            }
            return this;
        }

        public bool HasCategory(string category)
        {
            return categories.Contains(category);
        }

        public bool HasExtra(string name)
        {
            return extras != null && extras.ContainsKey(name);
        }

        public Intent PutExtra(string name, string value) { Store.Put(name, value); return this; }
        public Intent PutExtra(string name, int value) { Store.Put(name, value); return this; }
        public Intent PutExtra(string name, long value) { Store.Put(name, value); return this; }
        public Intent PutExtra(string name, bool value) { Store.Put(name, value); return this; }
        public Intent PutExtra(string name, byte[] value) { Store.Put(name, value); return this; }
        public Intent PutExtra(string name, IParcelable value) { Store.Put(name, value); return this; }
        public void RemoveExtra(string name) { extras?.Remove(name); }

        public Intent PutStringArrayListExtra(string name, IList<string> value)
        {
            Store.Put(name, value);
            return this;
        }

        public string GetStringExtra(string name) { return extras?.GetString(name); }
        public int GetIntExtra(string name, int defaultValue) { return extras == null ? defaultValue : extras.GetInt(name, defaultValue); }
        public long GetLongExtra(string name, long defaultValue) { return extras == null ? defaultValue : extras.GetLong(name, defaultValue); }
        public bool GetBooleanExtra(string name, bool defaultValue) { return extras == null ? defaultValue : extras.GetBoolean(name, defaultValue); }
        public byte[] GetByteArrayExtra(string name) { return extras?.GetByteArray(name); }
        public Java.Lang.Object GetParcelableExtra(string name) { return extras?.GetParcelable(name); }

        /// <summary>The activity of this app that would handle the intent, or null when none does.</summary>
        public ComponentName ResolveActivity(Android.Content.PM.PackageManager pm)
        {
            // The pm argument is ignored, and only this app's activities are searched through the
            // host. An intent that only another installed app could handle gives null here, where
            // Android's query covers every installed package.
            var type = Android.App.HostEnvironment.ResolveActivity(this);
            return type == null ? null : new ComponentName(Android.App.HostEnvironment.PackageName, type);
        }

        /// <summary>True when this intent and the other match on action, data, type, package, component and categories.</summary>
        public bool FilterEquals(Intent other)
        {
            if (other == null)
            {
                return false;
            }
            return Action == other.Action
                   && Equals(Data, other.Data)
                   && Type == other.Type
                   && Package == other.Package
                   && Equals(Component, other.Component)
                   && categories.Count == other.categories.Count
                   && categories.TrueForAll(other.categories.Contains);
        }

        public override string ToString()
        {
            // Only the action, data and component are printed, and each label appears even when
            // its value is empty. Android's form also shows type, package, flags and categories,
            // and leaves out fields that are unset.
            return "Intent { act=" + Action + " dat=" + Data + " cmp=" + Component?.FlattenToString() + " }";
        }
    }
}
