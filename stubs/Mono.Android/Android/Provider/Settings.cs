// Stand-in for android.provider.Settings: the phone's system and secure settings, kept in memory by the
// stand-in host (which can change them with the Put… calls, as a settings app does).
using System.Collections.Generic;
using System.Globalization;
using Android.Content;

namespace Android.Provider
{
    public sealed class Settings
    {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";

        /// <summary>One table of named settings.</summary>
        public abstract class NameValueTable : Java.Lang.Object
        {
            internal static string Get(Dictionary<string, string> table, string name)
            {
                lock (table)
                {
                    string value;
                    return table.TryGetValue(name, out value) ? value : null;
                }
            }

            /// <summary>
            /// Unlike Android, where writing settings needs a permission, this stub stores any
            /// value and always returns true.
            /// </summary>
            internal static bool Put(Dictionary<string, string> table, string name, string value)
            {
                lock (table)
                {
                    table[name] = value;
                }
                return true;
            }

            internal static int GetInt(Dictionary<string, string> table, string name, int def)
            {
                int value;
                return int.TryParse(Get(table, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : def;
            }
        }

        public sealed class System : NameValueTable
        {
            public const string AirplaneModeOn = "airplane_mode_on";

            static readonly Dictionary<string, string> table = new Dictionary<string, string> { { AirplaneModeOn, "0" } };

            /// <summary>
            /// The resolver argument is ignored; calls use the static in-memory table, where
            /// Android queries the settings provider.
            /// </summary>
            public static string GetString(ContentResolver resolver, string name) { return Get(table, name); }
            public static int GetInt(ContentResolver resolver, string name, int def) { return GetInt(table, name, def); }
            public static bool PutString(ContentResolver resolver, string name, string value) { return Put(table, name, value); }
            public static bool PutInt(ContentResolver resolver, string name, int value) { return Put(table, name, value.ToString(CultureInfo.InvariantCulture)); }
        }

        public sealed class Secure : NameValueTable
        {
            public const string DefaultInputMethod = "default_input_method";

            static readonly Dictionary<string, string> table = new Dictionary<string, string>
            {
                { DefaultInputMethod, "com.android.inputmethod.latin/.LatinIME" },
            };

            public static string GetString(ContentResolver resolver, string name) { return Get(table, name); }
            public static int GetInt(ContentResolver resolver, string name, int def) { return GetInt(table, name, def); }
            public static bool PutString(ContentResolver resolver, string name, string value) { return Put(table, name, value); }
        }
    }
}
