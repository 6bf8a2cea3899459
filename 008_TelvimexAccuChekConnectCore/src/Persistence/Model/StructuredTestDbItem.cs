using System;

using SQLite;

using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.Persistence.Model
{
    /// <summary>
    /// A class (POCO) representing a persisted structured test.
    /// 
    /// This POCO class implements the interface <see cref="IDbItem"/> and is annotated with SQLite-net attributes.
    /// <para>
    /// See <see cref="DomainModel.StructuredTest"/> for the general concept of a
    /// structured test.
    /// </para>
    /// </summary>
    public class StructuredTestDbItem : IDbItem
    {
        /// <summary>
        /// Auto-assigned by SQLite on insert, so a new row keeps 0 here until it has been saved.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        public string ReminderType { get; set; }

        public string Status { get; set; }

        public string Type { get; set; }

        public string Uuid { get; set; }

        public string Response1 { get; set; }

        public string Response2 { get; set; }

        public string Response3 { get; set; }

        /// <summary>
        /// Milliseconds since 1 January 1970. Only the instant is stored here, and the time zone is
        /// not kept.
        /// </summary>
        public Int64 StartDate { get; set; }

        /// <summary>
        /// If the test gives no text, the converter formats one from StartDate, so three-day rows
        /// always have a value.
        /// </summary>
        public string StartDateText { get; set; }

        /// <summary>
        /// Minutes since midnight, from Time.TotalMinutes(). For example, 07:30 is stored as 450.
        /// </summary>
        public int BreakfastTime { get; set; }

        public int LunchTime { get; set; }

        public int DinnerTime { get; set; }

        public int Bedtime { get; set; }

        public string EventType { get; set; }

        public string EventSubtype { get; set; }

        public int EventTime { get; set; }

        public int Duration { get; set; }

        /// <summary>
        /// Glucose threshold in mg/dL. It is null when the tip test has none.
        /// </summary>
        public decimal? Threshold { get; set; }
    }
}
