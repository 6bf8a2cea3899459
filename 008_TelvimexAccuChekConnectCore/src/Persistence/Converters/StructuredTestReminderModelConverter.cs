/*
 * Converts structured test reminders between the IStructuredTestReminder interface and database
 * rows. Saving reads each value through getters, storing the tone as a URI string, the end date as
 * milliseconds since 1970 and both blood glucose event types as enum names. Loading creates a
 * concrete StructuredTestReminder and restores each value through its setters.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Reminders;
using Telvimex.AccuChekConnect.Core.Persistence.Model;
using System;

namespace Telvimex.AccuChekConnect.Core.Persistence.Converters
{
    public class StructuredTestReminderModelConverter
    {
        public StructuredTestReminderDbItem ConvertToPersistenceModel(IStructuredTestReminder reminder)
        {
            // A null tone URI or end date becomes a null column, and the two event types are
            // written by name with ToString.
            var dbitem = new StructuredTestReminderDbItem
            {
                Id = reminder.GetId(),
                StructuredTestId = reminder.GetStructuredTestId(),
                ToneUri = reminder.GetToneUri() == null? null: reminder.GetToneUri().ToString(),
                VibrationEnabled = reminder.GetVibrationEnabled(),
                SnoozeEnabled = reminder.GetSnoozeEnabled(),
                SnoozeCount = reminder.SnoozeCount,
                EndDate = reminder.GetEndDate() != null ? (long?)reminder.GetEndDate().TimeInMillisSinceJan1970 : null,
                NextSubType = reminder.GetNextSubType(),
                PreviousSubType = reminder.GetPreviousSubType(),
                TypeForWindow = reminder.GetBgEventTypeForWindow().ToString(),
                PreviousTypeForWindow = reminder.GetPreviousBgEventTypeForWindow().ToString()
            };
            return dbitem;
        }

        public IStructuredTestReminder ConvertToDomainModel(StructuredTestReminderDbItem databaseItem)
        {
            var reminder = new StructuredTestReminder();
            reminder.SetId(databaseItem.Id);
            reminder.SetStructuredTestId(databaseItem.StructuredTestId);
            // new Uri needs an absolute URI string and throws UriFormatException otherwise, so the
            // stored text must be what ToString produced on save.
            reminder.SetToneUri(databaseItem.ToneUri == null? null: new Uri(databaseItem.ToneUri));
            reminder.SetVibrationEnabled(databaseItem.VibrationEnabled);
            reminder.SetSnoozeEnabled(databaseItem.SnoozeEnabled);
            reminder.SnoozeCount = databaseItem.SnoozeCount;
            reminder.SetEndDate(databaseItem.EndDate != null ? new DateTimeWrapper(databaseItem.EndDate.Value) : null);
            reminder.SetNextSubType(databaseItem.NextSubType);
            reminder.SetPreviousSubType(databaseItem.PreviousSubType);
            // Both stored names are parsed back into BgEvent with EnumUtil.Parse.
            reminder.SetBgEventTypeForWindow(EnumUtil.Parse<BgEvent>(databaseItem.TypeForWindow));
            reminder.SetPreviousBgEventTypeForWindow(EnumUtil.Parse<BgEvent>(databaseItem.PreviousTypeForWindow));
            return reminder;
        }
    }
}
