/*
 * Converts reminders to ReminderDbItem rows and back. The write side reads everything through
 * IReminder getters: it stores the configured time as milliseconds since 1970, the tone URI as a
 * string, and the weekday recurrence array as seven boolean columns. Index 0 is Sunday and index 6
 * is Saturday. The read side always builds a WeeklyReminder, fills it through its setters, and
 * rebuilds the weekday array in the same Sunday-first order.
 */
namespace Telvimex.AccuChekConnect.Core.Persistence.Converters
{
    using DomainModel;
    using DomainModel.Reminders;

    using Model;

    /// <summary>
    /// Provides methods for transferring data between reminder entries and their database representation.
    /// </summary>
    public class ReminderModelConverter
    {
        /// <summary>
        /// Converts the given domain model object to an equivalent database representation
        /// </summary>
        /// <param name="reminder">Domain model object</param>
        /// <returns>Equivalent model for persistence layer</returns>
        public ReminderDbItem ConvertToPersistenceModel(IReminder reminder)
        {
            // GetRecurrenceOnWeekdays is called once per day and indexed 0 to 6, so it must return
            // at least seven entries or indexing throws. A null tone URI is stored as null rather
            // than as a string.
            return new ReminderDbItem
                       {
                           Id = reminder.GetId(),
                           ConfiguredTime = reminder.GetTimestamp().TimeInMillisSinceJan1970,
                           IsEnabled = reminder.IsEnabled(),
                           IsRepeating = reminder.GetIsRepeating(),
                           VibrationEnabled = reminder.GetVibrationEnabled(),
                           SnoozeEnabled = reminder.GetSnoozeEnabled(),
                           SnoozeCount = reminder.SnoozeCount,
                           Name = reminder.GetName(),
                           ToneUri = reminder.GetToneUri() == null ? null : reminder.GetToneUri().ToString(),
                           Type = reminder.Type,
                           Subtype = reminder.GetSubType(),
                           RepeatSunday = reminder.GetRecurrenceOnWeekdays()[0],
                           RepeatMonday = reminder.GetRecurrenceOnWeekdays()[1],
                           RepeatTuesday = reminder.GetRecurrenceOnWeekdays()[2],
                           RepeatWednesday = reminder.GetRecurrenceOnWeekdays()[3],
                           RepeatThursday = reminder.GetRecurrenceOnWeekdays()[4],
                           RepeatFriday = reminder.GetRecurrenceOnWeekdays()[5],
                           RepeatSaturday = reminder.GetRecurrenceOnWeekdays()[6]
                       };
        }

        /// <summary>
        /// Converts a given model representing a reminder as defined by the persistence layer into its equivalent
        /// domain model representation.
        /// </summary>
        /// <param name="databaseItem">Database representation of a reminder</param>
        /// <returns>Domain model representation of the reminder.</returns>
        public IReminder ConvertToDomainModel(ReminderDbItem databaseItem)
        {
            // The concrete class is WeeklyReminder whatever the stored Type is. Type is only
            // copied over by SetType below.
            var reminder = new WeeklyReminder();

            reminder.SetId(databaseItem.Id);
            reminder.SetConfiguredTime(new DateTimeWrapper(databaseItem.ConfiguredTime));
            reminder.SetEnabled(databaseItem.IsEnabled);
            reminder.SetIsRepeating(databaseItem.IsRepeating);
            reminder.SetVibrationEnabled(databaseItem.VibrationEnabled);
            reminder.SetSnoozeEnabled(databaseItem.SnoozeEnabled);
            reminder.SnoozeCount = databaseItem.SnoozeCount;
            reminder.SetName(databaseItem.Name);
            // new Uri throws UriFormatException if the stored string is not a valid absolute URI.
            // Only null maps back to a missing tone.
            reminder.SetToneUri(databaseItem.ToneUri == null ? null : new System.Uri(databaseItem.ToneUri));
            reminder.SetType(databaseItem.Type);
            reminder.SetSubType(databaseItem.Subtype);

            // The element order must match the indices used in ConvertToPersistenceModel, Sunday
            // first, or the repeat days would shift.
            reminder.SetRecurrenceOnWeekdays(new[]
                                                 {
                                                     databaseItem.RepeatSunday, 
                                                     databaseItem.RepeatMonday, 
                                                     databaseItem.RepeatTuesday, 
                                                     databaseItem.RepeatWednesday, 
                                                     databaseItem.RepeatThursday, 
                                                     databaseItem.RepeatFriday, 
                                                     databaseItem.RepeatSaturday
                                                 });

            return reminder;
        }
    }
}
