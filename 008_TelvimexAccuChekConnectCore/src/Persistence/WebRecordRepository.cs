/*
 * Holds WebRecord items as WebRecordDbItem rows and announces new ones on the TinyMessenger hub.
 * Save and SaveAll insert converted records and then publish one WebRecordAddedMessage per call.
 * GetNext, Delete, Count and IsEmpty read a row, remove it by Id and report how many remain.
 */
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence.Converters;
using Telvimex.AccuChekConnect.Core.Persistence.Model;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public class WebRecordRepository : BaseRepository<WebRecordDbItem>, IWebRecordRepository
    {
        private readonly WebRecordModelConverter _converter;
	    private readonly ITinyMessengerHub _messageHub;

        public WebRecordRepository(IDatabaseConnectionFactory connectionFactory, WebRecordModelConverter converter, ITinyMessengerHub messageHub) : base(connectionFactory)
        {
            _converter = converter;
	        _messageHub = messageHub;
        }

        public void Save(WebRecord item)
        {
            // Insert's return value becomes the item's Id, which Delete later uses to remove the
            // row.
            item.Id = Insert(_converter.ConvertToPersistenceModel(item));
	        _messageHub.Publish(new WebRecordAddedMessage(this));
        }

        public void SaveAll(IEnumerable<WebRecord> items)
        {
            var models = items.Select(_converter.ConvertToPersistenceModel).ToList();

	        // Unlike Save, ids are not copied back to the items, and the message is published once
	        // per batch, even for an empty list.
	        WithConnection(connection => connection.InsertAll(models, true));
	        _messageHub.Publish(new WebRecordAddedMessage(this));
        }

        public WebRecord GetNext()
        {
            // No ordering is applied, and First throws when the table is empty, so check IsEmpty
            // before calling.
            return WithConnection(connection => _converter.ConvertToDomainModel(connection.Table<WebRecordDbItem>().First()));
        }

        public void Delete(WebRecord item)
        {
            WithConnection(connection => connection.Delete<WebRecordDbItem>(item.Id));
        }

        public bool IsEmpty()
        {
            return Count() == 0;
        }

        public int Count()
        {
            return WithConnection(connection => connection.Table<WebRecordDbItem>().Count());
        }

        public bool IsUuidInRepo(string uuid)
        {
            return WithConnection(connection => connection.Table<WebRecordDbItem>().FirstOrDefault(item => item.Uuid == uuid))
                   != null;
        }
    }
}
