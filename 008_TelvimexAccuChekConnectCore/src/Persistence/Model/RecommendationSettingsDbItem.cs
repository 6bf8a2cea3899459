/*
 * SQLite row for recommendation settings, linked to a logbook entry by uuid, with a timestamp and
 * a recommendation type.
 */
using System;

using SQLite;


namespace Telvimex.AccuChekConnect.Core.Persistence.Model
{
    /// <summary>
    /// Database entity of RecommendationSettings.
    /// </summary>
    public class RecommendationSettingsDbItem : IDbItem
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        public string LogBookEntryUuid { get; set; }

        public Int64 TimeStamp { get; set; }

        public string RecType { get; set; }

        /// <summary>
        /// Bolus settings, time blocks, exercises and health events are each stored as a single
        /// string column.
        /// </summary>
        public string BolusSettings { get; set; }

        public string TimeBlocks { get; set; }

        public string Exercises { get; set; }

        public string HealthEvents { get; set; }
    }
}
