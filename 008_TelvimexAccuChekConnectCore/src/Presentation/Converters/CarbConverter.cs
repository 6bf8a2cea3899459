/*
 * Converts carbohydrate amounts to rounded decimals or text in one of nine carb units.
 * ConvertAveragesToDisplay shows the empty-field resource when a statistics average has no value
 * and otherwise passes the value on. ConvertToDisplay returns null for a null Carb and formats the
 * result of ConvertToDecimal with the current UI culture. ConvertToDecimal reads the amount in the
 * requested unit from the Carb and rounds it.
 */
using System;
using System.Globalization;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Math;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Core.Presentation.Converters
{
    public static class CarbConverter
    {
        /// <summary>
        /// Grams round to whole numbers and every other unit to one decimal place, with midpoints
        /// away from zero: 37.5 g shows as 38, and 3.25 BE as 3.3.
        /// </summary>
        private const int GramDigits = 0;
        private const int NonGramDigits = 1;

        public static string ConvertAveragesToDisplay(CarbStatsValue averageCarbs, CarbUnit displayUnit)
        {
            if (!averageCarbs.HasValue)
            {
                // An average with no value yields placeholder text rather than null or zero.
                return AppResources.EmptyField;
            }
            else
            {
                return ConvertToDisplay(averageCarbs.Value, displayUnit);
            }
        }

        public static string ConvertToDisplay(Carb carb, CarbUnit displayUnit)
        {
            if (carb == null)
            {
                return null;
            }

            var decimalValue = ConvertToDecimal(carb, displayUnit);
            return decimalValue.ToString(CultureInfo.CurrentUICulture);
        }

        public static decimal ConvertToDecimal(Carb carb, CarbUnit currentUnit)
        {
            // carb must not be null here. A unit without a case throws with the parameter name and
            // value; a new CarbUnit needs a case here and in both label converters.
            switch (currentUnit)
            {
                case CarbUnit.Grams:
                    return System.Math.Round(carb.ValueInGram(), GramDigits, MidpointRounding.AwayFromZero);
                case CarbUnit.BE:
                    return System.Math.Round(carb.ValueInBe(), NonGramDigits, MidpointRounding.AwayFromZero);
                case CarbUnit.CE_115:
                    return System.Math.Round(carb.ValueInCe115(), NonGramDigits, MidpointRounding.AwayFromZero);
                case CarbUnit.CE_120:
                    return System.Math.Round(carb.ValueInCe120(), NonGramDigits, MidpointRounding.AwayFromZero);
                case CarbUnit.CE_112:
                    return System.Math.Round(carb.ValueInCe112(), NonGramDigits, MidpointRounding.AwayFromZero);
                case CarbUnit.BW:
                    return System.Math.Round(carb.ValueInBw(), NonGramDigits, MidpointRounding.AwayFromZero);
                case CarbUnit.CB:
                    return System.Math.Round(carb.ValueInCb(), NonGramDigits, MidpointRounding.AwayFromZero);
                case CarbUnit.KE:
                    return System.Math.Round(carb.ValueInKe(), NonGramDigits, MidpointRounding.AwayFromZero);
                case CarbUnit.PTGL:
                    return System.Math.Round(carb.ValueInPtgl(), NonGramDigits, MidpointRounding.AwayFromZero);
                default:
                    throw new ArgumentOutOfRangeException("currentUnit", currentUnit, "invalid CarbUnit used");
            }
        }
    }
}
