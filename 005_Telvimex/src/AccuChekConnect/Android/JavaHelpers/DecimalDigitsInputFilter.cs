using System.Text.RegularExpressions;
using Android.Text;
using Java.Lang;

namespace Telvimex.AccuChekConnect.Android.JavaHelpers
{
    /// <summary>
    /// Input filter for a decimal number: rejects an edit after which the field would hold more
    /// digits before or after the separator (point or comma) than allowed.
    /// </summary>
    public class DecimalDigitsInputFilter : Object, IInputFilter
    {
        private readonly Regex _pattern;

        public DecimalDigitsInputFilter(int digitsBeforeDecimal, int digitsAfterDecimal)
        {
            _pattern = new Regex("^[0-9]{0," + digitsBeforeDecimal + "}([.,][0-9]{0," + digitsAfterDecimal + "})?$");
        }

        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            var current = dest.ToString();
            var result = current.Substring(0, dstart) + source.ToString().Substring(start, end - start) + current.Substring(dend);
            // Null keeps the edit as typed; an empty text drops it.
            return _pattern.IsMatch(result) ? null : new SpannableString(string.Empty);
        }
    }
}
