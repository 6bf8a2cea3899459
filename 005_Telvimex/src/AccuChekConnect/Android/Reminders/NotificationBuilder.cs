/*
 * Posts the notifications for weekly reminders, structured-test reminders and the three-day test
 * warning. The public methods gather title, tone, vibration and text from the item and build the
 * PendingIntents for tapping and dismissing. They then pass everything to one private NotifyAlarm,
 * which hands off to NotificationHelper. The notification id combines the item's id with its extra
 * key. Reposting for the same reminder therefore replaces its notification, while items of
 * different kinds that share an id do not collide.
 */
using System;
using Android.App;
using Android.Content;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Android.Presentation.AddEntry;
using Telvimex.AccuChekConnect.Core.Reminders;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Android.Platform;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Android.Presentation.StructuredTests;

namespace Telvimex.AccuChekConnect.Android.Reminders
{
    public class NotificationBuilder : INotificationBuilder
    {
        private readonly Context _context;

        public NotificationBuilder(ApplicationContext appContext)
        {
            _context = appContext.AppContext;
        }

        /// <summary>
        /// Tapping opens AddEntryActivity with the reminder id under the kind's key and the display
        /// title as "reminderSubType". NewTask is set because the activity is started from the
        /// application context, outside any activity.
        /// </summary>
        private PendingIntent BuildPendingIntent(int reminderId, string displayTitle, string intentKey)
        {
            var addEntryIntent = new Intent(_context, typeof(AddEntryActivity))
               .PutExtra(intentKey, reminderId)
               .PutExtra("reminderSubType", displayTitle)
               .SetFlags(ActivityFlags.NewTask);

            // A fresh random request code per call keeps this PendingIntent from matching, and
            // overwriting the extras of, one built for another notification. OneShot lets it fire
            // only once.
            var tapIntent = PendingIntent.GetActivity(_context, Guid.NewGuid().GetHashCode(), addEntryIntent,
                PendingIntentFlags.OneShot | PendingIntentFlags.Mutable);

            return tapIntent;
        }

        private PendingIntent BuildCancelIntent(int reminderId, string intentKey)
        {
            // Dismissing the notification broadcasts to ReminderDismissBroadcastReceiver. That
            // receiver reads "reminderId", the weekly reminder key, and snoozes the reminder
            // through all its remaining snoozes before rescheduling it.
            var cancelIntent = new Intent(_context, typeof(ReminderDismissBroadcastReceiver))
                .PutExtra(intentKey, reminderId);

            return PendingIntent.GetBroadcast(_context, Guid.NewGuid().GetHashCode(), cancelIntent,
                PendingIntentFlags.OneShot | PendingIntentFlags.Mutable);
        }

        public void NotifyAlarm(IReminder reminder)
        {
            int id = reminder.GetId();
            string title = reminder.GetDisplayTitle();
            PendingIntent pendingIntent = BuildPendingIntent(id, title, AlarmReceiver.KeyForReminderId);
            PendingIntent cancelIntent = BuildCancelIntent(id, AlarmReceiver.KeyForReminderId);
            NotifyAlarm(title, id, AlarmReceiver.KeyForReminderId, reminder.GetToneUri(), reminder.GetVibrationEnabled(),
                        AppResources.ReminderNotificationText1, pendingIntent, cancelIntent, DateTimeWrapper.Now);
        }

        public void NotifyAlarmForTest(IStructuredTestReminder reminder)
        {
            int id = reminder.GetId();
            string title = reminder.GetDisplayTitle();
            PendingIntent pendingIntent = BuildPendingIntent(id, title, AlarmReceiver.KeyForStructuredTestReminderId);
            PendingIntent cancelIntent = BuildCancelIntent(id, AlarmReceiver.KeyForStructuredTestReminderId);
            NotifyAlarm(title, id, AlarmReceiver.KeyForStructuredTestReminderId, reminder.GetToneUri(), reminder.GetVibrationEnabled(),
                        AppResources.ReminderNotificationText1, pendingIntent, cancelIntent, DateTimeWrapper.Now);
        }

        public void NotifyUserForThreeDayWarning(ThreeDayTest threeDayTest)
        {
            var intent = new Intent(_context, typeof(TestContainerActivity));
            // Request code 0 with UpdateCurrent makes every warning reuse one PendingIntent to
            // TestContainerActivity; it carries no extras, so sharing it loses nothing.
            PendingIntent pendingIntent = PendingIntent.GetActivity(_context, 0, intent,
                PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Mutable);
            // A fixed id of 1 combined with the three-day key gives the same notification id every
            // time, so a new warning replaces the previous one.
            var id = 1;
            // The displayed time is the alarm time, one day before the start, not the moment of
            // posting.
            var timeStamp = threeDayTest.GetStartDate().Subtract(TimeSpan.FromDays(1));
            // No tone URI and no cancel intent are passed, and vibration is always on for this
            // warning.
            NotifyAlarm(AppResources.TdpTitle, id, AlarmReceiver.KeyForThreeDayWarningReminder, null, true,
                        AppResources.TdpStartsTomorrow, pendingIntent, null, timeStamp);
        }

        private void NotifyAlarm(string title, int id, string intentKey, Uri uri, bool vibrationEnabled, string contentText, PendingIntent pendingIntent, PendingIntent cancelIntent, DateTimeWrapper when)
        {
            // An int plus a string concatenates, e.g. id 7 with KeyForReminderId hashes
            // "7reminderId", while test reminder 7 hashes "7structuredTestReminderId". Vibration
            // maps to NotificationDefaults.Vibrate or to no defaults at all.
            NotificationHelper.SendNotification(_context, (id + intentKey).GetHashCode(), contentText, title,
                Resource.Drawable.ic_restore, vibrationEnabled ? NotificationDefaults.Vibrate : 0, true, true,
                null, when, uri, pendingIntent, cancelIntent, false, "Amazon_Settings", true);
        }

    }
}
