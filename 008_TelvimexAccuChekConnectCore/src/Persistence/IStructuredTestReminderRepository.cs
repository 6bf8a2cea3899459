/*
 * Stores the reminder tied to a structured test. Reminders are loaded by reminder id, found by
 * test, or listed all together, and are saved, inserted or deleted per test.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public interface IStructuredTestReminderRepository : IRepository
    {
        IStructuredTestReminder LoadReminder(int reminderId);

        void SaveForTest(IStructuredTestReminder reminder);

        void InsertForTest(IStructuredTestReminder reminder);

        void DeleteForTest(IStructuredTestReminder reminder);

        IEnumerable<IStructuredTestReminder> GetStructuredTestReminders();

        IStructuredTestReminder GetReminderForTest(StructuredTest test);
    }
}
