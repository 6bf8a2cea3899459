using System;
using Android.Views;

namespace Telvimex.AccuChekConnect.Android.JavaHelpers.Listeners
{
    /// <summary>
    /// <code>View.OnLayoutChangeListener</code> that calls the given action whenever the view is
    /// laid out again.
    /// </summary>
    public class OnLayoutChangeListener : Java.Lang.Object, View.IOnLayoutChangeListener
    {
        private readonly Action _onLayoutChange;

        public OnLayoutChangeListener(Action onLayoutChange)
        {
            _onLayoutChange = onLayoutChange;
        }

        public void OnLayoutChange(View v, int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom)
        {
            _onLayoutChange();
        }
    }
}
