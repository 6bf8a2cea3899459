namespace Telvimex.AccuChekConnect.Core.Extensions
{
    /// <summary>
    /// The float and decimal forms of the NumericExtensions checks, which the presentation calls
    /// on the advisor's float values and on stored decimal doses.
    /// </summary>
    public static class SingleAndDecimalExtensions
    {
        public static bool IsZero(this float value)
        {
            return ((double) value).IsZero();
        }

        public static bool IsZero(this decimal value)
        {
            return value == 0M;
        }

        /// <summary>
        /// False for NaN and the infinities.
        /// </summary>
        public static bool IsRealNumber(this float value)
        {
            return !float.IsNaN(value) && !float.IsInfinity(value);
        }
    }
}
