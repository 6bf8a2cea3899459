/*
 * Stores BgEventReminder rows grouped under a structured test reminder id. Each of its own load,
 * save and delete methods takes that id.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel.Reminders;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public interface IBgEventReminderRepository : IRepository
    {
        IEnumerable<BgEventReminder> LoadForTestReminder(int structuredTestReminderId);
        void Save(BgEventReminder reminder, int structuredTestReminderId);
        void DeleteForTestReminder(int structuredTestReminderId);
    }
}
