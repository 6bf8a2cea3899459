using System;
using Android.Views;

namespace Telvimex.AccuChekConnect.Android.JavaHelpers.Listeners
{
    /// <summary>
    /// <code>View.OnLongClickListener</code> that calls the given function; its result tells
    /// whether the long click was consumed.
    /// </summary>
    public class LongClickListener : Java.Lang.Object, View.IOnLongClickListener
    {
        private readonly Func<View, bool> _onLongClick;

        public static LongClickListener New(Func<View, bool> onLongClick)
        {
            return new LongClickListener(onLongClick);
        }

        private LongClickListener(Func<View, bool> onLongClick)
        {
            _onLongClick = onLongClick;
        }

        public bool OnLongClick(View v)
        {
            return _onLongClick(v);
        }
    }
}
