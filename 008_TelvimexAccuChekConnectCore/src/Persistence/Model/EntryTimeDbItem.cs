using System;
using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence.Model
{
    /// <summary>
    /// Database entity of an entry time.
    /// </summary>
    public class EntryTimeDbItem : IDbItem
    {
        /// <summary>
        /// BaseTime, Delta and CombinedTime are all stored. Nothing here keeps CombinedTime equal
        /// to BaseTime + Delta, so writers must update all three together.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the logbook entry uuid.
        /// </summary>
        /// <value>The logbook entry uuid.</value>
        public string LogBookEntryUuid { get; set; }

        /// <summary>
        /// Gets or sets the base time.
        /// The base time of the event the activity was linked to.
        /// </summary>
        /// <value>The base time.</value>
        public Int64 BaseTime { get; set; }

        /// <summary>
        /// Gets or sets the delta.
        /// delta time between the activity and the linked event
        /// </summary>
        /// <value>The delta.</value>
        public Int64 Delta { get; set; }

        /// <summary>
        /// Gets or sets the combined time.
        /// Time of the activity. Represents the baseTime + delta
        /// </summary>
        /// <value>The combined time.</value>
        public Int64 CombinedTime { get; set; }
    }
}
