// Stand-in for android.content.res.Resources: the app's resources, read from the resource folders the
// parts ship (values/*.xml, raw/, …) and named by the ids of each part's generated Resource class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.App;

namespace Android.Content.Res
{
    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2,
    }

    public class Configuration : Java.Lang.Object
    {
        /// <summary>The stand-in host's screen stands upright.</summary>
        public Orientation Orientation { get; set; } = Orientation.Portrait;

        /// <summary>The phone's locale: the host's default one.</summary>
        public Java.Util.Locale Locale
        {
            get { return Java.Util.Locale.Default; }
        }
    }

    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }

        readonly object gate = new object();
        Dictionary<string, Dictionary<string, XElement>> values;

        Resources()
        {
        }

        public Configuration Configuration { get; } = new Configuration();

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        public AssetManager Assets { get; } = new AssetManager();

        string NameOf(int id, string type)
        {
            var name = ResourceTable.NameOf(type, id);
            if (name == null)
            {
                throw new NotFoundException("Resource ID #0x" + id.ToString("x") + " (" + type + ")");
            }
            return name;
        }

        /// <summary>The id of a named resource of a type ("id", "string" …), from the app's Resource classes or the framework's, or 0.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            return defPackage == "android" ? Android.Resource.IdOf(defType, name) : ResourceTable.IdOf(defType, name);
        }

        // ---- files ----

        /// <summary>
        /// The file that stands for a resource of a folder kind ("raw", "layout", "drawable" …): the first
        /// &lt;folder&gt;[-qualifier]/&lt;name&gt;.* in the resource folders, unqualified folders first.
        /// </summary>
        public static string FindResourceFile(string folderKind, string name)
        {
            foreach (var root in HostEnvironment.ResourceDirectories.Where(Directory.Exists))
            {
                // Folders are tried shortest name first, so the unqualified folder wins; Android
                // instead picks the qualified folder that best matches the device configuration.
                var folders = Directory.GetDirectories(root)
                    .Where(d => Path.GetFileName(d) == folderKind || Path.GetFileName(d).StartsWith(folderKind + "-", StringComparison.Ordinal))
                    .OrderBy(d => Path.GetFileName(d).Length);
                foreach (var folder in folders)
                {
                    var file = Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
                    if (file != null)
                    {
                        return file;
                    }
                }
            }
            return null;
        }

        public Stream OpenRawResource(int id)
        {
            var name = NameOf(id, "raw");
            var file = FindResourceFile("raw", name);
            if (file == null)
            {
                throw new NotFoundException("No file for raw resource " + name);
            }
            return File.OpenRead(file);
        }

        // ---- values ----

        /// <summary>The value elements of the values/*.xml files, by type then name (a default value wins over a qualified one).</summary>
        Dictionary<string, Dictionary<string, XElement>> Values
        {
            get
            {
                lock (gate)
                {
                    if (values != null)
                    {
                        return values;
                    }
                    values = new Dictionary<string, Dictionary<string, XElement>>();
                    foreach (var root in HostEnvironment.ResourceDirectories.Where(Directory.Exists))
                    {
                        // Only the unqualified values folder is read here, so folders such as
                        // values-fr or values-land never apply; Android picks the qualified folder
                        // that best matches the configuration.
                        var folder = Path.Combine(root, "values");
                        if (!Directory.Exists(folder))
                        {
                            continue;
                        }
                        foreach (var file in Directory.GetFiles(folder, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
                        {
                            foreach (var element in XDocument.Load(file).Root.Elements())
                            {
                                var name = (string)element.Attribute("name");
                                if (name == null)
                                {
                                    continue;
                                }
                                var type = element.Name.LocalName == "item" ? (string)element.Attribute("type") ?? "item" : element.Name.LocalName;
                                if (type == "string-array" || type == "integer-array" || type == "array")
                                {
                                    type = "array";
                                }
                                if (!values.TryGetValue(type, out var byName))
                                {
                                    values[type] = byName = new Dictionary<string, XElement>();
                                }
                                if (!byName.ContainsKey(name))
                                {
                                    byName[name] = element;
                                }
                            }
                        }
                    }
                    return values;
                }
            }
        }

        /// <summary>Host hook: forgets the values read, so changed resource folders are read again.</summary>
        public void Reload()
        {
            lock (gate)
            {
                values = null;
            }
        }

        XElement Value(int id, string type)
        {
            var name = NameOf(id, type);
            if (Values.TryGetValue(type, out var byName) && byName.TryGetValue(name, out var element))
            {
                return element;
            }
            throw new NotFoundException("No value for " + type + "/" + name);
        }

        /// <summary>Follows a reference such as "@string/name" or "@color/name" to its text.</summary>
        string Resolve(string text, string type)
        {
            for (int depth = 0; depth < 10 && text != null && text.StartsWith("@", StringComparison.Ordinal); depth++)
            {
                var slash = text.IndexOf('/');
                var refType = slash > 0 ? text.Substring(1, slash - 1) : type;
                var refName = slash > 0 ? text.Substring(slash + 1) : text.Substring(1);
                if (!Values.TryGetValue(refType, out var byName) || !byName.TryGetValue(refName, out var element))
                {
                    throw new NotFoundException("No value for " + text);
                }
                text = element.Value.Trim();
            }
            return text;
        }

        /// <summary>As aapt reads a string: surrounding quotes dropped, escapes (\n, \', \", \@, \uXXXX) read.</summary>
        internal static string UnescapeString(string raw)
        {
            var text = raw.Trim();
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
            {
                text = text.Substring(1, text.Length - 2);
            }
            else
            {
                text = Regex.Replace(text, @"\s+", " ");
            }
            return Regex.Replace(text, @"\\(u[0-9a-fA-F]{4}|.)", m =>
            {
                var c = m.Groups[1].Value;
                switch (c)
                {
                    case "n": return "\n";
                    case "t": return "\t";
                    default:
                        return c.Length == 5 ? ((char)int.Parse(c.Substring(1), NumberStyles.HexNumber)).ToString() : c;
                }
            });
        }

        public string GetString(int id)
        {
            var element = Value(id, "string");
            var text = element.Value;
            return text.Trim().StartsWith("@", StringComparison.Ordinal) ? UnescapeString(Resolve(text.Trim(), "string")) : UnescapeString(text);
        }

        /// <summary>The string with Java-style format specifiers (%s, %1$s, %d, %.1f …) filled from the arguments.</summary>
        public string GetString(int id, params object[] formatArgs)
        {
            return JavaFormat(GetString(id), formatArgs);
        }

        internal static string JavaFormat(string format, object[] args)
        {
            int next = 0;
            return Regex.Replace(format, @"%(?:(\d+)\$)?([-#+ 0,(]*)(\d+)?(?:\.(\d+))?([a-zA-Z%])", m =>
            {
                var conversion = m.Groups[5].Value;
                if (conversion == "%")
                {
                    return "%";
                }
                if (conversion == "n")
                {
                    return "\n";
                }
                int index = m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++;
                // A missing argument becomes null here, which %d and %f read as 0; Java throws
                // MissingFormatArgumentException instead.
                var arg = index < args.Length ? args[index] : null;
                string text;
                switch (conversion)
                {
                    case "d":
                        text = Convert.ToInt64(arg, CultureInfo.CurrentCulture).ToString(m.Groups[2].Value.Contains(",") ? "N0" : "D", CultureInfo.CurrentCulture);
                        break;
                    case "f":
                        // Java rounds half up.
                        int digits = m.Groups[4].Success ? int.Parse(m.Groups[4].Value) : 6;
                        text = Math.Round(Convert.ToDouble(arg, CultureInfo.CurrentCulture), digits, MidpointRounding.AwayFromZero).ToString("F" + digits, CultureInfo.CurrentCulture);
                        break;
                    default:
                        // Every other conversion falls back to Convert.ToString, so %x prints
                        // decimal and %b prints True or False; Java prints hex and lowercase true
                        // or false.
                        text = Convert.ToString(arg, CultureInfo.CurrentCulture) ?? "null";
                        break;
                }
                if (m.Groups[3].Success)
                {
                    int width = int.Parse(m.Groups[3].Value);
                    text = m.Groups[2].Value.Contains("-") ? text.PadRight(width) : text.PadLeft(width, m.Groups[2].Value.Contains("0") ? '0' : ' ');
                }
                return text;
            });
        }

        /// <summary>A colour as ARGB: #RGB, #ARGB, #RRGGBB or #AARRGGBB.</summary>
        public int GetColor(int id)
        {
            return ParseColor(Resolve(Value(id, "color").Value.Trim(), "color"));
        }

        public int GetColor(int id, Theme theme)
        {
            // The theme is ignored here; on Android it resolves the theme attributes that a colour
            // refers to.
            return GetColor(id);
        }

        /// <summary>A drawable resource: a blank placeholder that knows its id (nothing is drawn on the stand-in host).</summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            NameOf(id, "drawable");
            return new Android.Graphics.Drawables.ResourceDrawable(id);
        }

        public Android.Graphics.Drawables.Drawable GetDrawable(int id, Theme theme)
        {
            // The theme is ignored here; on Android it resolves the theme attributes inside the
            // drawable.
            return GetDrawable(id);
        }

        internal static int ParseColor(string text)
        {
            var hex = text.TrimStart('#');
            if (hex.Length == 3 || hex.Length == 4)
            {
                hex = string.Concat(hex.Select(c => new string(c, 2)));
            }
            if (hex.Length == 6)
            {
                hex = "FF" + hex;
            }
            return unchecked((int)uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
        }

        /// <summary>A dimension in pixels: dp and sp by the display density, pt, in and mm by its dpi.</summary>
        public float GetDimension(int id)
        {
            var text = Resolve(Value(id, "dimen").Value.Trim(), "dimen");
            var match = Regex.Match(text, @"^(-?[\d.]+)\s*([a-z]*)$");
            if (!match.Success)
            {
                throw new NotFoundException("Not a dimension: " + text);
            }
            var number = float.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
            var metrics = DisplayMetrics;
            switch (match.Groups[2].Value)
            {
                case "dp":
                case "dip":
                    return number * metrics.Density;
                case "sp":
                    return number * metrics.ScaledDensity;
                case "pt":
                    return number * metrics.Xdpi / 72f;
                case "in":
                    return number * metrics.Xdpi;
                case "mm":
                    return number * metrics.Xdpi / 25.4f;
                default:
                    return number;
            }
        }

        /// <summary>
        /// Empty here; Android's Theme holds the styles applied to it and resolves attributes
        /// through them.
        /// </summary>
        public sealed class Theme : Java.Lang.Object
        {
        }
    }
}
