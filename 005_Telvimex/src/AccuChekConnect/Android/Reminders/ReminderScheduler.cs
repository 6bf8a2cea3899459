/*
 * Schedules Android alarms for plain reminders and structured-test reminders, and keeps a schedule
 * history so that missed alarms can be caught up. Every alarm goes through SetAlarmFor, which logs
 * the expected time in the history before the alarm builder sets it; PickupMissedReminders later
 * compares those expectations with now. When an alarm fires, the NotifyUser methods show the
 * notification. The UpdateSchedule methods log the firing, choose between a 10-minute snooze and
 * the next regular occurrence, and save the reminder. Test reminders are neither shown nor logged
 * as fired while the active structured test says now lies outside its valid time range.
 */
using System;
using System.Linq;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Persistence.Model;
using Telvimex.AccuChekConnect.Core.Reminders;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.Android.Reminders
{
    public class ReminderScheduler : IReminderScheduler
    {
        /// <summary>
        /// Gap between a fired reminder and its snooze alarm, added to now in both ScheduleSnooze
        /// overloads.
        /// </summary>
        public static readonly TimeSpan SnoozeDuration = TimeSpan.FromMinutes(10);
        private readonly IReminderRepository _reminderRepository;
        private readonly IStructuredTestReminderRepository _testReminderRepository;
        private readonly IReminderScheduleHistory _scheduleHistory;
        private readonly IThreeDayTestLogic _threeDayTestLogic;
        private readonly ITipTestLogic _tipTestLogic;
        private readonly IUserSettings _userSettings;
        private readonly IAlarmBuilder _alarmBuilder;
        private readonly IStructuredTestRepository _testRepository;
        private readonly INotificationBuilder _notificationBuilder;

        public ReminderScheduler(IUserSettings userSettings, IAlarmBuilder alarmBuilder, IStructuredTestRepository testRepository, IReminderRepository reminderRepository, IStructuredTestReminderRepository structuredTestReminderRepository, IReminderScheduleHistory scheduleHistory, IThreeDayTestLogic threeDayTestLogic, ITipTestLogic tipTestLogic, INotificationBuilder notificationBuilder)
        {
            _userSettings = userSettings;
            _alarmBuilder = alarmBuilder;
            _testRepository = testRepository;
            _reminderRepository = reminderRepository;
            _testReminderRepository = structuredTestReminderRepository;
            _scheduleHistory = scheduleHistory;
            _threeDayTestLogic = threeDayTestLogic;
            _tipTestLogic = tipTestLogic;
            _notificationBuilder = notificationBuilder;

            // Runs on every construction: each non-repeating reminder has its notification stopped
            // and is scheduled again from now.
            ReSaveAllOneTimeReminders();
        }

        public void NotifyUserForReminder(IReminder reminder)
        {
            _notificationBuilder.NotifyAlarm(reminder);
        }

        public void UpdateScheduleForReminder(IReminder reminder)
        {
            // The firing is logged before rescheduling, and ScheduleNext ends by saving the
            // reminder with its updated snooze count.
            _scheduleHistory.Log(reminder, DateTimeWrapper.Now);

            ScheduleNext(reminder);
        }

        public void NotifyUserForTestReminder(IStructuredTestReminder reminder)
        {
            // Returns without notifying when the active test rejects the current time.
            if (OutsideOfWindow(reminder))
                return;

            _notificationBuilder.NotifyAlarmForTest(reminder);
        }

        public void UpdateScheduleForTestReminder(IStructuredTestReminder reminder)
        {
            // Passes the mutated now plus one minute to the reminder first, whether or not the
            // time is inside the window.
            reminder.ClearStateOfPostReminders(DateTimeWrapper.Now.Mutate(null, null, null, null, null, 0, 0).Add(TimeSpan.FromMinutes(1)));

            // Outside the window the firing is not logged, but the next alarm is still scheduled
            // below.
            if (!OutsideOfWindow(reminder))
                _scheduleHistory.Log(reminder, DateTimeWrapper.Now);

            ScheduleNext(reminder);
        }

        public void PickupMissedReminders()
        {
            // Expected times are in milliseconds since 1970; any entry earlier than now counts as
            // missed, and each one is loaded, notified and rescheduled just like a fired alarm.
            var overdues = _scheduleHistory.GetExpectedReminders().Where(entry => entry.ExpectedTime < DateTimeWrapper.Now.TimeInMillisSinceJan1970);
            foreach (var overdue in overdues)
            {
                var reminder = _reminderRepository.LoadReminder(overdue.ReminderId);
                NotifyUserForReminder(reminder);
                UpdateScheduleForReminder(reminder);
            }

            var overdueTestReminders = _scheduleHistory.GetExpectedTestReminders().Where(entry => entry.ExpectedTime < DateTimeWrapper.Now.TimeInMillisSinceJan1970);
            foreach (var overdue in overdueTestReminders)
            {
                var reminder = _testReminderRepository.LoadReminder(overdue.ReminderId);
                NotifyUserForTestReminder(reminder);
                UpdateScheduleForTestReminder(reminder);
            }

            // Runs only after both kinds of missed reminders have been handled.
            _scheduleHistory.CleanUp();
        }

        /// <summary>
        /// Used to notify to the next chosen time the user wants to start. Used when a reminder is updated.
        /// </summary>
        /// <param name="reminder">The reminder that was updated</param>
        public void ScheduleNotificationFor(IReminder reminder)
        {
            SetAlarmFor(reminder.NextReminder(DateTimeWrapper.Now.Mutate(null, null, null, null, null, 0, 0)), reminder);
        }

        public void ScheduleNotificationForTest(IStructuredTestReminder reminder)
        {
            SetAlarmFor(reminder.NextReminder(DateTimeWrapper.Now.Mutate(null, null, null, null, null, 0, 0)), reminder);
        }

        public void SchedulePostEventNotificationForTest(IStructuredTestReminder reminder, LogBookEntry entry)
        {
            // Only logs; post-event notifications for tests are not scheduled here.
            Logger.Log("FYI - Android does not use SchedulePostEventNotificationForTest");
        }

        private void ScheduleNext(IReminder reminder)
        {
            // CanSnooze decides the branch; either way the reminder is saved afterwards, which
            // keeps the changed snooze count.
            if (reminder.CanSnooze())
            {
                ScheduleSnooze(reminder);
            }
            else
            {
                ScheduleRegularNotification(reminder);
            }
            _reminderRepository.Save(reminder);
        }

        private void ScheduleNext(IStructuredTestReminder reminder)
        {
            if (reminder.CanSnooze())
            {
                ScheduleSnooze(reminder);
            }
            else
            {
                ScheduleRegularNotification(reminder);
            }
            _testReminderRepository.SaveForTest(reminder);
        }

        private bool OutsideOfWindow(IStructuredTestReminder reminder)
        {
            // With no active test, or a test of another type, the reminder counts as inside the
            // window and is shown.
            var latestStructuredTest = _testRepository.GetActiveStructuredTest();
            if (latestStructuredTest != null)
            {
                if ((latestStructuredTest.Type == StructuredTestType.TipTest))
                {
                    return !HadValidTipTimeRange(reminder, (TipTest)latestStructuredTest);
                }
                if (latestStructuredTest.Type == StructuredTestType.ThreeDay)
                {
                    return !HasValidThreeDayTimeRange(reminder, (ThreeDayTest)latestStructuredTest);
                }
            }
            return false;
        }

        private void ScheduleRegularNotification(IReminder reminder)
        {
            reminder.ResetSnoozeCount();
            SetAlarmFor(reminder.NextReminder(DateTimeWrapper.Now.Mutate(null, null, null, null, null, 0, 0)), reminder);
        }

        private void ScheduleRegularNotification(IStructuredTestReminder reminder)
        {
            // Leaving the snooze cycle: the count is reset before the alarm is set for the next
            // regular occurrence.
            reminder.ResetSnoozeCount();
            SetAlarmFor(reminder.NextReminder(DateTimeWrapper.Now.Mutate(null, null, null, null, null, 0, 0)), reminder);
        }

        private void ScheduleSnooze(IReminder reminder)
        {
            var now = DateTimeWrapper.Now.Mutate(null, null, null, null, null, 0, 0);
            var tenMinutesFromNow = now.Add(SnoozeDuration);
            var nextPossibleReminder = reminder.NextReminder(DateTimeWrapper.Now.Mutate(null, null, null, null, null, 0, 0));
            // If the regular occurrence comes first, it replaces the snooze: with now at 08:00, a
            // next occurrence at 08:05 gives an 08:05 alarm and a reset snooze count, while one at
            // 09:00 gives an 08:10 alarm and one more snooze.
            if (nextPossibleReminder != null && nextPossibleReminder.Before(tenMinutesFromNow))
            {
                reminder.ResetSnoozeCount();
                SetAlarmFor(nextPossibleReminder, reminder);
                return;
            }
            SetAlarmFor(tenMinutesFromNow, reminder);
            reminder.Snooze();
        }

        private void ScheduleSnooze(IStructuredTestReminder reminder)
        {
            // Unlike the plain overload, the 10 minutes are added to the unmutated now, and Snooze
            // is called before the alarm is set.
            var tenMinutesFromNow = DateTimeWrapper.Now.Add(SnoozeDuration);
            var nextPossibleReminder = reminder.NextReminder(DateTimeWrapper.Now.Mutate(null, null, null, null, null, 0, 0));
            if (nextPossibleReminder != null && nextPossibleReminder.Before(tenMinutesFromNow))
            {
                reminder.ResetSnoozeCount();
                SetAlarmFor(nextPossibleReminder, reminder);
                return;
            }
            reminder.Snooze();
            SetAlarmFor(tenMinutesFromNow, reminder);
        }

        private void SetAlarmFor(DateTimeWrapper nextReminder, IReminder reminder)
        {
            // A null next time means that neither an alarm nor an expectation is recorded.
            if (nextReminder == null) return;

            // Logged before the alarm is set, so PickupMissedReminders can find it once its time
            // has passed.
            _scheduleHistory.LogExpectation(reminder, nextReminder);
            _alarmBuilder.SetAlarm(nextReminder, reminder);
        }

        private void SetAlarmFor(DateTimeWrapper nextReminder, IStructuredTestReminder reminder)
        {
            if (nextReminder == null) return;

            _scheduleHistory.LogExpectation(reminder, nextReminder);
            _alarmBuilder.SetAlarmForTest(nextReminder, reminder);
        }

        private bool HadValidTipTimeRange(IStructuredTestReminder r, TipTest tipTest)
        {
            // A probe entry stamped with now and carrying the reminder's event type is what the
            // tip test logic checks.
            var entry = new LogBookEntry(_userSettings) { Timestamp = DateTimeWrapper.Now.Mutate(null, null, null, null, null, 0, 0), BgEventValue = r.GetBgEventTypeForWindow() };
            // The current day is the first pair not yet completed; when every pair is complete,
            // DayId and StructuredTestType stay unset.
            var currentDay = tipTest.GetEventPairs().FirstOrDefault(t => !t.IsCompleted());
            if (currentDay != null)
            {
                entry.DayId = currentDay.GetId();
                entry.StructuredTestType = tipTest.Type;
            }
            return _tipTestLogic.HasValidTimeRange(entry, tipTest);
        }

        private bool HasValidThreeDayTimeRange(IStructuredTestReminder r, ThreeDayTest threeDay)
        {
            var entry = new LogBookEntry(_userSettings) { Timestamp = DateTimeWrapper.Now.Mutate(null, null, null, null, null, 0, 0), BgEventValue = r.GetBgEventTypeForWindow() };
            // Works as in the tip case, but the current day is the first of the three-day test's
            // days not yet completed.
            var currentDay = threeDay.GetDays().FirstOrDefault(t => !t.IsCompleted());
            if (currentDay != null)
            {
                entry.DayId = currentDay.GetId();
                entry.StructuredTestType = threeDay.Type;
            }
            return _threeDayTestLogic.HasValidTimeRange(entry, threeDay);
        }

        private void ReSaveAllOneTimeReminders()
        {
            var reminders = _reminderRepository.GetReminders();
            foreach (var iReminder in reminders)
            {
                // Repeating reminders are left as they are.
                if (!iReminder.GetIsRepeating())
                {
                    _alarmBuilder.StopNotificationFor(iReminder);
                    ScheduleNotificationFor(iReminder);
                }
            }
        }
    }
}
