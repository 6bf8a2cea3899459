// Stand-in for android.text.format.DateFormat: the 24-hour setting follows the machine's culture.
using System.Globalization;
using Android.Content;

namespace Android.Text.Format
{
    public static class DateFormat
    {
        public static bool Is24HourFormat(Context context)
        {
            return !CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern.Contains("t");
        }
    }
}
