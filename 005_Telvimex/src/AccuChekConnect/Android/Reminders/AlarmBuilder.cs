/*
 * Schedules and cancels Android AlarmManager alarms that wake the app for weekly reminders,
 * structured-test reminders and a warning one day before a three-day test. Each public method
 * turns its item into a broadcast PendingIntent whose Intent carries one extra key naming the kind
 * of alarm, plus the item's id. AlarmReceiver later picks its handler by that key. Request codes
 * are derived from the kind and the id, so setting and cancelling the same reminder resolve to the
 * same PendingIntent. Cancelling in bulk therefore walks the repositories one reminder at a time.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Reminders;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.Android.Reminders
{
    public class AlarmBuilder : IAlarmBuilder
    {
        private readonly Context _context;
        private readonly IReminderRepository _reminderRepository;
        private readonly IStructuredTestReminderRepository _testReminderRepository;

        public AlarmBuilder(ApplicationContext appContext, IReminderRepository reminderRepository, IStructuredTestReminderRepository testReminderRepository)
        {
            _context = appContext.AppContext;
            _reminderRepository = reminderRepository;
            _testReminderRepository = testReminderRepository;
        }

        /// <summary>
        /// Build an Alarm for a Reminder.
        /// </summary>
        /// <param name="alarmTriggerDate">The time when the reminder should fire</param>
        /// <param name="reminder">The reminder to be used</param>
        public void SetAlarm(DateTimeWrapper alarmTriggerDate, IReminder reminder)
        {
            SetAlarm(alarmTriggerDate, BuildPendingIntentForReminder(reminder));
        }

        public void SetAlarmForTest(DateTimeWrapper alarmTriggerDate, IStructuredTestReminder reminder)
        {
            SetAlarm(alarmTriggerDate, BuildPendingIntentForTest(reminder));
        }

        /// <summary>
        /// Only logs; no alarm is scheduled for post-event tests on this platform.
        /// </summary>
        public void SetAlarmForPostEventTest(DateTimeWrapper alarmTriggerDate, string title, IStructuredTestReminder reminder)
        {
            Logger.Log("FYI - Android does not use SetAlarmForPostEventTest");
        }

        public void SetAlarmForThreeDayWarning(ThreeDayTest threeDayTest)
        {
            // Fires one day before the test starts, e.g. a test starting on the 10th at 08:00
            // alarms on the 9th at 08:00.
            var alarmDate = threeDayTest.GetStartDate().Subtract(TimeSpan.FromDays(1));
            const string key = "threeDayWarningReminder";
            // The extra key equals AlarmReceiver.KeyForThreeDayWarningReminder, which is what
            // routes the broadcast to the three-day handler; the int payload of 0 is not read
            // there.
            var action = BuildAlarmIntent(key);
            // A fixed string's hash as request code makes each new warning reuse the same
            // PendingIntent, so the cancel in SetAlarm replaces the previous warning instead of
            // adding a second one.
            var alarmAction = BuildPendingIntent(action, "3daywarning".GetHashCode());
            SetAlarm(alarmDate, alarmAction);
        }

        /// <summary>
        /// Build an Alarm for a Pending Intent of a Reminder Notification.
        /// </summary>
        /// <param name="alarmTriggerDate">The time when the reminder should fire</param>
        /// <param name="alarmAction">The pending intent to be used</param>
        private void SetAlarm(DateTimeWrapper alarmTriggerDate, PendingIntent alarmAction)
        {
            // A null trigger date schedules nothing, and because this return comes before the
            // cancel, any existing alarm for this intent stays in place.
            if (alarmTriggerDate == null)
            {
                return;
            }

            var alarmManager = GetAlarmManager();

            //Make sure there aren't any other alarms set with the same intent
            alarmManager.Cancel(alarmAction);

            // API 22 and below use Set, which the platform may batch and deliver late from API 19
            // on. API 23+ uses SetExactAndAllowWhileIdle so the reminder fires on time even in
            // Doze. RtcWakeup reads the millis as wall-clock time and wakes the device.
            if (Build.VERSION.SdkInt <= BuildVersionCodes.LollipopMr1)
            {
                alarmManager.Set(AlarmType.RtcWakeup, alarmTriggerDate.TimeInMillisSinceJan1970, alarmAction);
            }
            else
            {
                alarmManager.SetExactAndAllowWhileIdle(AlarmType.RtcWakeup, alarmTriggerDate.TimeInMillisSinceJan1970, alarmAction);
            }
        }

        public void StopNotificationFor(IReminder reminder)
        {
            var alarmManager = GetAlarmManager();
            // Rebuilds the PendingIntent that SetAlarm registered, with the same request code and
            // intent, so AlarmManager can match it and remove the alarm.
            alarmManager.Cancel(BuildPendingIntentForReminder(reminder));
        }

        public void StopAllReminderNotifications()
        {
            //Nothing in Android represents "All Reminders": each reminder's alarm has its own request code, so each is cancelled
            foreach (var reminder in _reminderRepository.GetReminders())
            {
                StopNotificationFor(reminder);
            }
        }

        public void StopNotificationForTest(IStructuredTestReminder reminder)
        {
            var alarmManager = GetAlarmManager();
            alarmManager.Cancel(BuildPendingIntentForTest(reminder));
        }

        public void StopAllTestNotifications()
        {
            //Nothing in Android represents "All Reminders": each test reminder's alarm has its own request code, so each is cancelled
            foreach (var reminder in _testReminderRepository.GetStructuredTestReminders())
            {
                StopNotificationForTest(reminder);
            }
        }

        /// <summary>
        /// The request code comes from a kind prefix plus the id, e.g. id 7 hashes "TestReminder7",
        /// a different string from a weekly reminder's "WeeklyReminder7". A null reminder yields id
        /// 0 and request code 0.
        /// </summary>
        private PendingIntent BuildPendingIntentForTest(IStructuredTestReminder reminder)
        {
            var id = 0;
            var requestCode = 0;

            if (reminder != null)
            {
                id = reminder.GetId();
                requestCode = $"TestReminder{reminder.GetId()}".GetHashCode();
            }

            const string key = AlarmReceiver.KeyForStructuredTestReminderId;
            var action = BuildAlarmIntent(key, id);
            return BuildPendingIntent(action, requestCode);
        }
        /// <summary>
        /// Same scheme as the test variant with the "WeeklyReminder" prefix and the weekly key; the
        /// null default gives id 0 and request code 0.
        /// </summary>
        private PendingIntent BuildPendingIntentForReminder(IReminder reminder = null)
        {
            var id = 0;
            var requestCode = 0;

            if (reminder != null)
            {
                id = reminder.GetId();
                requestCode = $"WeeklyReminder{reminder.GetId()}".GetHashCode();
            }

            const string key = AlarmReceiver.KeyForReminderId;
            var action = BuildAlarmIntent(key, id);
            return BuildPendingIntent(action, requestCode);
        }

        private PendingIntent BuildPendingIntent(Intent alarmIntent, int requestCode)
        {
            // UpdateCurrent keeps one PendingIntent per request code and intent and swaps in the
            // new extras. Mutable is spelled out because Android 12+ requires an explicit
            // mutability flag.
            var pIntent = PendingIntent.GetBroadcast(_context, requestCode, alarmIntent,
                PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Mutable);
            return pIntent;
        }

        /// <summary>
        /// AlarmReceiver dispatches on which extra key is present and reads the int as the id.
        /// extraData defaults to 0 when the caller has no id.
        /// </summary>
        private Intent BuildAlarmIntent(string extraKey, int extraData = 0)
        {
            var result = new Intent()
                .SetAction<AlarmReceiver>(_context)
                .PutExtra(extraKey, extraData);
            return result;
        }

        private AlarmManager GetAlarmManager()
        {
            return (AlarmManager)_context.GetSystemService(Context.AlarmService);
        }
    }
}
