using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Math;

namespace Telvimex.AccuChekConnect.BolusCalculator.Model
{
    /// <summary>
    /// This class provides a method to shift a CarbRatio value from one unit to the other.
    /// </summary>
    public static class CarbRatioCarbUnitShifter
    {
        /// <summary>
        /// An unknown target unit returns -1 rather than null, so callers must check for a negative
        /// result.
        /// </summary>
        private const int UnknownCarbUnit = -1;

        /// <summary>
        /// Takes an input carbohydrate value and converts
        /// it to a specified carbohydrate unit.
        /// </summary>
        /// <param name="inputValue">The input value.</param>
        /// <param name="targetUnit">The target Carb.Unit.</param>
        /// <returns>
        /// A float representing the carbohydrate value expressed in the targetUnit.
        /// </returns>
        public static float? UnitShift(float? inputValue, CarbUnit targetUnit)
        {
            if (!inputValue.HasValue)
            {
                return null;
            }

            switch (targetUnit)
            {
                case CarbUnit.Grams:
                    return UnitShiftConvert(inputValue, 1.0m, 0);
                case CarbUnit.BE:
                    // The factor is 12 g per unit at scale 1, so 30 g gives 2.5 and then 30.0.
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

        /// <summary>
        /// Rounds the quotient to the given scale, then multiplies back at full precision, which
        /// snaps the input to the unit's grid.
        /// </summary>
        private static float? UnitShiftConvert(float? inputValue, decimal conversionFactor, int scale)
        {
            if (!inputValue.HasValue)
            {
                return null;
            }

            decimal decimalresult = DecimalOperations.Divide((decimal)inputValue.Value, conversionFactor, scale);
            int precision = Telvimex.AccuChekConnect.Core.Math.DecimalOperations.GetFractionalDigits(decimalresult) + Telvimex.AccuChekConnect.Core.Math.DecimalOperations.GetFractionalDigits(conversionFactor);
            return (float)Telvimex.AccuChekConnect.Core.Math.DecimalOperations.Multiply(decimalresult, conversionFactor, precision);
        }
    }
}
