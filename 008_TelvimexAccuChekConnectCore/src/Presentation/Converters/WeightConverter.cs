/*
 * Converts a weight to a decimal or a string in kilograms or pounds. ConvertToDisplay returns null
 * for null input, gets the number from ConvertToDecimal and formats it with the current culture
 * for both units. Unlike the other measurement converters, no rounding is applied, so the text
 * carries whatever decimal places the Weight returns.
 */
using System;
using System.Globalization;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;

namespace Telvimex.AccuChekConnect.Core.Presentation.Converters
{
    public static class WeightConverter
    {
        public static string ConvertToDisplay(Weight weight, WeightUnit displayUnit)
        {
            if (weight == null)
            {
                return null;
            }

            var decimalValue = ConvertToDecimal(weight, displayUnit);
            switch (displayUnit)
            {
                case WeightUnit.Kg:
                    return decimalValue.ToString(CultureInfo.CurrentCulture);
                case WeightUnit.Lbs:
                    return decimalValue.ToString(CultureInfo.CurrentCulture);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// weight must not be null here. An unknown unit throws ArgumentOutOfRangeException without
        /// a message.
        /// </summary>
        public static decimal ConvertToDecimal(Weight weight, WeightUnit currentUnit)
        {
            switch (currentUnit)
            {
                case WeightUnit.Kg:
                    return weight.ValueInKg();
                case WeightUnit.Lbs:
                    return weight.ValueInLbs();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
