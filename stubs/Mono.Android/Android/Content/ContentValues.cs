// Stand-in for android.content.ContentValues: column values for an insert or update.
using System.Collections.Generic;

namespace Android.Content
{
    /// <summary>
    /// Holds column values by key; this stub stores a bool as the int 1 or 0, whereas Android keeps
    /// it as a Boolean.
    /// </summary>
    public sealed class ContentValues : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void Put(string key, string value) { values[key] = value; }
        public void Put(string key, int value) { values[key] = value; }
        public void Put(string key, long value) { values[key] = value; }
        public void Put(string key, double value) { values[key] = value; }
        public void Put(string key, float value) { values[key] = value; }
        public void Put(string key, bool value) { values[key] = value ? 1 : 0; }
        public void Put(string key, byte[] value) { values[key] = value; }

        public bool ContainsKey(string key)
        {
            return values.ContainsKey(key);
        }

        public object Get(string key)
        {
            object value;
            return values.TryGetValue(key, out value) ? value : null;
        }

        public int Size()
        {
            return values.Count;
        }

        public ICollection<string> KeySet()
        {
            return values.Keys;
        }
    }
}
