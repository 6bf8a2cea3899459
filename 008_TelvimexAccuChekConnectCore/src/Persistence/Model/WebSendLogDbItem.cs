/*
 * Stores Uuids under a Unique index, so each Uuid can be inserted only once, and a duplicate
 * insert fails.
 */
using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence.Model
{
    public class WebSendLogDbItem : IDbItem
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [Unique]
        public string Uuid { get; set; }
    }
}
