/*
 * Stores BG event reminders as children of a structured test reminder, keyed by the parent's id.
 * Loading, saving and bulk deletion all go by that id, and the injected converter translates
 * between domain and database items.
 */
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel.Reminders;
using Telvimex.AccuChekConnect.Core.Persistence.Converters;
using Telvimex.AccuChekConnect.Core.Persistence.Model;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public class BgEventReminderRepository : BaseRepository<BgEventReminderDbItem>, IBgEventReminderRepository
    {
        private readonly BgEventReminderModelConverter _converter;

        public BgEventReminderRepository(IDatabaseConnectionFactory connectionFactory, BgEventReminderModelConverter modelConverter)
            : base(connectionFactory)
        {
            _converter = modelConverter;
        }

        public IEnumerable<BgEventReminder> LoadForTestReminder(int structuredTestReminderId)
        {
            // The inner ToList runs the query, and the outer one forces every conversion before
            // WithConnection returns; no matching rows gives an empty list.
            return WithConnection(connection => 
                                  connection.Table<BgEventReminderDbItem>().Where(r => r.StructuredTestReminderId == structuredTestReminderId).ToList()
                                  .Select(reminder => _converter.ConvertToDomainModel(reminder)).ToList());
        }

        public void Save(BgEventReminder reminder, int structuredTestReminderId)
        {
            WithConnection(connection =>
                {
                    var item = _converter.ConvertToPersistenceModel(reminder);
                    // The parent id comes from the argument, not from the domain reminder, and is
                    // set on the converted item before the upsert writes it.
                    item.StructuredTestReminderId = structuredTestReminderId;
                    Upsert(item);
                });
        }

        public void DeleteForTestReminder(int structuredTestReminderId)
        {
            WithConnection(connection => connection.Table<BgEventReminderDbItem>().Delete(r => r.StructuredTestReminderId == structuredTestReminderId));
        }
    }
}
