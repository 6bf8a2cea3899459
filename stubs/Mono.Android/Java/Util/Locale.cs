// Stand-in for java.util.Locale (Java.Util.Locale): the phone's language, taken from the host's current culture.
using System.Globalization;
using Android.Runtime;

namespace Java.Util
{
    [Register("java/util/Locale")]
    public sealed class Locale : Java.Lang.Object
    {
        internal readonly CultureInfo Culture;

        internal Locale(CultureInfo culture)
        {
            Culture = culture;
        }

        public Locale(string language)
            : this(CultureInfo.GetCultureInfo(language))
        {
        }

        public static Locale Default
        {
            get { return new Locale(CultureInfo.CurrentCulture); }
        }

        /// <summary>The two-letter ISO 639 code, lower case ("en", "th").</summary>
        public string Language
        {
            get { return Culture.TwoLetterISOLanguageName; }
        }

        public string Country
        {
            get
            {
                string name = Culture.Name;
                int dash = name.IndexOf('-');
                // Everything after the first dash is taken, so zh-Hans-CN gives HANS-CN, where
                // Java's country would be CN.
                return dash < 0 ? "" : name.Substring(dash + 1).ToUpperInvariant();
            }
        }

        public override string ToString()
        {
            return Country.Length == 0 ? Language : Language + "_" + Country;
        }
    }
}
