/*
 * Maintenance pass over stored structured test reminders. For each one it looks up the test by id:
 * if the test no longer exists, the reminder's notification is stopped and the reminder deleted;
 * if the test is marked PAST, the test scheduler is asked to stop that test's reminders. Tests in
 * any other status are left as they are. After every reminder is checked, the reminder scheduler
 * picks up missed reminders.
 */
using Telvimex.AccuChekConnect.Core.StructuredTesting;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Reminders
{
    using Logging;
    using Persistence;
    using Telvimex.AccuChekConnect.Core.Reminders;

    public class StructuredTestReminderCleaner : IReminderCleaner
    {
        private readonly IStructuredTestRepository _structuredTestRepository;
        private readonly ITestScheduler _testScheduler;
        private readonly IReminderScheduler _reminderScheduler;
        private readonly IStructuredTestReminderRepository _testReminderRepository;
        private readonly IAlarmBuilder _alarmBuilder;

        public StructuredTestReminderCleaner(
            IStructuredTestRepository structuredTestRepository, ITestScheduler testScheduler, IReminderScheduler reminderScheduler,
            IStructuredTestReminderRepository testReminderRepository, IAlarmBuilder alarmBuilder)
        {
            _structuredTestRepository = structuredTestRepository;
            _testScheduler = testScheduler;
            _reminderScheduler = reminderScheduler;
            _testReminderRepository = testReminderRepository;
            _alarmBuilder = alarmBuilder;
        }

        public void PerformReminderMaintenance()
        {
            Logger.Log<StructuredTestReminderCleaner>("Triggering check for cleaning up structured test reminders.");
            foreach (var reminder in _testReminderRepository.GetStructuredTestReminders())
            {
                RemoveRemindersAssociatedWithPastTests(reminder);
            }
            // Runs once after the loop, so it sees the repository after the deletions made above.
            _reminderScheduler.PickupMissedReminders();
        }


        private void RemoveRemindersAssociatedWithPastTests(IStructuredTestReminder reminder)
        {
            // For a StructuredTestReminder this throws when no test id was ever set, which ends
            // the whole pass.
            var testId = reminder.GetStructuredTestId();
            Logger.Log<StructuredTestReminderCleaner>("Found StructuredTestReminder for test id " + testId);
            var test = _structuredTestRepository.GetStructuredTest(testId);
            if (test == null)
            {
                Logger.Log<StructuredTestReminderCleaner>("Test is null, removing reminder with ID " + reminder.GetId());
                RemoveReminderAndStopNotifications(reminder);
            }
            else if(test.GetStatus() == StructuredTestStatus.PAST)
            {
                Logger.Log<StructuredTestReminderCleaner>("TestStatus is 'past', removing reminders for test id " + testId);
                _testScheduler.StopRemindersForTest(test);
            }
        }

        /// <summary>
        /// The notification is stopped while the reminder is still stored, and only then is the
        /// stored reminder deleted.
        /// </summary>
        private void RemoveReminderAndStopNotifications(IStructuredTestReminder reminder)
        {
            _alarmBuilder.StopNotificationForTest(reminder);
            _testReminderRepository.DeleteForTest(reminder);
        }
    }
}
