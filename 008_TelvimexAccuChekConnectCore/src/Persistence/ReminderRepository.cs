using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence.Converters;
using Telvimex.AccuChekConnect.Core.Persistence.Model;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    /// <summary>
    /// The implementation of the reminder repository.
    /// </summary>
    public class ReminderRepository : BaseRepository<ReminderDbItem>, IReminderRepository
    {
        /// <summary>
        /// The model converter for reminders. 
        /// </summary>
        private readonly ReminderModelConverter _converter;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReminderRepository"/> class.
        /// </summary>
        /// <param name="connectionFactory">The connection factory. Must not be <c>null</c>.</param>
        /// <param name="modelConverter">The model converter. Must not be <c>null</c>.</param>
        public ReminderRepository(IDatabaseConnectionFactory connectionFactory, ReminderModelConverter modelConverter)
            : base(connectionFactory)
        {
            _converter = modelConverter;
        }

        /// <see cref="IReminderRepository.LoadReminder" />
        public IReminder LoadReminder(int reminderId)
        {
            // SingleOrDefault returns null when no reminder has this id.
            return WithConnection(
                connection => connection.Table<ReminderDbItem>()
                    .Where(item => item.Id == reminderId)
                    .Select(_converter.ConvertToDomainModel)
                    .SingleOrDefault());
        }

        /// <see cref="IReminderRepository.Insert" />
        public void Insert(IReminder reminder)
        {
            var savedReminder = _converter.ConvertToPersistenceModel(reminder);

            // InsertOrReplace overwrites a row that has the same primary key, so calling this
            // again with a known id replaces the row instead of failing.
            InsertOrReplace(savedReminder);
        }

        /// <see cref="IReminderRepository.Save" />
        public void Save(IReminder reminder)
        {
            var savedReminder = _converter.ConvertToPersistenceModel(reminder);
            // The id returned by Upsert is written back to the reminder, so a reminder that is new
            // gets the id it was stored under, and later calls to Save or Delete refer to that
            // row.
            var id = Upsert(savedReminder);

            reminder.SetId(id);
        }

        /// <see cref="IReminderRepository.Delete" />
        public void Delete(IReminder reminder)
        {
            // Only the id is used to delete the row. If no row has that id, nothing is removed.
            WithConnection(connection => { connection.Delete<ReminderDbItem>(reminder.GetId()); });
        }

        /// <see cref="IReminderRepository.GetReminders" />
        public IEnumerable<IReminder> GetReminders()
        {
            // Rows are sorted by configured time before the list is materialised, and each row is
            // converted in memory after that.
            return WithConnection(
                connection => connection.Table<ReminderDbItem>()
                    .OrderByDescending(reminder => reminder.ConfiguredTime)
                    .ToList().Select(reminder => _converter.ConvertToDomainModel(reminder)).ToList());
        }
    }
}
