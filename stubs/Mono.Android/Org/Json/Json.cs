// Stand-in for the text side of org.json (JSONTokener, JSONStringer): reads JSON text into JSONObject,
// JSONArray, strings, booleans and numbers, and writes values back in Android's compact form.
using System;
using System.Globalization;
using System.Text;

namespace Org.Json
{
    internal static class Json
    {
        /// <summary>The value kept for a Java value put into a JSON object or array.</summary>
        internal static object Wrap(Java.Lang.Object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case JSONObject _:
                case JSONArray _:
                    return value;
                case Java.Lang.Object _ when value == JSONObject.Null:
                    return value;
                case Java.Lang.Number _:
                case Java.Lang.Boolean _:
                case Java.Lang.String _:
                    return Android.Runtime.JniRuntime.JavaSide(value);
                // Other objects are kept as their ToString text, where Android's put keeps the
                // object itself for get to return.
                default:
                    return value.ToString();
            }
        }

        internal static Java.Lang.Object Unwrap(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case Java.Lang.Object o:
                    return o;
                case string s:
                    return s;
                case bool b:
                    return b;
                case int i:
                    return i;
                case long l:
                    return l;
                default:
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
        }

        internal static int ToInt(object value, string what)
        {
            return (int) ToDouble(value, what, "int");
        }

