using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Telvimex.AccuChekConnect.Android.Platform;
using Android.Widget;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    public static class ActivityExt
    {
        /// <summary>
        /// Will perform the hide keyboard operation using the view's WindowToken to determine which view currently has focus otherwise the view will be in a indeterminate state.
        /// </summary>
        /// <param name="activity">Activity.</param>
        /// <param name="view">View.</param>
        public static void HideKeyboard(this Activity activity, View view)
        {
            // The window token only says which window to close the keyboard for; any view attached
            // to it will do.
            InputMethodManager inputMethodManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
            inputMethodManager.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
        }

        public static void PerformAdditionalKeyboardHideIfKeyboardIsProprietary(this Activity activity, params EditText[] views)
        {
            foreach(var view in views)
            {
                // This check is repeated for every view; when it is false no handler is attached.
                if(ApplicationMetadata.IsInputMethodProprietary(activity.ContentResolver))
                {
                    // Each call adds another handler, so calling it again for the same view makes
                    // the keyboard hide run more than once.
                    view.EditorAction += (_, __) => HideKeyboard(activity, view);
                }
            }
        }
    }
}
