/*
 * Holds the blood glucose event reminders for one structured test and decides which one is active
 * and when the next alarm fires. A list with exactly one reminder is treated as a testing-in-pairs
 * (tip) test and keeps whatever reminder was set active; longer lists choose the active reminder
 * by time in GetActive, which NextReminder and GetSubType call and RecordEvent bypasses by setting
 * it directly. NextReminder also shifts the window bookkeeping (event type plus next and previous
 * subtype) that Snooze rolls back and GetDisplayTitle reads. An optional testable now overrides
 * the clock inside GetActive.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Reminders
{
    [JsonObject(MemberSerialization.OptIn)]
    public class StructuredTestReminder : IStructuredTestReminder
    {
        private int _id;
        /// <summary>
        /// Upper bound used by CanSnooze: with snooze enabled, a count of 0 or 1 may snooze and a
        /// count of 2 may not.
        /// </summary>
        private const int snoozeLimit = 2;
        private List<BgEventReminder> _reminders = new List<BgEventReminder>();
        private string _subType;
        /// <summary>
        /// Upper limit checked by NextReminder; the factory sets it for three-day tests and
        /// ExtendEndDate pushes it out by a day.
        /// </summary>
        private DateTimeWrapper endDate;
        private int? _structuredTestId;
        private bool isVibrating;
        private bool snoozeEnabled;
        private string toneUriString;
        /// <summary>
        /// Reminder currently considered due; in a tip test it is the first one added, in longer
        /// lists GetActive and RecordEvent move it.
        /// </summary>
        private BgEventReminder activeReminder;
        private int snoozeCount;
        /// <summary>
        /// When set, replaces the time passed into GetActive so tests can pin the clock;
        /// NextReminder still builds its own choice list from the passed time.
        /// </summary>
        private DateTimeWrapper testableNow;
        /// <summary>
        /// Event type of the window NextReminder last scheduled, starting as None;
        /// previousBgTypeForWindow keeps the value before it so Snooze can restore it.
        /// </summary>
        private BgEvent bgTypeForWindow;
        private BgEvent previousBgTypeForWindow;
        /// <summary>
        /// Subtype shown for the upcoming alarm and the one before it; NextReminder shifts them and
        /// Snooze copies the previous value back.
        /// </summary>
        private string nextSubType;
        private string previousSubtype;

        public StructuredTestReminder()
        {
            bgTypeForWindow = BgEvent.None;
        }

        public static int MaxSnoozeCount
        {
            get { return 3; }
        }

        public void SetTestableNow(DateTimeWrapper now)
        {
            testableNow = now;
        }

        public int Size()
        {
            return _reminders.Count;
        }

        public void SetActiveReminder(BgEventReminder reminder)
        {
            activeReminder = reminder;
        }

        public void SetReminders(List<BgEventReminder> reminders)
        {
            _reminders = reminders;
        }

        /// <summary>
        /// The first reminder added becomes active, and for a single-reminder tip test that is the
        /// only active value GetActive ever returns.
        /// </summary>
        public void Add(BgEventReminder reminder)
        {
            if (activeReminder == null)
            {
                activeReminder = reminder;
            }

            _reminders.Add(reminder);
        }

        /// <summary>
        /// Tip tests return the stored active reminder untouched; otherwise the first candidate
        /// from GetChoicesFromTime is compared with the current active reminder to decide whether
        /// to keep it, clear it or switch.
        /// </summary>
        private BgEventReminder GetActive(DateTimeWrapper nowTime)
        {
            if (IsTestingInPairsTest())
            {
                return activeReminder;
            }

            var now = testableNow ?? nowTime;
            var earliestToFarthestChoices = GetChoicesFromTime(now);
            var firstChoice = GetFirst(earliestToFarthestChoices);

            if (activeReminder == null)
            {
                activeReminder = PickReminder(firstChoice);
                return activeReminder;
            }

            // No reminder has a next time from now, so nothing is active.
            if (PickReminder(firstChoice) == null)
            {
                activeReminder = null;
                return activeReminder;
            }

            if (PickReminder(firstChoice) == activeReminder)
            {
                return activeReminder;
            }

            // The current reminder has nothing left to fire, so the first choice takes over at
            // once.
            if (activeReminder.NextTime(now) == null)
            {
                activeReminder = firstChoice.Reminder;
                return activeReminder;
            }

            long nowInMillis = now.TimeInMillisSinceJan1970;
            var firstChoiceTime = PickCalendar(firstChoice);
            // Pairs only hold non-null times, so the five-minute lead (300000 ms) applies: with
            // the first choice at 12:00 the threshold is 11:55, so at 11:56 the active reminder
            // switches and at 11:50 it stays.
            long millisBeforeFirstChoice = firstChoiceTime != null ? firstChoiceTime.TimeInMillisSinceJan1970 - 300000L : 0;
            if (nowInMillis >= millisBeforeFirstChoice)
            {
                activeReminder = firstChoice.Reminder;
            }

            return activeReminder;
        }

        private DateTimeWrapper GetTestableNow(DateTimeWrapper defaultValue)
        {
            return testableNow ?? defaultValue;
        }

        /// <summary>
        /// Returns the first candidate's time unless there is none or it is after the end date;
        /// before that it refreshes the active reminder and the window bookkeeping. GetActive may
        /// change activeReminder, so active holds its result for the pinning check below.
        /// </summary>
        public DateTimeWrapper NextReminder(DateTimeWrapper now)
        {
            var earlyToLater = GetChoicesFromTime(now);
            var active = GetActive(now);
            var next = PickCalendar(GetFirst(earlyToLater));
            var singleReminder = PickReminder(GetFirst(earlyToLater));

            // With no candidates the window type resets to None while both subtypes keep their old
            // values.
            if (singleReminder == null)
            {
                this.bgTypeForWindow = BgEvent.None;
            }
            else
            {
                this.previousBgTypeForWindow = this.bgTypeForWindow;
                this.bgTypeForWindow = singleReminder.GetBgEventType();
                // For HighBgAfter or LowBgAfter reminders and post-only tip reminders both
                // subtypes take the new value, so a later Snooze leaves it unchanged; for others
                // the old next subtype moves to previous before the new one is stored.
                bool isBgReminder = this.IsBgReminder(singleReminder) || this.IsPostOnlyTip(singleReminder);
                if (isBgReminder)
                {
                    this.nextSubType = singleReminder.GetSubType();
                    this.previousSubtype = singleReminder.GetSubType();
                }
                else
                {
                    this.previousSubtype = this.nextSubType;
                    this.nextSubType = singleReminder.GetSubType();
                }
            }

            if (next == null || next.After(endDate))
            {
                return null;
            }

            // The active reminder is pinned to the last candidate when it is not the first choice
            // but is the last one and its pre time is over a day old.
            bool isUsingNextTip = active != singleReminder;
            BgEventReminder lastReminder = PickReminder(GetLast(earlyToLater));
            bool isPreOverOneDayOld = active == lastReminder
                && lastReminder != null && lastReminder.IsPreOverOneDayOld(now);

            if (isUsingNextTip && isPreOverOneDayOld)
            {
                // If we ceased testable-ness for latest tip
                activeReminder = lastReminder;
            }

            return next;
        }

        /// <summary>
        /// True only for a single-reminder list whose reminder has post enabled and pre disabled.
        /// </summary>
        bool IsPostOnlyTip(BgEventReminder firstReminder)
        {
            //testing in pairs - and only using post tip
            return this.IsTestingInPairsTest() && firstReminder.GetEnablePost() && !firstReminder.GetEnablePre();
        }

        bool IsBgReminder(BgEventReminder firstReminder)
        {
            return BgEvent.HighBgAfter == firstReminder.GetBgEventType() ||
                  BgEvent.LowBgAfter == firstReminder.GetBgEventType();
        }

        private BgEventReminder PickReminder(CalendarReminderPair pair)
        {
            return pair == null ? null : pair.Reminder;
        }

        private DateTimeWrapper PickCalendar(CalendarReminderPair pair)
        {
            return pair == null ? null : pair.Calendar;
        }

        private CalendarReminderPair GetLast(List<CalendarReminderPair> choices)
        {
            return choices.Count > 0 ? choices[choices.Count - 1] : null;
        }

        private CalendarReminderPair GetFirst(List<CalendarReminderPair> choices)
        {
            return choices.Count > 0 ? choices[0] : null;
        }

        /// <summary>
        /// Pairs each reminder with its next fire time from now, drops reminders with none and
        /// sorts the rest with PairComparator; GetFirst and GetLast return null when this list is
        /// empty.
        /// </summary>
        private List<CalendarReminderPair> GetChoicesFromTime(DateTimeWrapper now)
        {
            List<CalendarReminderPair> validReminders = new List<CalendarReminderPair>();
            foreach (var reminder in _reminders)
            {
                DateTimeWrapper tryme = reminder.NextTime(now);
                if (tryme != null)
                {
                    validReminders.Add(new CalendarReminderPair(tryme, reminder));
                }
            }

            validReminders.Sort(new PairComparator());

            return validReminders;
        }

        public void SetEndDate(DateTimeWrapper stop)
        {
            endDate = stop;
        }

        public virtual DateTimeWrapper GetEndDate()
        {
            return endDate;
        }

        /// <summary>
        /// Resolves the active reminder as of five minutes ago, unless a testable now is set, which
        /// can change activeReminder; a subtype set through SetSubType wins over the active
        /// reminder's own.
        /// </summary>
        public string GetSubType()
        {
            var now = DateTimeWrapper.Now.Subtract(TimeSpan.FromMinutes(5));
            var reminder = GetActive(now);

            if (reminder != null && _subType == null)
            {
                return reminder.GetSubType();
            }

            return _subType;
        }

        public void SetPreviousSubType(string value)
        {
            this.previousSubtype = value;
        }

        /// <summary>
        /// Moves every reminder's configured time one day later; the end date moves only through
        /// ExtendEndDate.
        /// </summary>
        public void DeferOneDay()
        {
            foreach (var reminder in _reminders)
            {
                var lastReminderTime = reminder.GetConfiguredTime();
                var deferredReminderTime = lastReminderTime.Add(TimeSpan.FromDays(1));
                reminder.SetConfiguredTime(deferredReminderTime);
            }
        }

        public string GetPreviousSubType()
        {
            return this.previousSubtype;
        }

        public void SetNextSubType(string value)
        {
            this.nextSubType = value;
        }

        public string GetNextSubType()
        {
            return this.nextSubType;
        }

        public void SetSubType(string subType)
        {
            _subType = subType;
        }

        public void SetStructuredTestId(int structuredTestId)
        {
            _structuredTestId = structuredTestId;
        }

        /// <summary>
        /// Throws InvalidOperationException if SetStructuredTestId was never called.
        /// </summary>
        public int GetStructuredTestId()
        {
            return _structuredTestId.Value;
        }

        public int GetId()
        {
            return _id;
        }

        public void SetId(int id)
        {
            _id = id;
        }

        public bool CanSnooze()
        {
            return snoozeEnabled && snoozeCount < snoozeLimit;
        }

        /// <summary>
        /// Restores the window type and next subtype saved by the last NextReminder, so the
        /// re-fired alarm shows the same window, then counts the snooze.
        /// </summary>
        public void Snooze()
        {
            this.bgTypeForWindow = this.previousBgTypeForWindow; // we revert to previous for bookkeeping
            this.nextSubType = this.previousSubtype;
            snoozeCount++;
        }

        public int SnoozeCount
        {
            get
            {
                return snoozeCount;
            }

            set
            {
                snoozeCount = value;
            }
        }

        public void ResetSnoozeCount()
        {
            snoozeCount = 0;
        }

        public Uri GetToneUri()
        {
            return toneUriString == null ? null : new Uri(toneUriString);
        }

        public void SetToneUri(Uri ringtoneUri)
        {
            if (ringtoneUri == null)
            {
                toneUriString = null;
            }
            else
            {
                toneUriString = ringtoneUri.ToString();
            }
        }

        public bool GetSnoozeEnabled()
        {
            return snoozeEnabled;
        }

        public void SetSnoozeEnabled(bool isChecked)
        {
            this.snoozeEnabled = isChecked;
        }

        public void SetVibrationEnabled(bool isChecked)
        {
            this.isVibrating = isChecked;
        }

        public bool GetVibrationEnabled()
        {
            return isVibrating;
        }

        /// <summary>
        /// Compares against the nullable id, so a reminder without a test id never matches.
        /// </summary>
        public bool IsReminderForTest(StructuredTest test)
        {
            if (test == null)
            {
                return false;
            }
            return test.GetId() == _structuredTestId;
        }

        /// <summary>
        /// Passes the event to every reminder and moves the active one: a pre event on a reminder
        /// with post enabled keeps that reminder active for its post reading, and any other pre or
        /// post match advances to the next reminder. When several reminders match, the last one in
        /// the list decides.
        /// </summary>
        public void RecordEvent(BgEvent eventType, DateTimeWrapper eventTime)
        {
            int lastReminder = _reminders.Count - 1;
            for (int i = 0; i <= lastReminder; ++i)
            {
                var reminder = _reminders[i];
                reminder.RecordEvent(eventType, eventTime);

                // If we had an event that was the PreType, we know that
                // given there is no post type specified, this must be a 
                // postType as well.  Picking this up early allows us to 
                // use the next tip until the tip arrives, and the post 
                // has to take up from there because its the correct time.
                if (eventType.Equals(reminder.GetPreType()) && reminder.GetEnablePost())
                {
                    activeReminder = reminder;
                }
                else if (eventType.Equals(reminder.GetPreType())
                    || eventType.Equals(reminder.GetPostType()))
                {
                    activeReminder = _reminders[NextReminderIndex(lastReminder, i)];
                }
            }
        }

        /// <summary>
        /// Cyclic successor: with four reminders, i = 3 gives (3 + 1) % 4 = 0, wrapping the last
        /// reminder back to the first; a single reminder always gives 0.
        /// </summary>
        private int NextReminderIndex(int lastReminder, int i)
        {
            if (lastReminder == 0)
            {
                return 0;
            }

            return (i + 1) % (lastReminder + 1);
        }

        public BgEventReminder GetBgEvent(int i)
        {
            return _reminders[i];
        }

        public List<BgEventReminder> GetBgEvents()
        {
            // Returns the live list rather than a copy, so caller changes affect this reminder.
            return _reminders;
        }

        public BgEvent GetBgEventTypeForWindow()
        {
            return bgTypeForWindow;
        }

        public void SetBgEventTypeForWindow(BgEvent value)
        {
            this.bgTypeForWindow = value;
        }

        public BgEvent GetPreviousBgEventTypeForWindow()
        {
            return previousBgTypeForWindow;
        }

        public void SetPreviousBgEventTypeForWindow(BgEvent value)
        {
            this.previousBgTypeForWindow = value;
        }

        public void ExtendEndDate()
        {
            if (endDate != null)
            {
                endDate = endDate.Add(TimeSpan.FromDays(1));
            }
        }

        public void ClearStateOfPostReminders(DateTimeWrapper now)
        {
            foreach (var reminder in _reminders)
            {
                reminder.ClearPostIfExpired(now);
            }
        }

        /// <summary>
        /// The factory builds one reminder for a tip test and four for a three-day test, so list
        /// size alone tells them apart.
        /// </summary>
        private bool IsTestingInPairsTest()
        {
            return _reminders.Count == 1;
        }
        public override string ToString()
        {
            var testType = IsTestingInPairsTest() ? " TipTest(" + _reminders[0].GetPreType() + ") " : " 3-DayTest ";
            return "Rid=" + _id + testType;
        }

        /// <summary>
        /// Shows the next subtype last set by NextReminder, Snooze or SetNextSubType.
        /// </summary>
        public string GetDisplayTitle()
        {
            return this.GetNextSubType();
        }
    }
}
