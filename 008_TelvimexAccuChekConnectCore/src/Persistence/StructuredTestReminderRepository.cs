/*
 * Persists structured test reminders together with their BG event reminders, which the child
 * repository stores under the parent's id. Each write replaces the whole child set: existing
 * children for the id are deleted, then each event is saved again, all inside one
 * WithinTransaction call. Reads rebuild each reminder from its row and add its children sorted by
 * configured time.
 */
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence.Converters;
using Telvimex.AccuChekConnect.Core.Persistence.Model;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public class StructuredTestReminderRepository : BaseRepository<StructuredTestReminderDbItem>, IStructuredTestReminderRepository
    {
        private readonly StructuredTestReminderModelConverter _converter;
        private readonly IBgEventReminderRepository _bgEventReminderRepository;

        public StructuredTestReminderRepository(IDatabaseConnectionFactory connectionFactory, StructuredTestReminderModelConverter modelConverter, 
            IBgEventReminderRepository bgEventReminderRepository) : base(connectionFactory)
        {
            _converter = modelConverter;
            _bgEventReminderRepository = bgEventReminderRepository;
        }

        public IStructuredTestReminder LoadReminder(int reminderId)
        {
            // SingleOrDefault gives the default when no row has the id and throws if more than one
            // does.
            return WithConnection(connection => connection.Table<StructuredTestReminderDbItem>().Where(item=>item.Id == reminderId).Select(ConvertToDomainModel).SingleOrDefault());
        }

        public void InsertForTest(IStructuredTestReminder reminder)
        {
            WithinTransaction(_ => 
            {
                var item = _converter.ConvertToPersistenceModel(reminder);
                // Insert-or-replace keeps the reminder's own id and writes none back, so the
                // children below are keyed by the id the caller supplied.
                InsertOrReplace(item);
                _bgEventReminderRepository.DeleteForTestReminder(reminder.GetId());
                for (var i = 0; i < reminder.Size(); i++) 
                {
                    _bgEventReminderRepository.Save(reminder.GetBgEvent(i), reminder.GetId());
                }
            });
        }

        public void SaveForTest(IStructuredTestReminder reminder)
        {
            WithinTransaction(_ =>
            {
                var item = _converter.ConvertToPersistenceModel(reminder);
                // The id must be set before the children are saved, because a new reminder only
                // gets its id from this upsert and the children are keyed by it.
                reminder.SetId(Upsert(item));
                _bgEventReminderRepository.DeleteForTestReminder(reminder.GetId());
                for (var i = 0; i < reminder.Size(); i++)
                {
                    _bgEventReminderRepository.Save(reminder.GetBgEvent(i), reminder.GetId());
                }
            });
        }

        public void DeleteForTest(IStructuredTestReminder reminder)
        {
            WithinTransaction(connection =>
            {
                // The parent row and its children are both removed by the same id.
                connection.Delete<StructuredTestReminderDbItem>(reminder.GetId());
                _bgEventReminderRepository.DeleteForTestReminder(reminder.GetId());
            });
        }

        public IEnumerable<IStructuredTestReminder> GetStructuredTestReminders()
        {
            return WithConnection(connection => connection.Table<StructuredTestReminderDbItem>()
                .Select(ConvertToDomainModel).ToList());
        }

        public IStructuredTestReminder GetReminderForTest(StructuredTest test)
        {
            // If several reminders point at the test, only the first is returned.
            return WithConnection(connection => connection.Table<StructuredTestReminderDbItem>().Where(r => r.StructuredTestId == test.Id)
                .Select(ConvertToDomainModel).FirstOrDefault());
        }

        private IStructuredTestReminder ConvertToDomainModel(StructuredTestReminderDbItem dbItem)
        {
            var result = _converter.ConvertToDomainModel(dbItem);
            // Children are added in ascending configured time, so GetBgEvent(i) follows that order
            // rather than row order.
            foreach (var dbBgEventReminder in _bgEventReminderRepository.LoadForTestReminder(dbItem.Id).OrderBy(r => r.GetConfiguredTime().TimeInMillisSinceJan1970))
            {
                result.Add(dbBgEventReminder);
            }
            return result;
        }
    }
}
