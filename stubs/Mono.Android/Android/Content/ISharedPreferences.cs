// Stand-in for android.content.SharedPreferences: named key/value settings, persisted to an XML file
// (shared_prefs/<name>.xml in the app's data folder, in Android's own layout).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content
{
    public interface ISharedPreferences
    {
        IDictionary<string, object> All { get; }
        bool Contains(string key);
        string GetString(string key, string defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        float GetFloat(string key, float defValue);
        bool GetBoolean(string key, bool defValue);
        ICollection<string> GetStringSet(string key, ICollection<string> defValues);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values);
        ISharedPreferencesEditor Remove(string key);
        ISharedPreferencesEditor Clear();
        bool Commit();
        void Apply();
    }

    internal sealed class SharedPreferences : ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();

        readonly string file;
        readonly Dictionary<string, object> map;

        SharedPreferences(string file)
        {
            this.file = file;
            map = Read(file);
        }

        /// <summary>One instance per file, as on Android.</summary>
        internal static SharedPreferences Open(string file)
        {
            lock (open)
            {
                SharedPreferences prefs;
                if (!open.TryGetValue(file, out prefs) )
                {
                    open[file] = prefs = new SharedPreferences(file);
                }
                return prefs;
            }
        }

        /// <summary>
        /// Host hook with no Android counterpart: it forgets every open instance, so the next Open
        /// reads the file again, while instances already handed out keep their own map.
        /// </summary>
        internal static void ResetState()
        {
            lock (open)
            {
                open.Clear();
            }
        }

        static Dictionary<string, object> Read(string file)
        {
            var result = new Dictionary<string, object>();
            if (!File.Exists(file))
            {
                return result;
            }
            foreach (var element in XDocument.Load(file).Root.Elements())
            {
                var name = (string)element.Attribute("name");
                var value = (string)element.Attribute("value");
                switch (element.Name.LocalName)
                {
                    case "string": result[name] = element.Value; break;
                    case "int": result[name] = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "long": result[name] = long.Parse(value, CultureInfo.InvariantCulture); break;
                    case "float": result[name] = float.Parse(value, CultureInfo.InvariantCulture); break;
                    case "boolean": result[name] = bool.Parse(value); break;
                    case "set": result[name] = new HashSet<string>(element.Elements("string").Select(e => e.Value)); break;
                }
            }
            return result;
        }

        void Write()
        {
            var root = new XElement("map");
            foreach (var pair in map.OrderBy(p => p.Key, StringComparer.Ordinal))
            {
                var name = new XAttribute("name", pair.Key);
                switch (pair.Value)
                {
                    case string s: root.Add(new XElement("string", name, s)); break;
                    case int i: root.Add(new XElement("int", name, new XAttribute("value", i.ToString(CultureInfo.InvariantCulture)))); break;
                    case long l: root.Add(new XElement("long", name, new XAttribute("value", l.ToString(CultureInfo.InvariantCulture)))); break;
                    case float f: root.Add(new XElement("float", name, new XAttribute("value", f.ToString("R", CultureInfo.InvariantCulture)))); break;
                    case bool b: root.Add(new XElement("boolean", name, new XAttribute("value", b ? "true" : "false"))); break;
                    case HashSet<string> set: root.Add(new XElement("set", name, set.Select(v => new XElement("string", v)))); break;
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            var temp = file + ".tmp";
            new XDocument(new XDeclaration("1.0", "utf-8", "yes"), root).Save(temp);
            File.Move(temp, file, true);
        }

        public IDictionary<string, object> All
        {
            get { lock (map) { return new Dictionary<string, object>(map); } }
        }

        public bool Contains(string key)
        {
            lock (map) { return map.ContainsKey(key); }
        }

        T Get<T>(string key, T defValue)
        {
            lock (map)
            {
                object value;
                if (!map.TryGetValue(key, out value))
                {
                    return defValue;
                }
                if (value is T typed)
                {
                    return typed;
                }
                // As on Android, reading a value as another type than it was written is an error.
                throw new InvalidCastException("Preference " + key + " is a " + value.GetType().Name + ", not a " + typeof(T).Name);
            }
        }

        public string GetString(string key, string defValue) { return Get(key, defValue); }
        public int GetInt(string key, int defValue) { return Get(key, defValue); }
        public long GetLong(string key, long defValue) { return Get(key, defValue); }
        public float GetFloat(string key, float defValue) { return Get(key, defValue); }
        public bool GetBoolean(string key, bool defValue) { return Get(key, defValue); }

        public ICollection<string> GetStringSet(string key, ICollection<string> defValues)
        {
            var set = Get<HashSet<string>>(key, null);
            // This returns a copy of the stored set. Android returns the stored set itself and
            // only asks callers not to change it.
            return set == null ? defValues : new HashSet<string>(set);
        }

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        sealed class Editor : ISharedPreferencesEditor
        {
            readonly SharedPreferences owner;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            readonly object removed = new object();
            bool clear;

            public Editor(SharedPreferences owner)
            {
                this.owner = owner;
            }

            ISharedPreferencesEditor Put(string key, object value)
            {
                lock (changes) { changes[key] = value ?? removed; }
                return this;
            }

            public ISharedPreferencesEditor PutString(string key, string value) { return Put(key, value); }
            public ISharedPreferencesEditor PutInt(string key, int value) { return Put(key, value); }
            public ISharedPreferencesEditor PutLong(string key, long value) { return Put(key, value); }
            public ISharedPreferencesEditor PutFloat(string key, float value) { return Put(key, value); }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) { return Put(key, value); }
            public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values) { return Put(key, values == null ? null : new HashSet<string>(values)); }
            public ISharedPreferencesEditor Remove(string key) { return Put(key, null); }

            public ISharedPreferencesEditor Clear()
            {
                lock (changes) { clear = true; }
                return this;
            }

            /// <summary>As on Android: a clear goes first, then the puts and removes; the file is written before it returns.</summary>
            public bool Commit()
            {
                lock (owner.map)
                {
                    lock (changes)
                    {
                        if (clear)
                        {
                            owner.map.Clear();
                        }
                        foreach (var change in changes)
                        {
                            if (change.Value == removed)
                            {
                                owner.map.Remove(change.Key);
                            }
                            else
                            {
                                owner.map[change.Key] = change.Value;
                            }
                        }
                        changes.Clear();
                        clear = false;
                    }
                    // If the write fails, the exception escapes Commit with the map already
                    // changed. Android's commit returns false in that case instead.
                    owner.Write();
                }
                return true;
            }

            public void Apply()
            {
                // The file is written before Apply returns. On Android, apply updates memory at
                // once and writes to disk in the background.
                Commit();
            }
        }
    }
}
