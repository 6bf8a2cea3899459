using System;
using Android.Widget;
using Java.Interop;
using Telvimex.AccuChekConnect.Core;

namespace Telvimex.ObleVo.Android.JavaHelpers.Listeners
{
    /// <summary>
    /// Class representing <code>DatePicker.OnDateChangedListener</code>
    /// </summary>
    public class DatePickerListener : Java.Lang.Object, DatePicker.IOnDateChangedListener
    {
        /// <summary>
        /// Action to be invoked on change of date.
        /// </summary>
        private Action<DateTimeWrapper> _onClick;

        /// <summary>
        /// Creates new instance of the class.
        /// </summary>
        /// <param name="onClick">Callback for date changed.</param>
        /// <returns>Returns new instance of <code>DatePickerListener</code>.</returns>
        public static DatePickerListener New(Action<DateTimeWrapper> onClick)
        {
            // Factory kept as the only way to build the listener, since the constructor is
            // private.
            return new DatePickerListener(onClick);
        }

        /// <summary>
        /// Initializes a new instance of the DatePickerListener class
        /// </summary>
        /// <param name="onClick">On click.</param>
        private DatePickerListener(Action<DateTimeWrapper> onClick)
        {
            // No null check is made here; a null callback surfaces only when the picker first
            // reports a change.
            this._onClick = onClick;
        }

        /// <summary>
        /// Implemented explicitly, so the handler is reachable only through the listener interface
        /// and not as a public member of this class.
        /// </summary>
        void DatePicker.IOnDateChangedListener.OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Android reports the month zero-based (January is 0), so one is added before
            // wrapping; a picker set to 15 March arrives as monthOfYear 2 and becomes month 3.
            _onClick(new DateTimeWrapper(year, monthOfYear + 1, dayOfMonth));
        }
    }
}
