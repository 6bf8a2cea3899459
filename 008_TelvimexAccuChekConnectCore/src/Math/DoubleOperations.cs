using System.Globalization;

namespace Telvimex.AccuChekConnect.Core.Math
{
    /// <summary>
    /// Formatting of double values for the statistics screens and reports.
    /// </summary>
    public static class DoubleOperations
    {
        /// <summary>
        /// The value rounded to one decimal place, always with a point and one digit after it, so
        /// zero (and anything that rounds to it) gives "0.0".
        /// </summary>
        public static string DoubleToOneDecimalString(this double value)
        {
            return value.ToString("0.0", CultureInfo.InvariantCulture);
        }
    }
}
