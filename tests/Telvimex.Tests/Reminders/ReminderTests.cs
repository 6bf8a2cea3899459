using System;
using System.Linq;
using Android.App;
using Android.Widget;
using Autofac;
using StandIn.Launcher;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel.Reminders;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Reminders;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.Settings.Reminders;
using Telvimex.Tests.Start;
using Xunit;

namespace Telvimex.Tests.Reminders
{
    [Collection(PhoneHostCollection.Name)]
    public class ReminderTests
    {
        /// <summary>
        /// A one-time blood-glucose reminder and a weekly insulin reminder (its type chosen on the type screen) are set on
        /// their screens and each gets its alarm. The app is retired, so the alarm receiver dumps every reminder and its
        /// alarm before it handles the alarm: no notification is shown and no alarm is left.
        /// </summary>
        [Fact]
        public void RemindersSetOnTheirScreensGetAlarmsWhichTheRetiredAppDropsWhenTheyFire()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            var now = DateTime.Now;
            var bgEventAt = Minute(now.AddMinutes(10));
            var weeklyAt = Minute(now.AddMinutes(20));
            host.Open("RemindersActivity");

            host.Tap("activity_reminders_list_header_title");
            SetTime(host, bgEventAt);
            host.Tap("reminder_repeat");
            host.Tap("save_button");

            host.Tap("activity_reminders_list_header_title");
            host.Tap("type_value");
            host.Tap("Insulin");
            host.Tap("Set");
            host.Tap("Save_Button");
            SetTime(host, weeklyAt);
            if (weeklyAt.DayOfWeek != now.DayOfWeek)
            {
                host.Tap("repeat");
                host.Tap(weeklyAt.DayOfWeek.ToString());
                host.Tap("Save");
            }
            host.Tap("save_button");

            var screen = host.Screen();
            Assert.Contains("Blood glucose test - Before breakfast", screen);
            Assert.Contains("Insulin - Insulin 1", screen);
            Assert.Equal(new[] { Millis(bgEventAt), Millis(weeklyAt) }, host.ScheduledAlarms.Select(a => a.TriggerAtMillis));

            Assert.Single(host.FireDueAlarms(bgEventAt - DateTime.Now + TimeSpan.FromMinutes(1)));
            Assert.Empty(host.Notifications);
            Assert.Empty(AppContainer.Instance.Resolve<IReminderRepository>().GetReminders());
            Assert.Empty(host.ScheduledAlarms);
        }

        /// <summary>A reminder that repeats on no day and whose time has passed is saved, but has no next time and gets no alarm.</summary>
        [Fact]
        public void AOneTimeReminderWhoseTimeHasPassedIsSavedWithoutAnAlarm()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            host.Open("ConfigureReminderActivity");
            SetTime(host, Minute(DateTime.Now.AddMinutes(-10)));
            host.Tap("reminder_repeat");
            host.Tap("save_button");

