/*
 * Wraps the platform date picker dialog so callers work with DateTimeWrapper, whose months run
 * from 1, while the platform picker counts months from 0. The second constructor also limits the
 * dates that can be picked.
 */
using System;
using Android.App;
using Android.Content;
using Telvimex.AccuChekConnect.Core;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    public class AndroidDatePickerDialog : DatePickerDialog
    {
        /// <summary>
        /// The month is shifted in both directions: an initial March (3) goes to the picker as 2,
        /// and a picked month of 2 comes back to saveSetter as 3.
        /// </summary>
        public AndroidDatePickerDialog(Context context, DateTimeWrapper initialDate, Action<DateTimeWrapper> saveSetter)
            : base(context, (_, dateArgs) => saveSetter(new DateTimeWrapper(dateArgs.Year, dateArgs.Month + 1, dateArgs.DayOfMonth)), initialDate.Year, initialDate.Month - 1, initialDate.DayOfMonth) { }

        public AndroidDatePickerDialog(Context context, DateTimeWrapper minimumDate, DateTimeWrapper maximumDate, DateTimeWrapper initialDate, Action<DateTimeWrapper> saveSetter)
            : this(context, initialDate, saveSetter)
        {
            this.DatePicker.MinDate = minimumDate.TimeInMillisSinceJan1970;
            this.DatePicker.MaxDate = maximumDate.TimeInMillisSinceJan1970;
        }
    }
}