        internal static long ToLong(object value, string what)
        {
            if (value is long l)
                return l;
            if (value is int i)
                return i;
            if (value is string s && long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var parsed))
                return parsed;
            return (long) ToDouble(value, what, "long");
        }

        internal static double ToDouble(object value, string what, string type = "double")
        {
            switch (value)
            {
                case int i: return i;
                case long l: return l;
                case double d: return d;
                case string s when double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var parsed): return parsed;
            }
            throw new JSONException("Value " + Write(value) + " at " + what + " of type " + TypeName(value) + " cannot be converted to " + type);
        }

        internal static string TypeName(object value)
        {
            return value == null ? "null" : value is string ? "java.lang.String" : value.GetType().Name;
        }

        internal static string Write(object value)
        {
            var text = new StringBuilder();
            Write(text, value);
            return text.ToString();
        }

        internal static void Write(StringBuilder text, object value)
        {
            switch (value)
            {
                case null:
                case Java.Lang.Object _ when value == JSONObject.Null:
                    text.Append("null");
                    break;
                case JSONObject o:
                    o.WriteTo(text);
                    break;
                case JSONArray a:
                    a.WriteTo(text);
                    break;
                case string s:
                    Quote(text, s);
                    break;
                case bool b:
                    text.Append(b ? "true" : "false");
                    break;
                // Non-whole doubles use .NET round-trip text, so 1e20 gives "1E+20" here but
                // "1.0E20" from Android's Double.toString; -0.0 gives "0" here and "-0" on
                // Android.
                case double d:
                    if (double.IsNaN(d) || double.IsInfinity(d))
                        throw new JSONException("Forbidden numeric value: " + d);
                    // As Android: a whole double is written without its fraction.
                    if (d == Math.Floor(d) && Math.Abs(d) < 9.2e18)
                        text.Append(((long) d).ToString(CultureInfo.InvariantCulture));
                    else
                        text.Append(d.ToString("R", CultureInfo.InvariantCulture));
                    break;
                case IFormattable f:
                    text.Append(f.ToString(null, CultureInfo.InvariantCulture));
                    break;
                default:
                    Quote(text, value.ToString());
                    break;
            }
        }

        static void Quote(StringBuilder text, string s)
        {
            text.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"':
                    case '\\':
                    case '/':
                        text.Append('\\').Append(c);
                        break;
                    case '\t': text.Append("\\t"); break;
                    case '\b': text.Append("\\b"); break;
                    case '\n': text.Append("\\n"); break;
                    case '\r': text.Append("\\r"); break;
                    case '\f': text.Append("\\f"); break;
                    default:
                        if (c <= 0x1f)
                            text.Append("\\u").Append(((int) c).ToString("x4"));
                        else
                            text.Append(c);
                        break;
                }
            }
            text.Append('"');
        }

        /// <summary>Reads one JSON value from the text.</summary>
        internal sealed class Reader
        {
            readonly string text;
            int pos;

            internal Reader(string text)
            {
                // A leading byte order mark is kept here, while Android's JSONTokener drops it.
                this.text = text ?? throw new Java.Lang.NullPointerException("json == null");
            }

            JSONException Error(string message)
            {
                return new JSONException(message + " at character " + pos + " of " + text);
            }

            char Next()
            {
                while (pos < text.Length && char.IsWhiteSpace(text[pos]))
                    pos++;
                if (pos >= text.Length)
                    throw Error("End of input");
                return text[pos];
            }

            internal object ReadValue()
            {
                char c = Next();
                switch (c)
                {
                    case '{':
                        pos++;
                        return ReadObject();
                    case '[':
                        pos++;
                        return ReadArray();
                    case '"':
                    case '\'':
                        pos++;
                        return ReadString(c);
                }
                int start = pos;
                while (pos < text.Length && ",:]}/\\\"[{;=#".IndexOf(text[pos]) < 0 && !char.IsWhiteSpace(text[pos]))
                    pos++;
                string literal = text.Substring(start, pos - start);
                if (literal.Length == 0)
                    throw Error("Expected literal value");
                // Android's tokenizer matches null, true and false ignoring case; here only lower
                // case matches.
                if (literal == "null")
                    return JSONObject.Null;
                if (literal == "true")
                    return true;
                if (literal == "false")
                    return false;
                // Android reads "0x1F" as hexadecimal 31 and "010" as octal 8; here they give the
                // string "0x1F" and the int 10.
                if (literal.IndexOf('.') < 0 && literal.IndexOfAny(new[] { 'e', 'E' }) < 0 && long.TryParse(literal, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var l))
                    return l >= int.MinValue && l <= int.MaxValue ? (object) (int) l : l;
                if (double.TryParse(literal, NumberStyles.Float, CultureInfo.InvariantCulture, out var d))
                    return d;
                return literal;
            }

            string ReadString(char quote)
            {
                var s = new StringBuilder();
                while (true)
                {
                    if (pos >= text.Length)
                        throw Error("Unterminated string");
                    char c = text[pos++];
                    if (c == quote)
                        return s.ToString();
                    if (c != '\\')
                    {
                        s.Append(c);
                        continue;
                    }
                    if (pos >= text.Length)
                        throw Error("Unterminated escape sequence");
                    char e = text[pos++];
                    switch (e)
                    {
                        case 'u':
                            if (pos + 4 > text.Length)
                                throw Error("Unterminated escape sequence");
                            // Bad hex digits throw FormatException here, not Android's
                            // JSONException.
                            s.Append((char) Convert.ToInt32(text.Substring(pos, 4), 16));
                            pos += 4;
                            break;
                        case 't': s.Append('\t'); break;
                        case 'b': s.Append('\b'); break;
                        case 'n': s.Append('\n'); break;
                        case 'r': s.Append('\r'); break;
                        case 'f': s.Append('\f'); break;
                        default: s.Append(e); break;
                    }
                }
            }

            JSONObject ReadObject()
            {
                var result = new JSONObject();
                if (Next() == '}')
                {
                    pos++;
                    return result;
                }
                while (true)
                {
                    object name = ReadValue();
                    if (!(name is string key))
                        throw Error("Names must be strings, but " + Write(name) + " is of type " + TypeName(name));
                    // Android also accepts = or => between a name and its value; only a colon is
                    // taken here.
                    if (Next() != ':')
                        throw Error("Expected ':' after " + key);
                    pos++;
                    result.Set(key, ReadValue());
                    char c = Next();
                    pos++;
                    if (c == '}')
                        return result;
                    if (c != ',' && c != ';')
                        throw Error("Unterminated object");
                }
            }

            JSONArray ReadArray()
            {
                var result = new JSONArray();
                if (Next() == ']')
                {
                    pos++;
                    return result;
                }
                while (true)
                {
                    // An empty element, as in [1,,2], fails here, while Android's tokenizer stores
                    // null for it.
                    result.Add(ReadValue());
                    char c = Next();
                    pos++;
                    if (c == ']')
                        return result;
                    if (c != ',' && c != ';')
                        throw Error("Unterminated array");
                }
            }

            internal void End()
            {
                while (pos < text.Length && char.IsWhiteSpace(text[pos]))
                    pos++;
                if (pos < text.Length)
                    throw Error("Unexpected text after the value");
            }
        }
    }
}
