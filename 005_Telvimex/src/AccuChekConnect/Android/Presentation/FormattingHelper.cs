/*
 * Builds styled SpannableStrings that show a value: the digits in bold, a newline, then the units
 * at 55% size, coloured from a resource id. In-range values colour only the digits, out-of-range
 * values colour the whole text, and the Hi/Lo flags replace the value with a bold, coloured label.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    public static class FormattingHelper
    {
        public static SpannableString GetFormattedBgInRangeString(string bgDigits, string bgUnits, int colorId, Context context)
        {
            var color = ResourcesHelper.GetColor(colorId, context.Resources);
            var formattedBg = AppendAndScaleDownUnitString(bgDigits, bgUnits);
            // Colour and bold cover only [0, bgDigits.Length), so the smaller units line keeps its
            // default colour.
            formattedBg.SetSpan(new ForegroundColorSpan(color), 0, bgDigits.Length, SpanTypes.ExclusiveExclusive);
            formattedBg.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, bgDigits.Length, 0);
            return formattedBg;
        }

        public static SpannableString GetFormattedBgNotInRangeString(string bgDigits, string bgUnits, int colorId, Context context)
        {
            var color = ResourcesHelper.GetColor(colorId, context.Resources);
            var formattedBg = AppendAndScaleDownUnitString(bgDigits, bgUnits);
            // Unlike the in-range variant, the colour also covers the units, while bold still
            // stops at the digits.
            formattedBg.SetSpan(new ForegroundColorSpan(color), 0, formattedBg.Length(), SpanTypes.ExclusiveExclusive);
            formattedBg.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, bgDigits.Length, 0);
            return formattedBg;
        }

        public static SpannableString GetFormattedHILOString(bool meterFlagHI, bool meterFlagLO, Context context)
        {
            var colorId = 0;
            SpannableString text = null;
            // Hi wins when both flags are set; with neither set, the method throws instead of
            // returning a plain string.
            if (meterFlagHI)
            {
                colorId = Resource.Color._with_default_light_bg_errormessage;
                text = new SpannableString(AppResources.Hi);
            }
            else if (meterFlagLO)
            {
                colorId = Resource.Color._with_default_light_bg_caution;
                text = new SpannableString(AppResources.Lo);
            }
            else
            {
                throw new ArgumentException("Either Hi or Lo flag need to be set to call this method.");
            }
            var color = ResourcesHelper.GetColor(colorId, context.Resources);
            text.SetSpan(new ForegroundColorSpan(color), 0, text.Length(), SpanTypes.ExclusiveExclusive);
            text.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, text.Length(), 0);
            return text;
        }

        public static SpannableString AppendAndScaleDownUnitString(string displayText, string units)
        {
            var formattedBg = new SpannableString(displayText + Environment.NewLine + units);

            // Scale down units
            var unitsStartIndex = displayText.Length + 1;
            var unitsEndIndex = formattedBg.Length();
            const float scale = 0.55f;

            formattedBg.SetSpan(new RelativeSizeSpan(scale), unitsStartIndex, unitsEndIndex,
                SpanTypes.ExclusiveExclusive);

            return formattedBg;
        }
    }
}
