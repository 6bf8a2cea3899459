// Stand-in for android.widget.Toast: a shown toast is kept in a list the host can read (and clear).
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        static readonly object gate = new object();
        static readonly List<string> shown = new List<string>();

        public Toast(Context context)
        {
        }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(context) { Text = text, Duration = duration };
        }

        public static Toast MakeText(Context context, int resId, ToastLength duration)
        {
            return MakeText(context, context.Resources.GetString(resId), duration);
        }

        public string Text { get; private set; }

        public ToastLength Duration { get; set; }

        public View View { get; set; }

        public void SetText(string s)
        {
            Text = s;
        }

        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset)
        {
        }

        public void Show()
        {
            lock (gate)
            {
                shown.Add(Text ?? (View as TextView)?.Text);
            }
        }

        public void Cancel()
        {
        }

        /// <summary>Host hook: the texts of the toasts shown since the last call, which it clears.</summary>
        public static IList<string> TakeShown()
        {
            lock (gate)
            {
                var texts = new List<string>(shown);
                shown.Clear();
                return texts;
            }
        }
    }
}
