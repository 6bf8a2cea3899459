/*
 * One reminder configuration: a ConfiguredTime stored as a long, a type and subtype, snooze,
 * vibration and tone options, and a snooze count. Repeating days are seven separate weekday
 * booleans, so each day is its own column.
 */
using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence.Model
{
    public class ReminderDbItem : IDbItem
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public long ConfiguredTime { get; set; }

        public bool IsEnabled { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }

        public string Subtype { get; set; }

        public bool SnoozeEnabled { get; set; }

        public bool VibrationEnabled { get; set; }

        public string ToneUri { get; set; }

        public bool IsRepeating { get; set; }

        public int SnoozeCount { get; set; }

        public bool RepeatSunday { get; set; }

        public bool RepeatMonday { get; set; }

        public bool RepeatTuesday { get; set; }

        public bool RepeatWednesday { get; set; }

        public bool RepeatThursday { get; set; }

        public bool RepeatFriday { get; set; }

        public bool RepeatSaturday { get; set; }
    }
}
