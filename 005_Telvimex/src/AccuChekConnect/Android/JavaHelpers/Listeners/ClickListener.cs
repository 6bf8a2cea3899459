/*
 * Adapts a .NET delegate to Android's click listener interface; the static New is the only way to
 * make one, and each click passes the clicked view to the action.
 */
using System;
using Android.Views;

namespace Telvimex.AccuChekConnect.Android.JavaHelpers.Listeners
{
    /// <summary>
    /// <code>View.OnClickListener</code> that calls the given action.
    /// </summary>
    public class ClickListener : Java.Lang.Object, View.IOnClickListener
    {
        private readonly Action<View> _onClick;

        public static ClickListener New(Action<View> onClick)
        {
            return new ClickListener(onClick);
        }

        private ClickListener(Action<View> onClick)
        {
            _onClick = onClick;
        }

        public void OnClick(View v)
        {
            _onClick(v);
        }
    }
}
