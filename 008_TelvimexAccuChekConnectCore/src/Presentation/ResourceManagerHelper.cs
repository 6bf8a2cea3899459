/*
 * Points all seven localization resource classes at one culture in a single call. Strings for app
 * text, date formats, errors, insulin names, legacy text, meter names and units are then looked up
 * against the same language.
 */
using System.Globalization;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Localization.DateFormats;
using Telvimex.AccuChekConnect.Localization.Errors;
using Telvimex.AccuChekConnect.Localization.InsulinNames;
using Telvimex.AccuChekConnect.Localization.Legacy;
using Telvimex.AccuChekConnect.Localization.MeterNames;
using Telvimex.AccuChekConnect.Localization.Units;

namespace Telvimex.AccuChekConnect.Core.Presentation
{
    public static class ResourceManagerHelper
    {
        /// <summary>
        /// Each assignment is independent, so a resource class not listed here keeps whatever
        /// culture it had before this call.
        /// </summary>
        public static void OverrideCultureInfo(CultureInfo cultureInfo)
        {
            AppResources.Culture = cultureInfo;
            DateFormats.Culture = cultureInfo;
            ErrorResources.Culture = cultureInfo;
            InsulinNameResources.Culture = cultureInfo;
            LegacyResources.Culture = cultureInfo;
            MeterNameResources.Culture = cultureInfo;
            UnitResources.Culture = cultureInfo;
        }
    }
}
