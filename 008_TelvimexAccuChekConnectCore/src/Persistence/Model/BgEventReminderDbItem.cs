/*
 * SQLite row for a blood-glucose event reminder. StructuredTestReminderId links it to its
 * structured test reminder, and it holds separate type, subtype and enable settings for the pre
 * and post parts.
 */
using System;

using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence.Model
{
    /// <summary>
    /// Database entity of bg event reminders.
    /// </summary>
    public class BgEventReminderDbItem : IDbItem
    {
        /// <summary>
        /// SQLite assigns Id on insert because of the AutoIncrement attribute.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        public int StructuredTestReminderId { get; set; }

        public string PreType { get; set; }

        public string PostType { get; set; }

        public Int64 ConfiguredTime { get; set; }

        /// <summary>
        /// PostTime and ExpirePost are nullable, so a row can be stored without post-event timing.
        /// </summary>
        public Int64? PostTime { get; set; }

        public Int64 LastPreTime { get; set; }

        public Int64? ExpirePost { get; set; }

        public double Duration { get; set; }
        
        public bool EnablePost { get; set; }

        public bool EnablePre { get; set; }

        public string PreSubType { get; set; }

        public string PostSubType { get; set; }

        public bool UsePostIndex { get; set; }
    }
}
