/*
 * A time picker dialog that follows the hour and minute as the user changes them and can refuse to
 * close while an optional validity check fails. Dismiss only goes through if the dialog was
 * cancelled, if no check was given, or if the check returns true. Back and the negative button set
 * the cancel flag before closing, so cancelling always works.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Telvimex.AccuChekConnect.Core;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    public class AndroidTimePickerDialog : TimePickerDialog
    {
        private readonly Func<bool> _isTimeValid;

        private int _hour;
        private int _minute;
        private bool _wasCanceled;

        public Time Time
        {
            get { return new Time(_hour, _minute); }
        }

        /// <summary>
        /// On Lollipop and later a fixed resource value is passed as the theme argument, otherwise
        /// 0; the 24-hour mode follows the device setting.
        /// </summary>
        public AndroidTimePickerDialog(Context context, Time initialTime, Action<Time> saveSetter, Func<bool> isTimeValid = null)
            : base(context, Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop ? 16974393 : 0, (_, timeArgs) => saveSetter(new Time(timeArgs.HourOfDay, timeArgs.Minute)), initialTime.Hours, initialTime.Minutes, global::Android.Text.Format.DateFormat.Is24HourFormat(context))
        {
            _isTimeValid = isTimeValid;
            _hour = initialTime.Hours;
            _minute = initialTime.Minutes;
        }

        public override void OnTimeChanged(global::Android.Widget.TimePicker view, int hourOfDay, int minute)
        {
            base.OnTimeChanged(view, hourOfDay, minute);
            _hour = hourOfDay;
            _minute = minute;
        }

        public override void Dismiss()
        {
            if (_wasCanceled || _isTimeValid == null || _isTimeValid())
            {
                base.Dismiss();
            }
        }

        public override void OnBackPressed()
        {
            _wasCanceled = true;
            base.OnBackPressed();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // This is wired after base.OnCreate, which is the point where the negative button can
            // be fetched.
            this.GetButton((int)DialogButtonType.Negative).Click += (o, e) =>
            {
                _wasCanceled = true;
                Cancel();
            };
        }
    }
}
