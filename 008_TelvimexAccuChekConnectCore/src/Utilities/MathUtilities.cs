namespace Telvimex.AccuChekConnect.Core.Utilities
{
    using Telvimex.AccuChekConnect.Core.Extensions;
    using System;

    public class MathUtilities
    {
        /// <summary>
        /// Is the given value within a range, using double range bounds.
        /// </summary>
        public static bool IsValueInRange(double value, double min, double max)
        {
            return value >= min && value <= max;
        }

        /// <summary>
        /// Is the given value within a range, using int range bounds.
        /// </summary>
        public static bool IsValueInRange(double value, int min, int max)
        {
            return value >= min && value <= max;
        }

        /// <summary>
        /// Returns true if the value is within the range, using a ratio value.
        /// </summary>
        public static bool IsRatioInRange(double units, double value, double min, double max)
        {
            //if value, min or max is 0, return false.
            if (value.IsZero() || min.IsZero() || max.IsZero())
            {
                // Guards the divisions below against division by zero.
                return false;
            }

            double ratio = units / value;
            // Bounds are inverted, so min is the upper limit of the ratio; units 10, value 5, min
            // 1, max 4 gives 2, which is above 1/min of 1, so false.
            return ratio.CompareTo(1d / min) <= 0 && ratio.CompareTo(1d / max) >= 0;
        }

        public static bool IsDoubleNullNanOrZero(double? dbl)
        {
            // Is it null?
            if (dbl == null || double.IsNaN((double)dbl))
                return true;

            // Is it zero?
            if (((double)dbl).CompareTo(0d) == 0)
                return true;

            return false;

        }
    }
}
