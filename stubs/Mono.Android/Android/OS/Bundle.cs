// Stand-in for android.os.Bundle: a map of keyed values, kept in memory (never parcelled).
using System.Collections.Generic;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        /// <summary>
        /// A null key throws here, whereas Android's bundle accepts it.
        /// </summary>
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle other)
        {
            if (other != null)
            {
                PutAll(other);
            }
        }

        public bool ContainsKey(string key)
        {
            return values.ContainsKey(key);
        }

        public void PutAll(Bundle other)
        {
            foreach (var pair in other.values)
            {
                values[pair.Key] = pair.Value;
            }
        }

        internal void Put(string key, object value)
        {
            values[key] = value;
        }

        public void Remove(string key)
        {
            values.Remove(key);
        }

        T Read<T>(string key, T defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is T typed ? typed : defaultValue;
        }

        public void PutString(string key, string value) { Put(key, value); }
        public void PutInt(string key, int value) { Put(key, value); }
        public void PutLong(string key, long value) { Put(key, value); }
        public void PutBoolean(string key, bool value) { Put(key, value); }

        public string GetString(string key) { return Read<string>(key, null); }
        public string GetString(string key, string defaultValue) { return Read(key, defaultValue); }
        public int GetInt(string key) { return Read(key, 0); }
        public int GetInt(string key, int defaultValue) { return Read(key, defaultValue); }
        public long GetLong(string key) { return Read(key, 0L); }
        public long GetLong(string key, long defaultValue) { return Read(key, defaultValue); }
        public bool GetBoolean(string key) { return Read(key, false); }
        public bool GetBoolean(string key, bool defaultValue) { return Read(key, defaultValue); }
        public byte[] GetByteArray(string key) { return Read<byte[]>(key, null); }
        public Java.Lang.Object GetParcelable(string key) { return Read<Java.Lang.Object>(key, null); }
    }
}
