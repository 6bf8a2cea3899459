// Stand-in for android.text.method key listeners: a key listener says which characters
// an edit field accepts when text is typed into it.
namespace Android.Text.Method
{
    public interface IKeyListener
    {
        InputTypes InputType { get; }

        /// <summary>True when the character may be typed.</summary>
        bool Accepts(char c);
    }

    public class DigitsKeyListener : Java.Lang.Object, IKeyListener
    {
        readonly string accepted;

        DigitsKeyListener(string accepted)
        {
            this.accepted = accepted;
        }

        public static DigitsKeyListener GetInstance(string accepted)
        {
            return new DigitsKeyListener(accepted);
        }

        public static DigitsKeyListener GetInstance(bool sign, bool @decimal)
        {
            return new DigitsKeyListener("0123456789" + (sign ? "-+" : "") + (@decimal ? "." : ""));
        }

        public InputTypes InputType
        {
            get { return InputTypes.ClassNumber; }
        }

        public bool Accepts(char c)
        {
            return accepted.IndexOf(c) >= 0;
        }
    }
}
