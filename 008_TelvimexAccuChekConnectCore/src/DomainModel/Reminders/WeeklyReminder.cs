/*
 * A user-configured reminder that fires once at a configured time or repeats at that time on
 * chosen weekdays, with an optional end date and snooze, vibration, tone and display settings; the
 * fields marked JsonProperty are the ones Json.NET serializes. NextReminder rejects disabled,
 * unconfigured or expired reminders and otherwise asks FindNextReminder for the next time after
 * now. Chosen weekdays are a seven-slot array looked up by DayOfWeek value, and the lookups adjust
 * for the configured time's weekday differing from the candidate's by one day.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Reminders
{
    [JsonObject(MemberSerialization.OptIn)]
    public class WeeklyReminder : IReminder
    {
        /// <summary>
        /// Subtype value meaning none; GetDisplayTitle shows Type instead.
        /// </summary>
        public static string EmDash = '—'.ToString();

        /// <summary>
        /// Upper bound used by CanSnooze: with snooze enabled, a count of 0 or 1 may snooze and a
        /// count of 2 may not.
        /// </summary>
        private const int SnoozeLimit = 2;
        [JsonProperty]
        private DateTimeWrapper _configuredTime;
        /// <summary>
        /// One flag per weekday, indexed by the DayOfWeek values that FindNextReminder and
        /// GetWrappedRecurrenceDays use.
        /// </summary>
        [JsonProperty]
        private bool[] _chosenDays = new bool[7];
        [JsonProperty]
        private bool _isEnabled = true;
        [JsonProperty]
        private DateTimeWrapper _endDate;
        [JsonProperty]
        private string _name;
        [JsonProperty]
        private bool _snoozeEnabled;
        [JsonProperty]
        private string _type;
        [JsonProperty]
        private string _subtype;
        [JsonProperty]
        private int _id;
        [JsonProperty]
        private bool _vibrationEnabled;
        [JsonProperty]
        private string _toneUriString;
        [JsonProperty]
        private bool _isRepeating;
        [JsonProperty]
        private int _snoozeCount;
        
        public WeeklyReminder()
        { }

        public DateTimeWrapper GetTimestamp()
        {
            return _configuredTime;
        }

        public void SetTimestamp(DateTimeWrapper timestamp)
        {
            SetConfiguredTime(timestamp);
        }

        public virtual void SetConfiguredTime(DateTimeWrapper configurationTime)
        {
            _configuredTime = configurationTime;
        }

        public virtual DateTimeWrapper GetConfiguredTime()
        {
            return _configuredTime;
        }

        public void SetEndDate(DateTimeWrapper stop)
        {
            _endDate = stop;
        }

        /// <summary>
        /// The end date is checked both against now and against the found candidate, so an
        /// occurrence after the end date yields null even while now is still before it.
        /// </summary>
        public DateTimeWrapper NextReminder(DateTimeWrapper now)
        {
            Telvimex.Logging.Logger.Log<WeeklyReminder>("nextReminder: " + UIDateTimeFormatter.DateTimeWrapperToUnifiedString(now));
            if (_configuredTime == null || !_isEnabled)
            {
                Telvimex.Logging.Logger.Log<WeeklyReminder>("Unconfigured, return null");
                return null;
            }

            if (IsInvalid(now))
            {
                Telvimex.Logging.Logger.Log<WeeklyReminder>("initially invalid, return null");
                return null;
            }

            DateTimeWrapper candidate = FindNextReminder(now);
            if (candidate == null || IsInvalid(candidate))
            {
                return null;
            }
            return candidate;
        }

        /// <summary>
        /// The weekday offset is taken from the CopyCalendar result before any day is added, and
        /// that offset is applied to every probed weekday.
        /// </summary>
        private DateTimeWrapper FindNextReminder(DateTimeWrapper now)
        {
            var nextOccurence = DateTimeUtilities.CopyCalendar(_configuredTime, now);

            int dayOfWeekOffset = GetRecurrenceWeekdayOffset(_configuredTime, nextOccurence);
            // One-shot reminders, and repeating ones with no day chosen, fire only when the
            // candidate is still ahead of now.
            if (!_isRepeating || AreWeekdaysEmpty())
            {
                if (nextOccurence.After(now))
                {
                    Telvimex.Logging.Logger.Log<WeeklyReminder>("non-repeating - next is after now");
                    return nextOccurence;
                }
                Telvimex.Logging.Logger.Log<WeeklyReminder>("non-repeating - next is before now, no reminder");
                return null;
            }
            // A past candidate moves to today's date and keeps its time of day, so probing starts
            // today rather than on an older date.
            if (nextOccurence.Before(now))
            {
                nextOccurence = nextOccurence.Mutate(now.Year, now.Month, now.DayOfMonth, null, null, null, null);
            }

            Logger.Log<WeeklyReminder>("Repeating");
            Logger.Log<WeeklyReminder>("starting from an aproximation of now" + UIDateTimeFormatter.DateTimeWrapperToUnifiedString(nextOccurence));
            // Probes today and the next six days, shifting each weekday by the offset before
            // checking the chosen days. If no day matches after now, the loop ends with the
            // candidate seven days ahead and that value is returned.
            for (int probe = 0; probe < 7; probe++)
            {
                int weekday = nextOccurence.DayOfWeek;
                Logger.Log<WeeklyReminder>("Testing weekday " + weekday);
                if (IsRecurrenceOnWeekday(weekday + dayOfWeekOffset) && nextOccurence.After(now))
                {
                    Logger.Log<WeeklyReminder>("Matched! " + UIDateTimeFormatter.DateTimeWrapperToUnifiedString(nextOccurence));
                    break;
                }
                nextOccurence = nextOccurence.Add(TimeSpan.FromDays(1));
                Logger.Log<WeeklyReminder>("Didn't Match ... " + UIDateTimeFormatter.DateTimeWrapperToUnifiedString(nextOccurence));
            }

            return nextOccurence;
        }

        /// <summary>
        /// Without an end date no time is invalid.
        /// </summary>
        private bool IsInvalid(DateTimeWrapper time)
        {
            if (_endDate == null)
            {
                return false;
            }
            return time.After(_endDate);
        }

        /// <summary>
        /// Wraps once and then bounds-checks, so a null array or an index still out of range after
        /// one wrap gives false instead of throwing.
        /// </summary>
        private bool IsRecurrenceOnWeekday(int i)
        {
            i = WrapChosenDaysIndex(i);
            return _chosenDays != null && i >= 0 && i < _chosenDays.Length && _chosenDays[i];
        }

        public bool[] GetRecurrenceOnWeekdays()
        {
            return _chosenDays;
        }

        /**
         * Returns a chosen day array shifted such that today will always be selected as a day.
         * Clients can check index 0 to see if they should sound an alarm or not.
         *
         * If monday is chosen as a recurring day, and today is tuesday,
         * this method returns a value such that monday is actually next week, but remains in the days list
         * for cosmetic purposes. i.e. Index 0 will be "Tuesday" which is a recurring day, and index 6
         * for "Monday" will also return true.
         */
        public bool[] GetWrappedRecurrenceDays()
        {
            // Needs a configured time. For Sunday (0) or a null array the stored array itself is
            // returned; otherwise slot i reads chosen day i plus the weekday, so a Tuesday (2)
            // configured time gives days[0] = chosen[2], days[5] = chosen[0] and days[6] =
            // chosen[1].
            int dayOfWeek = _configuredTime.DayOfWeek;
            if (dayOfWeek == 0 || _chosenDays == null)
            {
                return _chosenDays;
            }

            bool[] days = new bool[7];
            for (int i = 0; i < 7; i++)
            {
                int clientI = WrapChosenDaysIndex(i + dayOfWeek);
                days[i] = _chosenDays[clientI];
            }
            return days;
        }

        /// <summary>
        /// A single wrap, correct for -7 through 13: -1 becomes 6 and 7 becomes 0, while values
        /// further out come back unchanged.
        /// </summary>
        private int WrapChosenDaysIndex(int index)
        {
            if (index < 0)
            {
                index += 7;
            }
            else if (index > 6)
            {
                index -= 7;
            }
            return index;
        }

        /// <summary>
        /// Weekday difference between the configured time and the candidate, limited to -1, 0 or 1.
        /// Across the week boundary, configured Saturday (6) against candidate Sunday (0) gives 6,
        /// which becomes -1, and Sunday against Saturday gives -6, which becomes 1. Null inputs
        /// give 0.
        /// </summary>
        private int GetRecurrenceWeekdayOffset(DateTimeWrapper configuredTime, DateTimeWrapper tzAdjustedTime)
        {
            if (configuredTime == null || tzAdjustedTime == null)
            {
                return 0;
            }

            int offset = configuredTime.DayOfWeek - tzAdjustedTime.DayOfWeek;
            if (System.Math.Abs(offset) > 1)
            {
                offset = offset < 0 ? 1 : -1;
            }
            return offset;
        }

        public void SetRecurrenceOnWeekdays(bool[] chosenDays)
        {
            _chosenDays = chosenDays;
        }

        public int GetId()
        {
            return _id;
        }

        public void SetId(int id)
        {
            _id = id;
        }

        public void SetName(string name)
        {
            this._name = name;
        }

        public string GetName()
        {
            return _name;
        }

        public void SetSnoozeEnabled(bool snooze)
        {
            _snoozeEnabled = snooze;
        }

        public bool GetSnoozeEnabled()
        {
            return _snoozeEnabled;
        }

        public string Type
        {
            get { return _type; }
        }

        public void SetType(string @string)
        {
            _type = @string;
        }

        public string GetSubType()
        {
            return _subtype;
        }

        public void SetSubType(string @string)
        {
            _subtype = @string;
        }

        public void SetEnabled(bool isEnabled)
        {
            _isEnabled = isEnabled;
        }

        public bool IsEnabled()
        {
            return _isEnabled;
        }

        public enum ReminderTypeIndex
        {
            BGEVENT,
            MEAL_METRICS,
            EXERCISE,
            MEDICINE,
            NOTES,
            ENERGY,
            INSULIN,
            BLOODPRESSURE,
            WEIGHT
        }

        public bool GetVibrationEnabled()
        {
            return _vibrationEnabled;
        }

        public void SetVibrationEnabled(bool b)
        {
            _vibrationEnabled = b;
        }

        public Uri GetToneUri()
        {
            if (_toneUriString == null)
            {
                return null;
            }

            return new Uri(_toneUriString);
        }
        
        public void SetToneUri(Uri uri)
        {
            if (uri == null)
            {
                _toneUriString = null;
            }
            else
            {
                _toneUriString = uri.ToString();
            }
        }

        public void SetIsRepeating(bool isRepeating)
        {
            _isRepeating = isRepeating;
        }

        public bool GetIsRepeating()
        {
            return _isRepeating;
        }

        public bool CanSnooze()
        {
            return _snoozeEnabled && _snoozeCount < SnoozeLimit;
        }

        public void Snooze()
        {
            _snoozeCount++;
        }

        public int SnoozeCount
        {
            get
            {
                return _snoozeCount;
            }

            set
            {
                _snoozeCount = value;
            }
        }

        public void ResetSnoozeCount()
        {
            _snoozeCount = 0;
        }

        /// <summary>
        /// When every day is false, FindNextReminder treats a repeating reminder as one-shot.
        /// </summary>
        public virtual bool AreWeekdaysEmpty()
        {
            return _chosenDays.All(c => !c);
        }

        public override string ToString()
        {
            return "Rid=" + _id + " WeeklyReminder Name=" + GetName() + " Type=" + Type + " Subtype=" + GetSubType();
        }

        /// <summary>
        /// Shows the subtype, or the type when the subtype is the em dash placeholder.
        /// </summary>
        public string GetDisplayTitle()
        {
            return (this.GetSubType() == EmDash) ? this.Type : this.GetSubType();
        }
    }
}
