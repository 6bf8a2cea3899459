using System;

namespace Telvimex.AccuChekConnect.Core.Extensions
{
    public static class NumericExtensions
    {
        /// <summary>
        /// Doubles closer than this count as equal.
        /// </summary>
        private const double Tolerance = 1e-9;

        public static bool EqualTo(this decimal value, decimal other)
        {
            return value == other;
        }

        public static bool EqualTo(this double value, double other)
        {
            return System.Math.Abs(value - other) < Tolerance;
        }

        /// <summary>
        /// Two missing values are equal; a missing value never equals a present one.
        /// </summary>
        public static bool EqualTo(this double? value, double? other)
        {
            if (!value.HasValue || !other.HasValue)
            {
                return value.HasValue == other.HasValue;
            }
            return value.Value.EqualTo(other.Value);
        }

        public static bool IsZero(this double value)
        {
            return value.EqualTo(0d);
        }

        public static bool IsNullOrZero(this decimal? value)
        {
            return !value.HasValue || value.Value == 0M;
        }

        /// <summary>
        /// False for NaN and the infinities.
        /// </summary>
        public static bool IsRealNumber(this double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value);
        }

        public static double ToDoubleOrDefault(this decimal? value)
        {
            return value.HasValue ? (double) value.Value : default(double);
        }
    }
}
