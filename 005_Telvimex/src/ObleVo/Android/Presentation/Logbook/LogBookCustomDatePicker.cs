/*
 * Dialog-themed activity that lets the user pick a logbook date range with two date pickers and
 * returns that range to the caller. The pickers start at the diary start and end dates from the
 * user settings. They are bounded by the oldest and latest entry times passed in the intent,
 * widened to whole days. Each picker constrains the other: changing the start raises the end
 * picker's minimum, and changing the end lowers the start picker's maximum. The button returns Ok
 * with both dates as binary DateTime values, the end moved to the last millisecond of its day.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Autofac;
using Telvimex.ObleVo.Android.JavaHelpers.Listeners;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.ObleVo.Localization.App;

namespace Telvimex.ObleVo.Android.Presentation.Logbook
{

    [Activity(ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden,
           Theme = "@android:style/Theme.Holo.Light.Dialog")]
    public class LogBookCustomDatePicker : ActivityBase
    {
        private TextView _startDateTextView;
        private TextView _endDateTextView;
        private DatePicker _startPicker;
        private DatePicker _endPicker;
		private Button _setButton;

        /// <summary>
        /// Public request code for starting this activity for a result.
        /// </summary>
        public const int LogBookCustomPickerReqCode = 2;

        protected override bool HasActionBarBackButton
        {
            get
            {
                return false;
            }
        }
        protected override string LabelTitle
        {
            get
            {
                return AppResources.ReportsLogbookTitle;
            }
        }

        protected override MenuViewModel GetMenuItems()
        {
            return MenuHelper.MenuIrrelevant();
        }

        /// <summary>
        /// This screen has no view model; it reads user settings and intent extras directly.
        /// </summary>
        protected override System.ComponentModel.INotifyPropertyChanged GetViewModel()
        {
            return null;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var userSettings = ContainerScope.Resolve<IUserSettings>();

            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.LogBookCustomDatePicker);
            _startDateTextView = FindViewById<TextView>(Resource.Id.logBookCustomDatePickerStartTextView);
            _startDateTextView.Text = AppResources.BgTrendCustomDateEnterStart;
            _endDateTextView = FindViewById<TextView>(Resource.Id.logBookCustomDatePickerEndTextView);
            _endDateTextView.Text = AppResources.BgTrendCustomDateEnterEnd;

            _startPicker = FindViewById<DatePicker>(Resource.Id.logBookCustomDatePickerStartPicker);

            _endPicker = FindViewById<DatePicker>(Resource.Id.logBookCustomDatePickerEndPicker);

            var startTime = userSettings.DiaryStartDate;
            var endTime = userSettings.DiaryEndDate;

            // The Android picker takes zero-based months, so a start date in March (month 3) is
            // passed as 2.
            _startPicker.Init(startTime.Year, (startTime.Month - 1), startTime.DayOfMonth, DatePickerListener.New(dt => _endPicker.MinDate = dt.TimeInMillisSinceJan1970));

            // The latest entry bounds the pickers from above and the oldest from below. Reading 0
            // is the value used when the extra is missing.
            var latestTime = Intent.GetLongExtra("LogBookLatestEntryExtra", 0);
            var oldestTime = Intent.GetLongExtra("LogBookOldestEntryExtra", 0);

            // Both limits become whole-day bounds. The minimum becomes midnight of the oldest
            // entry's day, and the maximum the last millisecond of the latest entry's day.
            var maxTimeSingleDay = latestTime;
            var minTimeSingleDay = oldestTime;

            // If both extras hold the same instant, for example both are 0, the range is the
            // single day that contains it.
            if (maxTimeSingleDay == minTimeSingleDay)
            {
                // Milliseconds are turned into ticks (10,000 per millisecond) and offset by the
                // local epoch's ticks. For example, 86,400,000 ms becomes 864,000,000,000 ticks,
                // one day after that epoch.
                var dtWrapper = new DateTime(minTimeSingleDay * 10000L + DateTimeWrapper.LocalEpoch.ZonedDateTime.Ticks);
                minTimeSingleDay = new DateTimeWrapper(dtWrapper.Year, dtWrapper.Month, dtWrapper.Day).TimeInMillisSinceJan1970;
                maxTimeSingleDay = new DateTimeWrapper(dtWrapper.Year, dtWrapper.Month, dtWrapper.Day).AddDays(1).Subtract(TimeSpan.FromMilliseconds(1)).TimeInMillisSinceJan1970;
            }
            else
            {
                var minDtWrapper = new DateTime(minTimeSingleDay * 10000L + DateTimeWrapper.LocalEpoch.ZonedDateTime.Ticks);
                var maxDtWrapper = new DateTime(maxTimeSingleDay * 10000L + DateTimeWrapper.LocalEpoch.ZonedDateTime.Ticks);
                minTimeSingleDay = new DateTimeWrapper(minDtWrapper.Year, minDtWrapper.Month, minDtWrapper.Day).TimeInMillisSinceJan1970;
                maxTimeSingleDay = new DateTimeWrapper(maxDtWrapper.Year, maxDtWrapper.Month, maxDtWrapper.Day).AddDays(1).Subtract(TimeSpan.FromMilliseconds(1)).TimeInMillisSinceJan1970;
            }

            // These limits are set before the end picker is initialized. After that, the listeners
            // tighten them as the user changes either date.
            _startPicker.MaxDate = maxTimeSingleDay;
            _startPicker.MinDate = minTimeSingleDay;
            _endPicker.Init(endTime.Year, (endTime.Month - 1), endTime.DayOfMonth, DatePickerListener.New(dt => _startPicker.MaxDate = dt.TimeInMillisSinceJan1970));
            _endPicker.MaxDate = maxTimeSingleDay;
            _endPicker.MinDate = minTimeSingleDay;

            _setButton = FindViewById<Button>(Resource.Id.logBookCustomDatePickerButton);
            _setButton.Text = AppResources.BgTrendCustomDateSet;
            _setButton.SetMinHeight(275);
            _setButton.SetMinLines(2);
            _setButton.Click += (_, __) =>
            {
                Intent data = new Intent();
                // ToBinary stores the DateTime kind together with the ticks, so the receiver can
                // restore the value with DateTime.FromBinary.
                data.PutExtra("LogBookDateRangeStartExtra", _startPicker.DateTime.ToBinary());
                // If the picker's date is at midnight, adding a day and taking off a millisecond
                // gives 23:59:59.999 of the chosen end day, so that whole day falls inside the
                // range.
                data.PutExtra("LogBookDateRangeEndExtra", _endPicker.DateTime.AddDays(1).AddMilliseconds(-1).ToBinary());
                SetResult(resultCode:Result.Ok, data:data);
                Finish();
            };
        }
    }
}
