using System;

namespace Telvimex.AccuChekConnect.Core.Math
{
    /// <summary>
    /// Decimal arithmetic with explicit rounding, used for unit conversions and for showing values
    /// with as many decimal places as they really have.
    /// </summary>
    public static class DecimalOperations
    {
        /// <summary>
        /// The quotient rounded to the given number of decimal places, halves away from zero.
        /// </summary>
        public static decimal Divide(decimal dividend, decimal divisor, int decimalPlaces)
        {
            return System.Math.Round(dividend / divisor, decimalPlaces, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// The product rounded to the given number of decimal places, halves away from zero.
        /// </summary>
        public static decimal Multiply(decimal left, decimal right, int decimalPlaces)
        {
            return System.Math.Round(left * right, decimalPlaces, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Digits after the decimal point, trailing zeros not counted: 18.02 gives 2, 1.50 gives 1,
        /// 7 gives 0.
        /// </summary>
        public static int GetFractionalDigits(decimal value)
        {
            // Dividing by 1.0...0 strips the trailing zeros from the scale.
            var normalized = value / 1.000000000000000000000000000000000m;
            return (decimal.GetBits(normalized)[3] >> 16) & 0xFF;
        }
    }
}
