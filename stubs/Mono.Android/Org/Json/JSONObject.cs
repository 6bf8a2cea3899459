// Stand-in for org.json.JSONObject (Org.Json.JSONObject): named JSON values in insertion order.
using System.Collections.Generic;
using System.Text;
using Android.Runtime;

namespace Org.Json
{
    [Register("org/json/JSONObject")]
    public class JSONObject : Java.Lang.Object
    {
        sealed class NullValue : Java.Lang.Object
        {
            public override bool Equals(object obj) { return obj == null || obj is NullValue; }
            public override int GetHashCode() { return 0; }
            public override string ToString() { return "null"; }
        }

        /// <summary>JSON's null, as distinct from a missing name.</summary>
        public static readonly Java.Lang.Object Null = new NullValue();

        readonly List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();

        public JSONObject()
        {
        }

        public JSONObject(string json)
        {
            var reader = new Json.Reader(json);
            if (!(reader.ReadValue() is JSONObject parsed))
                throw new JSONException("Value " + json + " cannot be converted to JSONObject");
            // Text after the closing brace throws here too; Android's JSONObject(String) ignores
            // it.
            reader.End();
            values.AddRange(parsed.values);
        }

        public int Length()
        {
            return values.Count;
        }

        /// <summary>A null value removes the name, as in Java.</summary>
        public JSONObject Put(string name, Java.Lang.Object value)
        {
            if (name == null)
                throw new JSONException("Names must be non-null");
            if (value == null)
                Remove(name);
            else
                Set(name, Json.Wrap(value));
            return this;
        }

        public JSONObject Put(string name, bool value) { return Put(name, (Java.Lang.Object) value); }
        public JSONObject Put(string name, int value) { return Put(name, (Java.Lang.Object) value); }
        public JSONObject Put(string name, long value) { return Put(name, (Java.Lang.Object) value); }
        public JSONObject Put(string name, double value) { return Put(name, (Java.Lang.Object) value); }

        internal void Set(string name, object value)
        {
            if (value is double d && (double.IsNaN(d) || double.IsInfinity(d)))
                throw new JSONException("Forbidden numeric value: " + d);
            int index = values.FindIndex(v => v.Key == name);
            if (index >= 0)
                values[index] = new KeyValuePair<string, object>(name, value);
            else
                values.Add(new KeyValuePair<string, object>(name, value));
        }

        public Java.Lang.Object Remove(string name)
        {
            int index = values.FindIndex(v => v.Key == name);
            if (index < 0)
                return null;
            object old = values[index].Value;
            values.RemoveAt(index);
            return Json.Unwrap(old);
        }

        public bool Has(string name)
        {
            return values.Exists(v => v.Key == name);
        }

        public bool IsNull(string name)
        {
            object value = Value(name);
            return value == null || value == Null;
        }

        object Value(string name)
        {
            int index = values.FindIndex(v => v.Key == name);
            return index < 0 ? null : values[index].Value;
        }

        object Required(string name)
        {
            object value = Value(name);
            if (value == null)
                throw new JSONException("No value for " + name);
            return value;
        }

        public Java.Lang.Object Get(string name)
        {
            return Json.Unwrap(Required(name));
        }

        public int GetInt(string name) { return Json.ToInt(Required(name), name); }
        public long GetLong(string name) { return Json.ToLong(Required(name), name); }
        public double GetDouble(string name) { return Json.ToDouble(Required(name), name); }

        public bool GetBoolean(string name)
        {
            object value = Required(name);
            if (value is bool b)
                return b;
            // Only lower-case "true" and "false" match here, while Android's org.json compares the
            // text ignoring case, so "TRUE" converts there but throws here.
            if (value is string s && (s == "true" || s == "false"))
                return s == "true";
            throw new JSONException("Value " + Json.Write(value) + " at " + name + " cannot be converted to boolean");
        }

        /// <summary>Any value but a missing one reads as its text, as in Java.</summary>
        public string GetString(string name)
        {
            object value = Required(name);
            // As in JSONArray.GetString, a whole double such as 5.0 gives "5" here rather than
            // Android's "5.0".
            return value is string s ? s : Json.Write(value);
        }

        public JSONObject GetJSONObject(string name)
        {
            object value = Required(name);
            return value as JSONObject ?? throw new JSONException("Value " + Json.Write(value) + " at " + name + " of type " + Json.TypeName(value) + " cannot be converted to JSONObject");
        }

        public JSONArray GetJSONArray(string name)
        {
            object value = Required(name);
            return value as JSONArray ?? throw new JSONException("Value " + Json.Write(value) + " at " + name + " of type " + Json.TypeName(value) + " cannot be converted to JSONArray");
        }

        internal void WriteTo(StringBuilder text)
        {
            text.Append('{');
            for (int i = 0; i < values.Count; i++)
            {
                if (i > 0)
                    text.Append(',');
                Json.Write(text, values[i].Key);
                text.Append(':');
                Json.Write(text, values[i].Value);
            }
            text.Append('}');
        }

        public override string ToString()
        {
            var text = new StringBuilder();
            WriteTo(text);
            return text.ToString();
        }
    }
}
