/*
 * One scheduled occurrence of a reminder, linked by ReminderId, with its expected time as a long.
 * Status uses the constants, where 0 means Future and 1 means Past.
 */
using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence.Model
{
    public class ReminderScheduleHistoryDbItem : IDbItem
    {
        public const int Future = 0;
        public const int Past = 1;

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int ReminderId { get; set; }

        public long ExpectedTime { get; set; }

        public int Status { get; set; }

        public string ReminderType { get; set; }
    }
}
