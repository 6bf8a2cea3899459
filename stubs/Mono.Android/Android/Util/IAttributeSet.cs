// Stand-in for android.util.AttributeSet and TypedValue: the attributes a layout element gives the view the
// inflater creates for it, read from the layout XML; and the unit conversions (one pixel per dp here).
using System;
using System.Linq;
using System.Xml.Linq;
using Android.Content.Res;

namespace Android.Util
{
    public interface IAttributeSet
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
        string GetAttributeValue(string namespaceUri, string name);
        int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue);
        int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue);
        bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue);
        float GetAttributeFloatValue(string namespaceUri, string attribute, float defaultValue);
    }

    /// <summary>The attributes of one layout element.</summary>
    public sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        public const string AndroidNamespace = "http://schemas.android.com/apk/res/android";

        readonly XAttribute[] attributes;

        public XmlAttributeSet(XElement element)
        {
            attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray();
        }

        public int AttributeCount
        {
            get { return attributes.Length; }
        }

        public string GetAttributeName(int index)
        {
            return attributes[index].Name.LocalName;
        }

        public string GetAttributeValue(int index)
        {
            return attributes[index].Value;
        }

        /// <summary>The value of the attribute; a null namespace matches any.</summary>
        public string GetAttributeValue(string namespaceUri, string name)
        {
            var found = attributes.FirstOrDefault(a => a.Name.LocalName == name && (namespaceUri == null || a.Name.NamespaceName == namespaceUri));
            return found?.Value;
        }

        /// <summary>An Android attribute's value, or null.</summary>
        public string this[string name]
        {
            get { return GetAttributeValue(AndroidNamespace, name); }
        }

        public int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue)
        {
            var id = ResourceTable.Resolve(GetAttributeValue(namespaceUri, attribute));
            return id == 0 ? defaultValue : id;
        }

        public int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue)
        {
            return int.TryParse(GetAttributeValue(namespaceUri, attribute), out var value) ? value : defaultValue;
        }

        public bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue)
        {
            return bool.TryParse(GetAttributeValue(namespaceUri, attribute), out var value) ? value : defaultValue;
        }

        public float GetAttributeFloatValue(string namespaceUri, string attribute, float defaultValue)
        {
            return float.TryParse(GetAttributeValue(namespaceUri, attribute), System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
        }

        /// <summary>
        /// A size attribute in pixels: match_parent/fill_parent -1, wrap_content -2, "12dp"/"12sp"/"12px" 12
        /// (the stand-in screen has one pixel per dp), or the default when absent.
        /// </summary>
        public int GetDimension(string name, int defaultValue)
        {
            // Android resolves a reference such as "@dimen/gap"; here it has no leading digits, so
            // the default comes back.
            var value = this[name];
            switch (value)
            {
                case null:
                    return defaultValue;
                case "match_parent":
                case "fill_parent":
                    return -1;
                case "wrap_content":
                    return -2;
            }
            // Units are dropped and the number is cut toward zero, so "12.7dp", "12sp" and "12px"
            // all give 12; Android scales dp and sp by density (24 pixels for 12dp at density 2)
            // and rounds.
            var digits = new string(value.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            return float.TryParse(digits, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var number)
                ? (int)number
                : defaultValue;
        }
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5,
    }

    public class TypedValue : Java.Lang.Object
    {
        /// <summary>Converts a size in a unit to pixels with the display's density.</summary>
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt: return value * metrics.Xdpi / 72f;
                case ComplexUnitType.In: return value * metrics.Xdpi;
                case ComplexUnitType.Mm: return value * metrics.Xdpi / 25.4f;
                default: return value;
            }
        }
    }
}
