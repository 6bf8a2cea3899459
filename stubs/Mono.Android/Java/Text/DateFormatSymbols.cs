// Stand-in for java.text.DateFormatSymbols (Java.Text.DateFormatSymbols): a locale's names of days,
// months and the day halves, in Java's layout, taken from the host's culture data.
using System.Linq;
using Android.Runtime;
using Java.Util;

namespace Java.Text
{
    [Register("java/text/DateFormatSymbols")]
    public class DateFormatSymbols : Java.Lang.Object
    {
        readonly System.Globalization.DateTimeFormatInfo format;

        public DateFormatSymbols(Locale locale)
        {
            format = (locale ?? Locale.Default).Culture.DateTimeFormat;
        }

        public string[] GetAmPmStrings()
        {
            return new[] { format.AMDesignator, format.PMDesignator };
        }

        /// <summary>Eight entries: index 0 is empty, Sunday is 1, as Java's Calendar.SUNDAY.</summary>
        public string[] GetWeekdays()
        {
            return new[] { "" }.Concat(format.DayNames).ToArray();
        }

        public string[] GetShortWeekdays()
        {
            return new[] { "" }.Concat(format.AbbreviatedDayNames).ToArray();
        }

        /// <summary>Thirteen entries: January is 0, the last is empty.</summary>
        public string[] GetMonths()
        {
            return format.MonthNames.ToArray();
        }

        public string[] GetShortMonths()
        {
            return format.AbbreviatedMonthNames.ToArray();
        }
    }
}
