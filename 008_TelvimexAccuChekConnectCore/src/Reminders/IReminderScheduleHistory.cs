/*
 * Records when reminders are expected to fire and when they were logged as firing, separately for
 * plain and structured-test reminders. It returns the expectations as database items and clears
 * them by reminder id, with a separate clear method for test reminders.
 */
namespace Telvimex.AccuChekConnect.Core.Reminders
{
    using System.Collections.Generic;
    using Telvimex.AccuChekConnect.Core.DomainModel;
    using Telvimex.AccuChekConnect.Core.Persistence.Model;

    public interface IReminderScheduleHistory
    {
        void LogExpectation(IReminder reminder, DateTimeWrapper nextReminder);
        void LogExpectation(IStructuredTestReminder reminder, DateTimeWrapper nextReminder);

        void Log(IReminder reminder, DateTimeWrapper now);
        void Log(IStructuredTestReminder reminder, DateTimeWrapper now);

        IEnumerable<ReminderScheduleHistoryDbItem> GetExpectedReminders();
        IEnumerable<ReminderScheduleHistoryDbItem> GetExpectedTestReminders();

        void CleanUp();

        void ClearExpectations(int reminderId);
        void ClearExpectationsForTest(int reminderId);
    }
}
