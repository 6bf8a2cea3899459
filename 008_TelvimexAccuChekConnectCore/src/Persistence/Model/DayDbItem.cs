/*
 * One day of a structured test, linked by StructuredTestId, with its Number, a Date stored as a
 * long and its Status as text.
 */
using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence.Model
{
    public class DayDbItem : IDbItem
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int StructuredTestId { get; set; }

        public int Number { get; set; }

        public long Date { get; set; }

        public string Status { get; set; }
    }
}
