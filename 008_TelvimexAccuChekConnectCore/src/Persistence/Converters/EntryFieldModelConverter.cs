/*
 * Converts a logbook entry's notes, medications and health events into generic entry-field rows,
 * and converts those rows back. Each row keeps the owning logbook entry id, the creation time in
 * milliseconds since 1 January 1970, a fixed type tag and one text value. The reading methods
 * never check the type tag, so the caller must choose the method that matches the row's Type.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence.Model;

namespace Telvimex.AccuChekConnect.Core.Persistence.Converters
{
    /// <summary>
    /// Converter class for converting a LogbookEntry and its component to entry fields in the database
    /// and vice versa.
    /// </summary>
    public class EntryFieldModelConverter
    {
        /// <summary>
        /// Notes and medications produce rows of the same shape, so the "Note" or "Medication" Type
        /// tag is the only column that tells them apart.
        /// </summary>
        public EntryFieldDbItem ConvertNoteToPersistenceModel(Note note, int logbookEntryId)
        {
            return new EntryFieldDbItem
            {
                LogBookEntryId = logbookEntryId,
                Timestamp = note.Created.TimeInMillisSinceJan1970,
                Type = "Note",
                Value = note.Text,
            };
        }

        public EntryFieldDbItem ConvertMedicationToPersistenceModel(Medication medication, int logbookEntryId)
        {
            return new EntryFieldDbItem
            {
                LogBookEntryId = logbookEntryId,
                Timestamp = medication.Created.TimeInMillisSinceJan1970,
                Type = "Medication",
                Value = medication.Text,
            };
        }

        /// <summary>
        /// For health events, the Value column holds the Title rather than a Text property.
        /// </summary>
        public EntryFieldDbItem ConvertHealthEventToPersistenceModel(HealthEvent healthEvent, int logbookEntryId)
        {
            return new EntryFieldDbItem
            {
                LogBookEntryId = logbookEntryId,
                Timestamp = healthEvent.Created.TimeInMillisSinceJan1970,
                Type = "HealthEvent",
                Value = healthEvent.Title,
            };
        }

        /// <summary>
        /// Only Timestamp and Value are read back. LogBookEntryId and Type are dropped, so the
        /// rebuilt object does not know which logbook entry it came from.
        /// </summary>
        public HealthEvent ConvertHealthEventToDomainModel(EntryFieldDbItem healthEvent)
        {
            return new HealthEvent
            {
                Created = new DateTimeWrapper(healthEvent.Timestamp),
                Title = healthEvent.Value
            };
        }

        public Note ConvertNoteToDomainModel(EntryFieldDbItem note)
        {
            return new Note
            {
                Created = new DateTimeWrapper(note.Timestamp),
                Text = note.Value
            };
        }

        public Medication ConvertMedicationToDomainModel(EntryFieldDbItem medication)
        {
            return new Medication
            {
                Created = new DateTimeWrapper(medication.Timestamp),
                Text = medication.Value
            };
        }
    }
}