            Assert.Single(AppContainer.Instance.Resolve<IReminderRepository>().GetReminders());
            Assert.Empty(host.ScheduledAlarms);
        }

        /// <summary>
        /// Behind the alarm receiver's retirement dump, a daily reminder with snooze, set on its screens, is handled as
        /// the receiver handles it when it fires: a notification with its title, and its snooze ten minutes on.
        /// Dismissing the notification uses up the snoozes and sets the reminder's next daily time instead.
        /// </summary>
        [Fact]
        public void ADailyReminderThatFiresIsNotifiedAndSnoozedAndDismissingItSetsItsNextDay()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            var at = Minute(DateTime.Now.AddMinutes(-1));
            host.Open("ConfigureReminderActivity");
            SetTime(host, at);
            host.Tap("snooze_repeat");
            host.Tap("repeat");
            foreach (var day in Enum.GetValues<DayOfWeek>().Where(d => d != DateTime.Now.DayOfWeek))
            {
                host.Tap(day.ToString());
            }
            host.Tap("Save");
            host.Tap("save_button");
            var nextDay = Millis(at.AddDays(1));
            Assert.Equal(new[] { nextDay }, host.ScheduledAlarms.Select(a => a.TriggerAtMillis));

            var scheduler = AppContainer.Instance.Resolve<IReminderScheduler>();
            var repository = AppContainer.Instance.Resolve<IReminderRepository>();
            var reminder = repository.GetReminders().Single();
            var firedAt = Minute(DateTime.Now);
            scheduler.NotifyUserForReminder(reminder);
            scheduler.UpdateScheduleForReminder(reminder);

            var shown = Assert.Single(host.Notifications);
            Assert.Equal("Before breakfast", shown.Notification.ContentTitle);
            Assert.InRange(host.ScheduledAlarms.Single().TriggerAtMillis, Millis(firedAt.AddMinutes(10)), Millis(Minute(DateTime.Now).AddMinutes(10)));

            Assert.True(host.Notification(1, true));
            Assert.Empty(host.Notifications);
            Assert.Equal(new[] { nextDay }, host.ScheduledAlarms.Select(a => a.TriggerAtMillis));
        }

        /// <summary>A reminder of a three-day profile scheduled on its screens gets its notification the same way.</summary>
        [Fact]
        public void AStructuredTestReminderThatFiresIsNotified()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            host.Open("TestContainerActivity");
            host.Tap("three_day_schedule_test_button");
            host.Tap("done_button");

            var scheduler = AppContainer.Instance.Resolve<IReminderScheduler>();
            var reminder = AppContainer.Instance.Resolve<IStructuredTestReminderRepository>().GetStructuredTestReminders().Single();
            scheduler.NotifyUserForTestReminder(reminder);
            scheduler.UpdateScheduleForTestReminder(reminder);

            var shown = Assert.Single(host.Notifications);
            Assert.Equal("Before breakfast", shown.Notification.ContentTitle);
        }

        /// <summary>A one-time reminder with an end date (as the previous app's data may give it) has no next time once its time has passed.</summary>
        [Fact]
        public void AOneTimeReminderWithAnEndDateWhoseTimeHasPassedHasNoNextTime()
        {
            var noon = DateTimeWrapper.Now.Date.Add(new Time(12, 0));
            var reminder = new WeeklyReminder();
            reminder.SetTimestamp(noon.Subtract(TimeSpan.FromHours(4)));
            reminder.SetEndDate(noon.AddDays(7));

            Assert.Null(reminder.NextReminder(noon));
        }

        /// <summary>
        /// An existing reminder's name and time, edited on its screen and not yet saved, survive the screen's state being
        /// saved and restored into a fresh view model, and saving there updates the reminder.
        /// </summary>
        [Fact]
        public void UnsavedEditsToAReminderSurviveTheScreensStateBeingSavedAndRestored()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            host.Open("ConfigureReminderActivity");
            host.Tap("save_button");
            var repository = AppContainer.Instance.Resolve<IReminderRepository>();
            var edited = AppContainer.Instance.Resolve<AndroidConfigureReminderViewModel>();
            edited.SetData(repository.GetReminders().Single());
            edited.Name = "Evening";
            edited.Timestamp = edited.Timestamp.Mutate(hour: 21, minute: 30);

            var restored = AppContainer.Instance.Resolve<AndroidConfigureReminderViewModel>();
            ((ISerializeState) restored).DeserializeStateFrom(((ISerializeState) edited).GetSerializedState());

            Assert.Equal("Evening", restored.Name);
            Assert.Equal(edited.Timestamp, restored.Timestamp);
            restored.SaveCommand.Execute(null);
            Assert.Equal("Evening", repository.GetReminders().Single().GetName());
        }

        static DateTime Minute(DateTime time)
        {
            return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0, DateTimeKind.Local);
        }

        static long Millis(DateTime local)
        {
            return new DateTimeOffset(local).ToUnixTimeMilliseconds();
        }

        /// <summary>Sets the reminder's date and time through the screen's date and time pickers.</summary>
        static void SetTime(PhoneHost host, DateTime at)
        {
            host.Tap("date_picker");
            host.Pick(HostScreen.VisibleViews().OfType<DatePicker>().Last().HostText, at.ToString("yyyy-MM-dd"));
            host.Tap("OK");
            host.Tap("time_picker");
            host.Pick(HostScreen.VisibleViews().OfType<TimePicker>().Last().HostText, at.ToString("HH:mm"));
            host.Tap("OK");
        }
    }
}
