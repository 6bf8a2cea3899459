/*
 * Stores the notes, medications and health events attached to log book entries. Saves and deletes
 * are keyed by an entry id and lookups by log book entry id, and it offers limited lists of unique
 * values.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public interface IEntryFieldRepository : IRepository
    {
        void SaveNotes(IEnumerable<Note> notes, int id);
        void DeleteNotes(int id);

        void SaveMedications(IEnumerable<Medication> medications, int id);
        void DeleteMedications(int id);

        void SaveHealthEvents(IEnumerable<HealthEvent> events, int id);
        void DeleteHealthEvents(int id);

        IEnumerable<Note> GetNotesByLogBookEntryId(int logbookEntryId);
        IEnumerable<Medication> GetMedicationsByLogBookEntryId(int logbookEntryId);
        IEnumerable<HealthEvent> GetHealthEventsByLogBookEntryId(int logbookEntryId);

        /// <summary>
        /// Each of the three unique-value lookups takes an int limit.
        /// </summary>
        IEnumerable<Note> GetUniqueNotes(int limit);
        IEnumerable<Medication> GetUniqueMedications(int limit);
        IEnumerable<HealthEvent> GetUniqueHealthEvents(int limit);
    }
}
