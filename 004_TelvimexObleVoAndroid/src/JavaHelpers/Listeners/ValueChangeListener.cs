using System;

using Android.Widget;

using Java.Interop;

namespace Telvimex.ObleVo.Android.JavaHelpers.Listeners
{
    /// <summary>
    /// Listener class that contains <code>NumberPicker.OnValueChangedListener</code>.
    /// </summary>
    public class ValueChangeListener : Java.Lang.Object, NumberPicker.IOnValueChangeListener
    {
        /// <summary>
        /// Action to be invoked when <code>IOnValueChangeListener</code> is fired.
        /// </summary>
        private readonly Action<int> _onChanged;

        /// <summary>
        /// Creates a new instance of Number picker value change listener.
        /// </summary>
        /// <param name="onChanged">Callback for value changed.</param>
        /// <returns>Returns instance of <code>ValueChangeListener</code>.</returns>
        public static ValueChangeListener New(Action<int> onChanged)
        {
            // Construction goes through this factory because the constructor is private.
            return new ValueChangeListener(onChanged);
        }

        /// <summary>
        /// Initializes a new instance of the ValueChangeListener class
        /// </summary>
        /// <param name="onChanged">On changed.</param>
        private ValueChangeListener(Action<int> onChanged)
        {
            // The callback is stored as given; a null value fails only when the picker fires.
            this._onChanged = onChanged;
        }

        /// <inheritdoc />
        public void OnValueChange(NumberPicker picker, int oldVal, int newVal)
        {
            // Only the new value is forwarded; the old value and the picker are dropped, so
            // callers cannot tell which picker changed if one callback serves several.
            _onChanged(newVal);
        }
    }
}
