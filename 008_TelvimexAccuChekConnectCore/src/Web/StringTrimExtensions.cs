namespace Telvimex.AccuChekConnect.Core.Web
{
    /// <summary>
    /// Shortens text to the length a web field takes.
    /// </summary>
    public static class StringTrimExtensions
    {
        /// <summary>
        /// Keeps at most the first charCount characters; shorter text and null come back as they
        /// are.
        /// </summary>
        public static string TrimToCharCount(this string value, int charCount)
        {
            return value == null || value.Length <= charCount ? value : value.Substring(0, charCount);
        }
    }
}
