/*
 * Key/value persistence for settings. It offers typed getters and setters for booleans, strings,
 * string sets, decimals, ints, enums, enum sets, dates, times and time spans, plus an existence
 * check and a full clear. Every getter takes a default value as its second argument, so callers
 * supply the fallback at each read.
 */
namespace Telvimex.AccuChekConnect.Core.Persistence
{
    using System;
    using System.Collections.Generic;

    public interface IUserSettingsStorage
    {
        void Clear();

        /// <summary>
        /// Lets callers tell an absent key from one stored with a value equal to the default they
        /// would pass to a getter.
        /// </summary>
        bool HasSetting(string key);

        void SetBoolean(string key, bool value);

        bool GetBoolean(string key, bool defaultValue);

        string GetString(string key, string defaultValue);

        void SetString(string key, string value);

        IEnumerable<string> GetStringSet(string key, IEnumerable<string> defaultValue);

        void SetStringSet(string key, IEnumerable<string> value);

        decimal GetDecimal(string key, decimal defaultValue);

        void SetDecimal(string key, decimal value);

        int GetInt(string key, int defaultValue);

        void SetInt(string key, int value);

        /// <summary>
        /// T is unconstrained here and in the set variants, so nothing at compile time limits these
        /// methods to enum types.
        /// </summary>
        T GetEnum<T>(string key, T defaultValue);

        void SetEnum<T>(string key, T value);

        IEnumerable<T> GetEnumSet<T>(string key, IEnumerable<T> defaultValue);

        void SetEnumSet<T>(string key, IEnumerable<T> value);

        DateTimeWrapper GetDateTime(string key, DateTimeWrapper defaultValue);

        void SetDateTime(string key, DateTimeWrapper value);

        Time GetTime(string key, Time defaultValue);

        void SetTime(string key, Time value);

        TimeSpan GetTimeSpan(string key, TimeSpan defaultValue);

        void SetTimeSpan(string key, TimeSpan value);
    }
}
