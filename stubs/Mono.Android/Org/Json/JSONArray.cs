// Stand-in for org.json.JSONArray (Org.Json.JSONArray): an ordered list of JSON values.
using System.Collections.Generic;
using System.Text;
using Android.Runtime;

namespace Org.Json
{
    [Register("org/json/JSONArray")]
    public class JSONArray : Java.Lang.Object
    {
        readonly List<object> values = new List<object>();

        public JSONArray()
        {
        }

        public JSONArray(string json)
        {
            var reader = new Json.Reader(json);
            if (!(reader.ReadValue() is JSONArray parsed))
                throw new JSONException("Value " + json + " cannot be converted to JSONArray");
            // Non-whitespace text after the array throws here, while Android's org.json reads the
            // first value and ignores the rest.
            reader.End();
            values.AddRange(parsed.values);
        }

        public int Length()
        {
            return values.Count;
        }

        internal void Add(object value)
        {
            values.Add(value);
        }

        public JSONArray Put(Java.Lang.Object value)
        {
            values.Add(Json.Wrap(value));
            return this;
        }

        public JSONArray Put(bool value) { return Put((Java.Lang.Object) value); }
        public JSONArray Put(int value) { return Put((Java.Lang.Object) value); }
        public JSONArray Put(long value) { return Put((Java.Lang.Object) value); }

        public JSONArray Put(double value)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
                throw new JSONException("Forbidden numeric value: " + value);
            return Put((Java.Lang.Object) value);
        }

        object Required(int index)
        {
            if (index < 0 || index >= values.Count)
                throw new JSONException("Index " + index + " out of range [0.." + values.Count + ")");
            object value = values[index];
            if (value == null)
                throw new JSONException("Value at " + index + " is null.");
            return value;
        }

        public Java.Lang.Object Get(int index)
        {
            return Json.Unwrap(Required(index));
        }

        public int GetInt(int index) { return Json.ToInt(Required(index), index.ToString()); }
        public long GetLong(int index) { return Json.ToLong(Required(index), index.ToString()); }
        public double GetDouble(int index) { return Json.ToDouble(Required(index), index.ToString()); }

        public string GetString(int index)
        {
            object value = Required(index);
            // A whole double is written without its fraction, so a stored 5.0 reads as "5" here,
            // where Android's getString gives String.valueOf's "5.0".
            return value is string s ? s : Json.Write(value);
        }

        public JSONObject GetJSONObject(int index)
        {
            object value = Required(index);
            return value as JSONObject ?? throw new JSONException("Value " + Json.Write(value) + " at " + index + " of type " + Json.TypeName(value) + " cannot be converted to JSONObject");
        }

        public JSONArray GetJSONArray(int index)
        {
            object value = Required(index);
            return value as JSONArray ?? throw new JSONException("Value " + Json.Write(value) + " at " + index + " of type " + Json.TypeName(value) + " cannot be converted to JSONArray");
        }

        internal void WriteTo(StringBuilder text)
        {
            text.Append('[');
            for (int i = 0; i < values.Count; i++)
            {
                if (i > 0)
                    text.Append(',');
                Json.Write(text, values[i]);
            }
            text.Append(']');
        }

        public override string ToString()
        {
            var text = new StringBuilder();
            WriteTo(text);
            return text.ToString();
        }
    }
}
