// Stand-in for android.widget pickers and bars (NumberPicker, DatePicker, TimePicker, ProgressBar, SeekBar):
// they keep their value within their bounds and raise their change callbacks when it changes.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class NumberPicker : LinearLayout
    {
        public interface IOnValueChangeListener
        {
            void OnValueChange(NumberPicker picker, int oldVal, int newVal);
        }

        public class ValueChangeEventArgs : EventArgs
        {
            public ValueChangeEventArgs(int oldVal, int newVal)
            {
                OldVal = oldVal;
                NewVal = newVal;
            }

            public int OldVal { get; }

            public int NewVal { get; }
        }

        int minValue;
        int maxValue;
        int value;
        IOnValueChangeListener listener;

        public NumberPicker(Context context)
            : base(context)
        {
        }

        public NumberPicker(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public int MinValue
        {
            get { return minValue; }
            // Any value is taken here, including a negative one. Android throws for a negative
            // minimum, and likewise for a negative maximum below.
            set
            {
                minValue = value;
                maxValue = Math.Max(maxValue, value);
                this.value = Math.Max(this.value, value);
            }
        }

        public int MaxValue
        {
            get { return maxValue; }
            set
            {
                maxValue = value;
                minValue = Math.Min(minValue, value);
                this.value = Math.Min(this.value, value);
            }
        }

        /// <summary>Set in code: kept within the bounds, no callback (as on Android).</summary>
        public int Value
        {
            get { return value; }
            set { this.value = Math.Max(minValue, Math.Min(maxValue, value)); }
        }

        public string[] DisplayedValues { get; set; }

        public bool WrapSelectorWheel { get; set; }

        public void SetOnValueChangedListener(IOnValueChangeListener onValueChangedListener)
        {
            listener = onValueChangedListener;
        }

        public event EventHandler<ValueChangeEventArgs> ValueChanged;

        /// <summary>Host hook: the user scrolls to a value: it is set and the change callbacks run.</summary>
        public void PickValue(int newValue)
        {
            var old = value;
            Value = newValue;
            if (old != value)
            {
                listener?.OnValueChange(this, old, value);
                ValueChanged?.Invoke(this, new ValueChangeEventArgs(old, value));
            }
        }

        public override string HostText
        {
            get { return DisplayedValues != null && value - minValue < DisplayedValues.Length ? DisplayedValues[value - minValue] : value.ToString(); }
        }
    }

    public class DatePicker : FrameLayout
    {
        public interface IOnDateChangedListener
        {
            void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth);
        }

        public class DateChangedEventArgs : EventArgs
        {
            public DateChangedEventArgs(int year, int monthOfYear, int dayOfMonth)
            {
                Year = year;
                MonthOfYear = monthOfYear;
                DayOfMonth = dayOfMonth;
            }

            public int Year { get; }

            public int MonthOfYear { get; }

            public int DayOfMonth { get; }
        }

        DateTime date = DateTime.Today;
        long minDate = MillisOf(new DateTime(1900, 1, 1));
        long maxDate = MillisOf(new DateTime(2100, 12, 31));
        IOnDateChangedListener listener;

        public DatePicker(Context context)
            : base(context)
        {
        }

        public DatePicker(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        static long MillisOf(DateTime day)
        {
            return (long)(day - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        static DateTime DayOf(long millis)
        {
            return new DateTime(1970, 1, 1).AddMilliseconds(millis).Date;
        }

        public int Year
        {
            get { return date.Year; }
        }

        /// <summary>The month, counted from 0 as in Java.</summary>
        public int Month
        {
            get { return date.Month - 1; }
        }

        public int DayOfMonth
        {
            get { return date.Day; }
        }

        public DateTime DateTime
        {
            get { return date; }
        }

        /// <summary>The earliest date, in milliseconds since 1970; the date is moved into the range.</summary>
        public long MinDate
        {
            get { return minDate; }
            set
            {
                minDate = value;
                Move(date);
            }
        }

        public long MaxDate
        {
            get { return maxDate; }
            set
            {
                maxDate = value;
                Move(date);
            }
        }

        public void Init(int year, int monthOfYear, int dayOfMonth, IOnDateChangedListener onDateChangedListener)
        {
            date = Clamp(new DateTime(year, monthOfYear + 1, dayOfMonth));
            listener = onDateChangedListener;
        }

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            Move(new DateTime(year, month + 1, dayOfMonth));
        }

        public void UpdateDate(DateTime date)
        {
            UpdateDate(date.Year, date.Month - 1, date.Day);
        }

        public event EventHandler<DateChangedEventArgs> DateChanged;

        DateTime Clamp(DateTime day)
        {
            var earliest = DayOf(minDate);
            var latest = DayOf(maxDate);
            return day < earliest ? earliest : day > latest ? latest : day;
        }

        /// <summary>Sets the date (within the range); a new date runs the change callbacks.</summary>
        void Move(DateTime day)
        {
            var clamped = Clamp(day.Date);
            if (clamped == date)
            {
                return;
            }
            date = clamped;
            listener?.OnDateChanged(this, Year, Month, DayOfMonth);
            DateChanged?.Invoke(this, new DateChangedEventArgs(Year, Month, DayOfMonth));
        }

        /// <summary>Host hook: the user picks a date (month from 1).</summary>
        public void PickDate(int year, int month, int day)
        {
            Move(new DateTime(year, month, day));
        }

        public override string HostText
        {
            get { return date.ToString("yyyy-MM-dd"); }
        }
    }

    public class TimePicker : FrameLayout
    {
        public interface IOnTimeChangedListener
        {
            void OnTimeChanged(TimePicker view, int hourOfDay, int minute);
        }

        public class TimeChangedEventArgs : EventArgs
        {
            public TimeChangedEventArgs(int hourOfDay, int minute)
            {
                HourOfDay = hourOfDay;
                Minute = minute;
            }

            public int HourOfDay { get; }

            public int Minute { get; }
        }

        int hour = DateTime.Now.Hour;
        int minute = DateTime.Now.Minute;
        IOnTimeChangedListener listener;

        public TimePicker(Context context)
            : base(context)
        {
        }

        public TimePicker(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public int Hour
        {
            get { return hour; }
            set { Change(value, minute); }
        }

        public int Minute
        {
            get { return minute; }
            set { Change(hour, value); }
        }

        /// <summary>
        /// Starts false here. Android starts from the device's 12- or 24-hour setting.
        /// </summary>
        public bool Is24HourView { get; private set; }

        public void SetIs24HourView(bool is24HourView)
        {
            Is24HourView = is24HourView;
        }

        public void SetOnTimeChangedListener(IOnTimeChangedListener onTimeChangedListener)
        {
            listener = onTimeChangedListener;
        }

        public event EventHandler<TimeChangedEventArgs> TimeChanged;

        /// <summary>
        /// Stores the hour and minute as given, with no range check. Android constrains the hour to
        /// 0..23 and the minute to 0..59.
        /// </summary>
        void Change(int newHour, int newMinute)
        {
            if (newHour == hour && newMinute == minute)
            {
                return;
            }
            hour = newHour;
            minute = newMinute;
            listener?.OnTimeChanged(this, hour, minute);
            TimeChanged?.Invoke(this, new TimeChangedEventArgs(hour, minute));
        }

        /// <summary>Host hook: the user picks a time.</summary>
        public void PickTime(int hourOfDay, int minuteOfHour)
        {
            Change(hourOfDay, minuteOfHour);
        }

        public override string HostText
        {
            get { return hour.ToString("00") + ":" + minute.ToString("00"); }
        }
    }

    public class ProgressBar : View
    {
        int progress;
        int max = 100;

        public ProgressBar(Context context)
            : base(context)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Indeterminate = attrs?.GetAttributeBooleanValue(XmlAttributeSet.AndroidNamespace, "indeterminate", false) ?? false;
        }

        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs)
        {
        }

        public bool Indeterminate { get; set; }

        public int Max
        {
            get { return max; }
            set
            {
                max = Math.Max(0, value);
                if (progress > max)
                {
                    SetProgress(max, false);
                }
            }
        }

        public int Progress
        {
            get { return progress; }
            set { SetProgress(value, false); }
        }

        /// <summary>Sets the progress within 0..Max; a change reaches OnProgressRefresh.</summary>
        protected void SetProgress(int value, bool fromUser)
        {
            // This applies even while Indeterminate is set. Android ignores progress changes in
            // indeterminate mode.
            var clamped = Math.Max(0, Math.Min(max, value));
            if (clamped == progress)
            {
                return;
            }
            progress = clamped;
            OnProgressRefresh(progress, fromUser);
        }

        internal virtual void OnProgressRefresh(int progress, bool fromUser)
        {
        }
    }

    public abstract class AbsSeekBar : ProgressBar
    {
        protected AbsSeekBar(Context context)
            : base(context)
        {
        }

        protected AbsSeekBar(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public class SeekBar : AbsSeekBar
    {
        public interface IOnSeekBarChangeListener
        {
            void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser);
            void OnStartTrackingTouch(SeekBar seekBar);
            void OnStopTrackingTouch(SeekBar seekBar);
        }

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser)
            {
                SeekBar = seekBar;
                Progress = progress;
                FromUser = fromUser;
            }

            public SeekBar SeekBar { get; }

            public int Progress { get; }

            public bool FromUser { get; }
        }

        IOnSeekBarChangeListener listener;

        public SeekBar(Context context)
            : base(context)
        {
        }

        public SeekBar(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        public void SetOnSeekBarChangeListener(IOnSeekBarChangeListener l)
        {
            listener = l;
        }

        internal override void OnProgressRefresh(int progress, bool fromUser)
        {
            listener?.OnProgressChanged(this, progress, fromUser);
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, progress, fromUser));
        }

        /// <summary>Host hook: the user drags the bar to a value.</summary>
        public void Drag(int value)
        {
            listener?.OnStartTrackingTouch(this);
            SetProgress(value, true);
            listener?.OnStopTrackingTouch(this);
        }

        public override string HostText
        {
            get { return Progress + "/" + Max; }
        }
    }
}
