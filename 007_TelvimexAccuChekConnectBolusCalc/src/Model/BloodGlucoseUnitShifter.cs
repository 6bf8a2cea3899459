using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Math;

namespace Telvimex.AccuChekConnect.BolusCalculator.Model
{
    /// <summary>
    /// This class provides a method to shift a BG value from one unit to the other.
    /// 
    /// It is not intended for any code outside of the Model tree of classes to make use
    /// of this class. Should this assumption be wrong, this class would have to move to
    /// a more global location.
    /// </summary>
    public static class BloodGlucoseUnitShifter
    {
        /// <summary>
        /// Takes an input Blood Glucose concentration value and converts
        /// it to a specified blood glucose unit.
        /// </summary>
        /// <param name="inputValue">The input value.</param>
        /// <param name="targetUnit">The target unit.</param>
        /// <returns>
        /// A float representing the blood glucose concentration expressed in the targetUnit.
        /// </returns>
        /// <remarks>
        /// Constant conversion factor mg/dL = 18.02 (mEq/L)
        /// </remarks>
        public static float? UnitShift(float? inputValue, BloodGlucoseUnit targetUnit)
        {
            // A null input returns null for every target unit.
            if (!inputValue.HasValue)
            {
                return null;
            }

            // default is to return the value in mg/dL
            switch (targetUnit)
            {
                case BloodGlucoseUnit.MilligramsPerDeciliter:
                    return inputValue;
                case BloodGlucoseUnit.MillimolesPerLiter:
                    // convert from default
                    decimal decimalresult = DecimalOperations.Divide((decimal)inputValue.Value, 18.02m, 1);
                    // The product keeps every digit: the one-digit quotient plus the two digits of
                    // 18.02 gives up to three fractional digits.
                    int precision = Telvimex.AccuChekConnect.Core.Math.DecimalOperations.GetFractionalDigits(decimalresult) + Telvimex.AccuChekConnect.Core.Math.DecimalOperations.GetFractionalDigits(18.02m);
                    return (float)Telvimex.AccuChekConnect.Core.Math.DecimalOperations.Multiply(decimalresult, 18.02m, precision);

                // Any other unit gives null, which callers cannot tell apart from a null input.
                default:
                    // return a bogus value
                    return null;
            }
        }

        /// <summary>
        /// Its body is the same as UnitShift, so both must be changed together.
        /// </summary>
        public static float? UnitShiftD(float? inputValue, BloodGlucoseUnit targetUnit)
        {
            if (!inputValue.HasValue)
            {
                return null;
            }

            // default is to return the value in mg/dL
            switch (targetUnit)
            {
                case BloodGlucoseUnit.MilligramsPerDeciliter:
                    return inputValue;
                case BloodGlucoseUnit.MillimolesPerLiter:
                    // convert from default
                    decimal decimalresult = DecimalOperations.Divide((decimal)inputValue.Value, 18.02m, 1);
                    int precision = Telvimex.AccuChekConnect.Core.Math.DecimalOperations.GetFractionalDigits(decimalresult) + Telvimex.AccuChekConnect.Core.Math.DecimalOperations.GetFractionalDigits(18.02m);
                    return (float)Telvimex.AccuChekConnect.Core.Math.DecimalOperations.Multiply(decimalresult, 18.02m, precision);

                default:
                    // return a bogus value
                    return null;
            }
        }
    }
}
