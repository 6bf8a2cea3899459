/*
 * Maps a reminder onto the row model used to list it. It fills in a display name when the reminder
 * has none, formats the time, and spreads the weekday flags into seven named booleans.
 */
using Telvimex.AccuChekConnect.Core.DomainModel.Reminders;

namespace Telvimex.AccuChekConnect.Presentation.Settings.Reminders
{
    using Core;
    using Core.DomainModel;

    public static class ViewModelConverter
    {
        public static ReminderDescriptionViewModel Convert(IReminder reminder)
        {
            var name = reminder.GetName();
            // A null or empty name is replaced. If the subtype equals WeeklyReminder.EmDash, the
            // type alone is shown; otherwise type and subtype are joined, so type Meal with
            // subtype Lunch gives "Meal - Lunch".
            if (string.IsNullOrEmpty(name))
            {
                name = (reminder.GetSubType() == (WeeklyReminder.EmDash)) ? reminder.Type :
                       string.Format("{0} - {1}", reminder.Type, reminder.GetSubType());
            }

            return new ReminderDescriptionViewModel()
                       {
                           Reminder = reminder,
                           Enabled = reminder.IsEnabled(),
                           Name = name,
                           Timestamp = UIDateTimeFormatter.DateTimeWrapperToTimeString(reminder.GetTimestamp()),
                           Sunday = reminder.GetRecurrenceOnWeekdays()[0],
                           Monday = reminder.GetRecurrenceOnWeekdays()[1],
                           Tuesday = reminder.GetRecurrenceOnWeekdays()[2],
                           Wednesday = reminder.GetRecurrenceOnWeekdays()[3],
                           Thursday = reminder.GetRecurrenceOnWeekdays()[4],
                           Friday = reminder.GetRecurrenceOnWeekdays()[5],
                           Saturday = reminder.GetRecurrenceOnWeekdays()[6],
                       };
        }
    }
}
