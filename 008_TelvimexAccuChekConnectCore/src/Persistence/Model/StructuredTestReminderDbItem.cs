/*
 * SQLite row holding the alert options of a reminder that belongs to the structured test
 * referenced by StructuredTestId.
 */
using System;

using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence.Model
{
    /// <summary>
    /// Database entity of a structured test reminders.
    /// </summary>
    public class StructuredTestReminderDbItem : IDbItem
    {
        /// <summary>
        /// SQLite assigns Id on insert.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        public int StructuredTestId { get; set; }

        public string ToneUri { get; set; }

        public bool VibrationEnabled { get; set; }

        public bool SnoozeEnabled { get; set; }

        public int SnoozeCount { get; set; }

        /// <summary>
        /// EndDate is nullable, so a reminder can be stored without an end date.
        /// </summary>
        public Int64? EndDate { get; set; }

        public string NextSubType { get; set; }

        public string PreviousSubType { get; set; }

        public string TypeForWindow { get; set; }

        public string PreviousTypeForWindow { get; set; }
    }
}
