/*
 * Opens the reminder screens. Creating and editing both start ConfigureReminderActivity with
 * NewTask and SingleTop, and differ only in whether the reminder is passed as payload.
 */
using Android.Content;
using Telvimex.AccuChekConnect.Android.Presentation;
using Telvimex.ObleVo.Android.Presentation.Settings.Reminders;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Navigation;

namespace Telvimex.AccuChekConnect.Android.Navigation
{
    public class RemindersNavigator : NavigatorBase, IRemindersNavigator
    {
        public RemindersNavigator(IActivityTracker activityTracker, IHomeNavigationHelper homeNavigationHelper) 
            : base(activityTracker, homeNavigationHelper)
        {
        }

        public void ShowCreateReminder()
        {
            var intent = new Intent(Context, typeof(ConfigureReminderActivity));
            // SetFlags replaces any flags already on the intent; SingleTop reuses a
            // ConfigureReminderActivity already at the top instead of creating another.
            intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.SingleTop);
            StartActivity(intent);
        }

        public void ShowTypeSubtype(IReminder reminder)
        {
            // Type selection is a plain start without those flags.
            StartActivity(typeof(ReminderTypeActivity), data: reminder);
        }

        public void ShowEditReminder(IReminder reminder)
        {
            var intent = new Intent(Context, typeof(ConfigureReminderActivity));
            intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.SingleTop);
            StartActivity(intent, data: reminder);
        }
    }
}
