using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    /// <summary>
    /// Reminder storage that gives back the concrete model type for each stored reminder.
    /// </summary>
    public interface IReminderRepository : IRepository
    {
        /// <summary>
        /// Load the reminder with the specified ID and correct model type.
        /// Throws exception if reminder data not set.
        /// </summary>
        /// <param name="reminderId">the reminder ID to load.</param>
        /// <returns>the reminder</returns>
        IReminder LoadReminder(int reminderId);

        /// <summary>
        /// If the reminder has an ID on it already then it will be updated, otherwise a new one will be created.
        /// </summary>
        /// <param name="reminder"></param>
        void Save(IReminder reminder);

        /// <summary>
        /// Always inserts a new row with a new DB-assigned ID.
        /// </summary>
        /// <param name="reminder"></param>
        void Insert(IReminder reminder);

        /// <summary>
        /// Delete the entry from the database.
        /// </summary>
        /// <param name="reminder">the reminder to delete.</param>
        void Delete(IReminder reminder);

        /// <summary>
        /// Returns every stored reminder.
        /// </summary>
        IEnumerable<IReminder> GetReminders();
    }
}
