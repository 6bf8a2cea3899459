// Stand-in for android.view.inputmethod.InputMethodManager: keeps whether the soft keyboard is shown and
// for which view; no keyboard appears.
using Android.OS;

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2,
    }

    public enum ShowFlags
    {
        Implicit = 1,
        Forced = 2,
    }

    public enum ImeAction
    {
        ImeNull = 0,
        None = 1,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6,
        Previous = 7,
    }

    public class InputMethodManager : Java.Lang.Object
    {
        /// <summary>The view the keyboard is shown for, or null when it is hidden.</summary>
        public View KeyboardTarget { get; private set; }

        public bool IsActive
        {
            get { return KeyboardTarget != null; }
        }

        public bool ShowSoftInput(View view, ShowFlags flags)
        {
            KeyboardTarget = view;
            return view != null;
        }

        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            bool shown = KeyboardTarget != null;
            KeyboardTarget = null;
            return shown;
        }
    }
}
