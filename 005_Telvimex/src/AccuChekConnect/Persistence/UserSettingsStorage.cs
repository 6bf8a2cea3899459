using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Android.Content;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Persistence
{
    /// <summary>
    /// IUserSettingsStorage implementation for Android. Uses SharedPreferences to save
    /// boolean, string and StringSet type settings.
    /// </summary>
    public class UserSettingsStorage : IUserSettingsStorage
    {
        /// <summary>
        /// The shared preference key.
        /// </summary>
        const string SharedPreferenceKey = "Amazon_Settings";

        /// <summary>
        /// The settings.
        /// </summary>
        readonly ISharedPreferences _settings;

        /// <summary>
        /// Keeps an instance of the editor of the settings.
        /// </summary>
        readonly ISharedPreferencesEditor _editor;

        /// <summary>
        /// Initializes a new UserSettings
        /// </summary>
        /// <param name="context">Application context.</param>
        public UserSettingsStorage(Context context)
        {
            // The file name identifies the stored settings; changing it leaves every value already
            // saved unreachable.
            _settings = context.GetSharedPreferences(SharedPreferenceKey, FileCreationMode.MultiProcess);
            // One editor serves all setters; every setter commits right away, so each value is
            // written before the call returns.
            _editor = _settings.Edit();
        }

        /// <summary>
        /// Clear all settings.
        /// </summary>
        public void Clear()
        {
            _editor.Clear();
            // Removes every key, including the generated install identifier and device OID, which
            // are then generated anew on their next read.
            _editor.Commit();
        }

        /// <summary>
        /// Returns true, if a setting with the given key has been specified
        /// </summary>
        /// <param name="key">The key</param>
        /// <returns>True, if a values has been set, else False</returns>
        public bool HasSetting(string key)
        {
            return _settings.Contains(key);
        }

        /// <summary>
        /// Store the boolean value with the given key.
        /// </summary>
        /// <param name="key">Key of the setting.</param>
        /// <param name="value">Value of the setting.</param>
        public void SetBoolean(string key, bool value)
        {
            _editor.PutBoolean(key, value);
            _editor.Commit();
        }

        /// <summary>
        /// Returns the stored boolean value with the given key.
        /// Returns the passed default value, if nothing has been pushed yet.
        /// </summary>
        /// <param name="key">Key of the setting.</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>Stored boolean value, or the default value if nothing has been set.</returns>
        public bool GetBoolean(string key, bool defaultValue)
        {
            return _settings.GetBoolean(key, defaultValue);
        }

        /// <summary>
        /// Returns the stored string value with the given key.
        /// Returns the passed default value, if nothing has been pushed yet.
        /// </summary>
        /// <param name="key">Key of the setting.</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>Stored string value, or the default value if nothing has been set.</returns>
        public string GetString(string key, string defaultValue)
        {
            return _settings.GetString(key, defaultValue);
        }

        /// <summary>
        /// Store the string value with the given key.
        /// </summary>
        /// <param name="key">Key of the setting.</param>
        /// <param name="value">Value of the setting.</param>
        public void SetString(string key, string value)
        {
            _editor.PutString(key, value);
            _editor.Commit();
        }

        /// <summary>
        /// Returns all entries of the string value set with the given key.
        /// Returns the passed default value, if nothing has been pushed yet.
        /// </summary>
        /// <param name="key">Key of the setting.</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>Stored string value set, or the default value if nothing has been set.</returns>
        public IEnumerable<string> GetStringSet(string key, IEnumerable<string> defaultValue)
        {
            // The default is converted before the lookup, so it must not be null even when the key
            // exists.
            return _settings.GetStringSet(key, defaultValue.ToArray());
        }

        /// <summary>
        /// Store all the given values as a string set with the given key.
        /// </summary>
        /// <param name="key">Key of the setting.</param>
        /// <param name="value">Values of the setting.</param>
        public void SetStringSet(string key, IEnumerable<string> value)
        {
            // Stored as a set, so duplicates collapse and the order of the values is not kept.
            _editor.PutStringSet(key, value.ToArray());
            _editor.Commit();
        }

        /// <summary>
        /// Store the given <see cref="decimal"/> value.
        /// </summary>
        /// <param name="key">Key of the setting.</param>
        /// <param name="value">Value of the setting.</param>
        public void SetDecimal(string key, decimal value)
        {
            // Numbers are stored as invariant-culture strings so reading them does not depend on
            // the device locale; e.g. 1.5 is stored as "1.5".
            _editor.PutString(key, value.ToString(CultureInfo.InvariantCulture));
            _editor.Commit();
        }

        /// <summary>
        /// Returns the stored <see cref="decimal"/> value with the given key.
        /// Returns the passed default value, if nothing has been pushed yet.
        /// </summary>
        /// <param name="key">Key of the setting.</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>Stored <see cref="decimal"/> value, or the default value if nothing has been set.</returns>
        public decimal GetDecimal(string key, decimal defaultValue)
        {
            var settingValue = _settings.GetString(key, null);
            if (settingValue == null)
            {
                return defaultValue;
            }

            // Throws if the key holds text that is not a decimal, e.g. a value written by another
            // setter under the same key.
            return decimal.Parse(settingValue, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Store the given <see cref="int"/> value.
        /// </summary>
        /// <param name="key">Key of the setting.</param>
        /// <param name="value">Value of the setting.</param>
        public void SetInt(string key, int value)
        {
            _editor.PutString(key, value.ToString(CultureInfo.InvariantCulture));
            _editor.Commit();
        }

        /// <summary>
        /// Returns the stored <see cref="int"/> value with the given key.
        /// Returns the passed default value, if nothing has been pushed yet.
        /// </summary>
        /// <param name="key">Key of the setting.</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>Stored <see cref="int"/> value, or the default value if nothing has been set.</returns>
        public int GetInt(string key, int defaultValue)
        {
            var settingValue = _settings.GetString(key, null);
            if (settingValue == null)
            {
                return defaultValue;
            }

            // Throws on text that is not a whole number or does not fit in an int, e.g. "1.5"
            // written by SetDecimal.
            return int.Parse(settingValue, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Store the given <see cref="Enum"/> value.
        /// </summary>
        /// <typeparam name="T">The type of the enum</typeparam>
        /// <param name="key">Key of the setting.</param>
        /// <param name="value">Value of the setting.</param>
        /// <exception cref="ArgumentException">
        /// Exception if the given type <see cref="Type"/> is not an enum.
        /// </exception>
        public void SetEnum<T>(string key, T value)
        {
            // T is not constrained to enums, so the check happens at run time.
            if (!typeof(T).GetTypeInfo().IsEnum)
            {
                throw new ArgumentException("The value must be an enum.", "value");
            }

            // Stores the member name, so renaming an enum member leaves earlier stored values
            // unreadable.
            _editor.PutString(key, value.ToString());
            _editor.Commit();
        }

        /// <summary>
        /// Returns the stored <see cref="Enum"/> value with the given key.
        /// Returns the passed default value, if nothing has been pushed yet.
        /// </summary>
        /// <typeparam name="T">The type of the enum</typeparam>
        /// <param name="key">Key of the setting.</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>Stored <see cref="Enum"/> value, or the default value if nothing has been set.</returns>
        /// <exception cref="ArgumentException">
        /// Exception if the given type <see cref="Type"/> is not an enum.
        /// </exception>
        public T GetEnum<T>(string key, T defaultValue)
        {
            if (!typeof(T).GetTypeInfo().IsEnum)
            {
                throw new ArgumentException("The value must be an enum.", "defaultValue");
            }

            var settingValue = _settings.GetString(key, null);
            if (settingValue == null)
            {
                return defaultValue;
            }

            return EnumUtil.Parse<T>(settingValue);
        }

        /// <summary>
        /// Set the given <see cref="Enum"/> values.
        /// </summary>
        /// <typeparam name="T">The type of the enum</typeparam>
        /// <param name="key">Key of the setting.</param>
        /// <param name="value">Value of the setting.</param>
        /// <exception cref="ArgumentException">
        /// Exception if the given type <see cref="Type"/> is not an enum.
        /// </exception>
        public void SetEnumSet<T>(string key, IEnumerable<T> value)
        {
            if (!typeof(T).GetTypeInfo().IsEnum)
            {
                throw new ArgumentException("The value must be an enum.", "value");
            }

            // Stored as a set of member names, so duplicate values collapse and order is lost.
            _editor.PutStringSet(key, value.Select(enumValue => enumValue.ToString()).ToArray());
            _editor.Commit();
        }

        /// <summary>
        /// Returns the stored <see cref="Enum"/> values.
        /// Returns the passed default value, if nothing has been pushed yet.
        /// </summary>
        /// <typeparam name="T">The type of the enum.</typeparam>
        /// <param name="key">Key of the setting.</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>
        /// Stored <see cref="Enum"/> values, or the default value if nothing has been set.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// Exception if the given type <see cref="Type"/> is not an enum.
        /// </exception>
        public IEnumerable<T> GetEnumSet<T>(string key, IEnumerable<T> defaultValue)
        {
            if (!typeof(T).GetTypeInfo().IsEnum)
            {
                throw new ArgumentException("The value must be an enum.", "defaultValue");
            }

            // A null default tells a missing key apart from a stored empty set; an empty set is
            // returned as empty, not replaced by the default.
            var enumSetStoredAsStrings = _settings.GetStringSet(key, null);
            if (enumSetStoredAsStrings == null)
            {
                return defaultValue;
            }

            // Parsing is deferred: a stored name that cannot be parsed fails only when the caller
            // enumerates the result, not in this method.
            return enumSetStoredAsStrings.Select(enumAsString => EnumUtil.Parse<T>(enumAsString));
        }

        /// <summary>
        /// Store the <see cref="DateTimeWrapper"/> object.
        /// </summary>
        /// <param name="key">Key of the setting.</param>
        /// <param name="value">Value of the setting.</param>
        public void SetDateTime(string key, DateTimeWrapper value)
        {
            if (value == null)
            {
                // A null value removes the key, so GetDateTime returns the caller's default
                // afterwards.
                _editor.Remove(key);
            }
            else
            {
                // Kept as milliseconds since 1970 in invariant-culture text, which GetDateTime
                // reads back with long.Parse.
                _editor.PutString(key, value.TimeInMillisSinceJan1970.ToString(CultureInfo.InvariantCulture));
            }

            _editor.Commit();
        }

        /// <summary>
        /// Returns the stored <see cref="DateTimeWrapper"/> object.
        /// Returns the passed default value, if nothing has been pushed yet.
        /// </summary>
        /// <param name="key">Key of the setting.</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>
        /// Stored <see cref="DateTimeWrapper"/> object, or the default value if nothing has been set.
        /// </returns>
        public DateTimeWrapper GetDateTime(string key, DateTimeWrapper defaultValue)
        {
            var settingValue = _settings.GetString(key, null);
            if (settingValue == null)
            {
                return defaultValue;
            }

            return new DateTimeWrapper(long.Parse(settingValue, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Stores a <see cref="Time"/> object
        /// </summary>
        /// <param name="key">Key of the setting.</param>
        /// <param name="value">Value of the setting.</param>
        public void SetTime(string key, Time value)
        {
            if (value == null)
            {
                _editor.Remove(key);
            }
            else
            {
                // Kept as minutes; GetTime reads the value back with int.Parse, so the stored text
                // must be a whole number.
                _editor.PutString(key, value.TotalMinutes().ToString(CultureInfo.InvariantCulture));
            }

            _editor.Commit();
        }

        /// <summary>
        /// Returns the stored <see cref="Time"/> object.
        /// </summary>
        /// <param name="key">Key of the setting.</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>
        /// Stored <see cref="Time"/> object or default value if nothing has been set
        /// </returns>
        public Time GetTime(string key, Time defaultValue)
        {
            var settingValue = _settings.GetString(key, null);
            if (settingValue == null)
            {
                return defaultValue;
            }

            var minutesStored = int.Parse(settingValue, CultureInfo.InvariantCulture);

            return Time.FromMinutes(minutesStored);
        }

        /// <summary>
        /// Stores a <see cref="TimeSpan"/> object
        /// </summary>
        /// <param name="key">Key of the setting.</param>
        /// <param name="value">Value of the setting.</param>
        public void SetTimeSpan(string key, TimeSpan value)
        {

            // TimeSpan is a value type, so the key is always written; the minutes are stored as a
            // double, e.g. 90 seconds becomes "1.5".
            _editor.PutString(key, value.TotalMinutes.ToString(CultureInfo.InvariantCulture));
            _editor.Commit();
        }

        /// <summary>
        /// Returns the stored <see cref="TimeSpan"/> object.
        /// </summary>
        /// <param name="key">Key of the setting.</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>
        /// Stored <see cref="TimeSpan"/> object or default value if nothing has been set
        /// </returns>
        public TimeSpan GetTimeSpan(string key, TimeSpan defaultValue)
        {
            var settingValue = _settings.GetString(key, null);
            if (settingValue == null)
            {
                return defaultValue;
            }

            // Reads the minutes back as a double, so a fractional value written by SetTimeSpan is
            // accepted.
            return TimeSpan.FromMinutes(double.Parse(settingValue, CultureInfo.InvariantCulture));
        }
    }
}
