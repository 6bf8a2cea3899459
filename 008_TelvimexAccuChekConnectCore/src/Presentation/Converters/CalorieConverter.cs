/*
 * Formats calorie values, including statistics averages, as whole numbers in the current UI
 * culture. ConvertAveragesToDisplay returns the empty-field resource text when the average has no
 * value and otherwise passes it to ConvertToDisplay, which returns null for a null calorie and
 * formats the result of ConvertToDecimal.
 */
using System;
using System.Globalization;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Math;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Core.Presentation.Converters
{
    public static class CalorieConverter
    {
        private const int Digits = 0;

        public static string ConvertAveragesToDisplay(CalorieStatsValue averageCalories, CalorieUnit displayUnit)
        {
            if (!averageCalories.HasValue)
            {
                return AppResources.EmptyField;
            }
            else
            {
                return ConvertToDisplay(averageCalories.Value, displayUnit);
            }
        }

        public static string ConvertToDisplay(Calorie calorie, CalorieUnit displayUnit)
        {
            if (calorie == null)
            {
                return null;
            }

            var decimalValue = ConvertToDecimal(calorie, displayUnit);
            return decimalValue.ToString(CultureInfo.CurrentUICulture);
        }

        public static decimal ConvertToDecimal(Calorie calorie, CalorieUnit currentUnit)
        {
            // Rounds to a whole number with midpoints away from zero, so 250.5 becomes 251 and
            // 250.4 becomes 250.
            var rounded = System.Math.Round(calorie.Value(), Digits, MidpointRounding.AwayFromZero);
            return rounded;
        }
    }
}
