/*
 * A typed text value linked to a logbook entry by LogBookEntryId. Type holds one of the three
 * constants, so notes, medications and health events all share one table.
 */
using System;
using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence.Model
{
    public class EntryFieldDbItem : IDbItem
    {
        public const string NoteType = "Note";
        public const string MedicationType = "Medication";
        public const string HealthEventType = "HealthEvent";

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int LogBookEntryId { get; set; }

        public long Timestamp { get; set; }

        public string Value { get; set; }

        public string Type { get; set; }
    }
}
