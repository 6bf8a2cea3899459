/*
 * Formats a duration as unpadded hours and two-digit minutes, e.g. 1 h 5 min as "1:05"; whole days
 * are dropped.
 */
#region UsingDirectives

using System;
using System.Globalization;

#endregion

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public static class DurationToStringConverter
    {
        public static string Convert(TimeSpan duration)
        {
            return duration.ToString(@"h\:mm", CultureInfo.CurrentCulture);
        }
    }
}
