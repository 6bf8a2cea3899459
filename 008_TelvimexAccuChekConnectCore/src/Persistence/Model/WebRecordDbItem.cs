/*
 * Records an Operation string for an item identified by Type and Uuid, with a timestamp stored as
 * a long.
 */
using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence.Model
{
    public class WebRecordDbItem : IDbItem
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string Type { get; set; }

        public string Uuid { get; set; }
 
        public string Operation { get; set; }

        public long Timestamp { get; set; }
    }
}
