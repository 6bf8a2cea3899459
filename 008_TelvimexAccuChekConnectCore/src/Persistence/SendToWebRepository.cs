/*
 * Keeps a log of uuids in WebSendLogDbItem rows: IsRecordInRepo reports whether any row has the
 * given uuid, and AddRecord inserts a new row without checking for an existing one.
 */
using System.Linq;
using Telvimex.AccuChekConnect.Core.Persistence.Model;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public class SendToWebRepository : BaseRepository<WebSendLogDbItem>, ISendToWebRepository
    {
        public SendToWebRepository(IDatabaseConnectionFactory connectionFactory) : base(connectionFactory)
        {
        }

        public bool IsRecordInRepo(string uuid)
        {
            return WithConnection(connection => connection.Table<WebSendLogDbItem>().Where(item => item.Uuid == uuid).FirstOrDefault()) != null;
        }

        public void AddRecord(string uuid)
        {
            Insert(new WebSendLogDbItem { Uuid = uuid });
        }
    }
}
