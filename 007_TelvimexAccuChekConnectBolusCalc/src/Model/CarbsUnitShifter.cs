/*
 * Passes a nullable carbohydrate amount through a table of per-unit factors. UnitShift picks the
 * factor and decimal scale for the target unit. UnitShiftConvert divides by that factor, holds the
 * quotient to that scale, then multiplies back by the same factor. So the value returned stays on
 * the input's scale, moved onto steps of factor / 10^scale.
 */
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Math;

namespace Telvimex.AccuChekConnect.BolusCalculator.Model
{
    public static class CarbsUnitShifter
    {
        /// <summary>
        /// Returned as a float for units missing from the switch, so a caller can tell an unknown
        /// unit (-1) from a missing input (null).
        /// </summary>
        private const int UnknownCarbUnit = -1;

        /// <summary>
        /// Takes an input carbohydrate value and converts
        /// it to a specified carbohydrate unit.
        /// </summary>
        /// <param name="inputValue">The input value.</param>
        /// <param name="targetUnit">The target CarbUnit.</param>
        /// <returns>
        /// A float representing the carbohydrate value expressed in the targetUnit.
        /// </returns>
        public static float? UnitShift(float? inputValue, CarbUnit targetUnit)
        {
            if (!inputValue.HasValue)
            {
                return null;
            }

            // Several units share a factor: BE and CE_112 use 12, CE_115 and CB use 15, BW and KE
            // use 10, and CE_120 and PTGL use 20. Grams use factor 1 at scale 0, which only drops
            // the fractional part to whole numbers.
            switch (targetUnit)
            {
                case CarbUnit.Grams:
                    return UnitShiftConvert(inputValue, 1.0m, 0);
                case CarbUnit.BE:
                    return UnitShiftConvert(inputValue, 12.0m, 1);
                case CarbUnit.CE_115:
                    return UnitShiftConvert(inputValue, 15.0m, 1);
                case CarbUnit.CE_120:
                    return UnitShiftConvert(inputValue, 20.0m, 1);
                case CarbUnit.CE_112:
                    return UnitShiftConvert(inputValue, 12.0m, 1);
                case CarbUnit.BW:
                    return UnitShiftConvert(inputValue, 10.0m, 1);
                case CarbUnit.CB:
                    return UnitShiftConvert(inputValue, 15.0m, 1);
                case CarbUnit.KE:
                    return UnitShiftConvert(inputValue, 10.0m, 1);
                case CarbUnit.PTGL:
                    return UnitShiftConvert(inputValue, 20.0m, 1);

                default:
                    // return a bogus value
                    return UnknownCarbUnit;
            }
        }

        private static float? UnitShiftConvert(float? inputValue, decimal conversionFactor, int scale)
        {
            if (!inputValue.HasValue)
            {
                return null;
            }

            // The explicit float-to-decimal cast throws OverflowException for NaN, infinity or
            // values outside decimal's range.
            decimal decimalresult = DecimalOperations.Divide((decimal)inputValue.Value, conversionFactor, scale);
            // The sum of both operands' fractional digits is the most an exact decimal product can
            // need, so the multiply back keeps the full result.
            int precision = Telvimex.AccuChekConnect.Core.Math.DecimalOperations.GetFractionalDigits(decimalresult) + Telvimex.AccuChekConnect.Core.Math.DecimalOperations.GetFractionalDigits(conversionFactor);
            return (float)Telvimex.AccuChekConnect.Core.Math.DecimalOperations.Multiply(decimalresult, conversionFactor, precision);
        }
    }
}
