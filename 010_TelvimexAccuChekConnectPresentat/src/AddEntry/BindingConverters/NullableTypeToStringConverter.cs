/*
 * Formats nullable integers and decimals as text for binding, giving an empty string for null.
 * Decimals can also be shown to one decimal place.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters
{
    public static class NullableTypeToStringConverter
    {
        public static string Convert(int? source)
        {
            if (source != null)
            {
                return System.Convert.ToString(source.Value);
            }
            return string.Empty;
        }

        public static string Convert(decimal? source)
        {
             return Convert(source, TrailingZeroPlaces.None) ;
        }

        public static string Convert(decimal? source, TrailingZeroPlaces places)
        {
            if (source != null)
            {
                // Convert.ToString uses the current culture, so the separator may be a comma.
                return System.Convert.ToString(AddTrailingZeroPlaces(source.Value, places));
            }
            return string.Empty;
        }

        private static decimal AddTrailingZeroPlaces(decimal d, TrailingZeroPlaces places)
        {
            switch (places)
            {
                case TrailingZeroPlaces.None:
                    return d;
                case TrailingZeroPlaces.Tenths:
                    // Multiplying by 1.0M raises the scale to at least one, so whole numbers keep
                    // a trailing zero (5 becomes 5.0). Math.Round then cuts longer values to one
                    // place with banker's rounding (5.25 becomes 5.2, 5.35 becomes 5.4).
                    return Math.Round(d * 1.0M, 1);
                default:
                    // Unhandled options leave the value unchanged.
                    return d;
            }
        } 
    }
}
