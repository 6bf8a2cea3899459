namespace Telvimex.AccuChekConnect.Core.Extensions
{
    /// <summary>
    /// Reads a number the user typed, in the current culture; text that is no number gives null.
    /// </summary>
    public static class StringNumberExtensions
    {
        public static double? ToDoubleOrDefault(this string value)
        {
            double result;
            return double.TryParse(value, out result) ? result : (double?)null;
        }
    }
}
