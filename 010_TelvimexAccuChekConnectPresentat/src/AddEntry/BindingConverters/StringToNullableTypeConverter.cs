/*
 * Parses text into nullable numbers, giving null instead of a number for null or empty text.
 */
using System;

namespace Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters
{
    public static class StringToNullableTypeConverter
    {
        public static int? ToInt(string source)
        {
            return string.IsNullOrEmpty(source) ? null : System.Convert.ToInt32(source);
        }

        public static decimal? ToDecimal(string source)
        {
            var dc = ".,٫";
            // Text found inside the separator list, such as a lone period or comma, also gives
            // null. Other non-numeric text throws.
            return string.IsNullOrEmpty(source)|| dc.Contains(source)?null:System.Convert.ToDecimal(source);
        }
    }
}
