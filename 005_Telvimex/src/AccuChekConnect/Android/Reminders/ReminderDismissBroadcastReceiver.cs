using Android.Content;
using Autofac;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Reminders;
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Android.Reminders
{
    [BroadcastReceiver]
    public class ReminderDismissBroadcastReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            // -1 marks a missing id; reminder ids are read with the plain reminder key, so
            // dismissals of test reminders end here without work.
            int reminderId = intent.GetIntExtra("reminderId", -1);
            if (reminderId == -1)
            {
                return;
            }

            // This receiver is created by the system, not the container, so it fetches its
            // services from the container itself.
            var appContainer = AppContainer.Instance;
            var scheduleHistory = appContainer.Resolve<IReminderScheduleHistory>();
            var reminderRepo = appContainer.Resolve<IReminderRepository>();
            var scheduler = appContainer.Resolve<IReminderScheduler>();
            var alarmBuilder = appContainer.Resolve<IAlarmBuilder>();
            IReminder reminder = reminderRepo.LoadReminder(reminderId);

            if (reminder != null)
            {
                // Use up every remaining snooze so a dismissed reminder does not come back through
                // snoozing.
                while(reminder.CanSnooze())
                {
                    reminder.Snooze();
                }

                scheduleHistory.ClearExpectations(reminder.GetId());

                //remove the notifications for the reminder.
                //Android has to stop the old alarm and create a new one b/c each reminder only trigger's one alarm.
                //Therefore there's only ever 1 notification per reminder.
                alarmBuilder.StopNotificationFor(reminder);
                // The schedule is updated before a notification is scheduled, so the new alarm
                // uses the next occurrence.
                scheduler.UpdateScheduleForReminder(reminder);
                scheduler.ScheduleNotificationFor(reminder);
            }
        }
    }
}
