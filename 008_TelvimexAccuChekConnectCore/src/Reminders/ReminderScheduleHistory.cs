/*
 * Records when reminders are expected and when they actually fire, as
 * ReminderScheduleHistoryDbItem rows in a history repository keyed by reminder id and a type
 * string. The public overloads for weekly and structured-test reminders pass into private methods
 * that differ only in the ReminderType they add. Log updates an entry found within one minute of
 * now instead of adding a second row. Queries and deletions filter by the enum member name, so
 * those names are part of the stored data.
 */
using System;
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Persistence.Model;

namespace Telvimex.AccuChekConnect.Core.Reminders
{
    public class ReminderScheduleHistory : IReminderScheduleHistory
    {
        private readonly IReminderHistoryRepository _historyRepository;

        public ReminderScheduleHistory(IReminderHistoryRepository historyRepository)
        {
            _historyRepository = historyRepository;
        }

        public void LogExpectation(IReminder reminder, DateTimeWrapper nextReminder)
        {
            LogExpectation(reminder.GetId(), nextReminder, ReminderType.Weekly);
        }

        public void LogExpectation(IStructuredTestReminder reminder, DateTimeWrapper nextReminder)
        {
            LogExpectation(reminder.GetId(), nextReminder, ReminderType.StructuredTest);
        }

        private void LogExpectation(int reminderId, DateTimeWrapper nextReminder, ReminderType type)
        {
            // Expectation rows get the time in milliseconds since 1970 and the type name; Status
            // is not set here.
            var scheduleHistoryDbItem = new ReminderScheduleHistoryDbItem
                {
                    ReminderId = reminderId,
                    ExpectedTime = nextReminder.TimeInMillisSinceJan1970,
                    ReminderType = type.ToString()
                };

            _historyRepository.Save(scheduleHistoryDbItem);
        }

        public void Log(IReminder reminder, DateTimeWrapper now)
        {
            Log(reminder.GetId(), now, ReminderType.Weekly);
        }

        public void Log(IStructuredTestReminder reminder, DateTimeWrapper now)
        {
            Log(reminder.GetId(), now, ReminderType.StructuredTest);
        }

        private void Log(int reminderId, DateTimeWrapper now, ReminderType type)
        {
            // The one-minute window folds an expectation into the actual firing. An entry expected
            // at 10:00:00 and logged at 10:00:40 is turned into a past record with the 10:00:40
            // time.
            var previousRecord = _historyRepository.FindEntryWithin(now, reminderId, type.ToString(), TimeSpan.FromMinutes(1));
            if (previousRecord != null)
            {
                previousRecord.Status = ReminderScheduleHistoryDbItem.Past;
                previousRecord.ExpectedTime = now.TimeInMillisSinceJan1970;
                _historyRepository.Save(previousRecord);
            }
            else
            {
                var item = new ReminderScheduleHistoryDbItem
                    {
                        ReminderId = reminderId,
                        ExpectedTime = now.TimeInMillisSinceJan1970,
                        Status = ReminderScheduleHistoryDbItem.Past
                    };
                _historyRepository.Save(item);
            }
        }

        /// <summary>
        /// The members are stored and queried through ToString, so renaming one stops matching rows
        /// already saved under the old name.
        /// </summary>
        public enum ReminderType
        {
            Weekly,
            StructuredTest
        }

        public IEnumerable<ReminderScheduleHistoryDbItem> GetExpectedReminders()
        {
            return _historyRepository.GetFutureReminders(ReminderType.Weekly.ToString());
        }

        public IEnumerable<ReminderScheduleHistoryDbItem> GetExpectedTestReminders()
        {
            return _historyRepository.GetFutureReminders(ReminderType.StructuredTest.ToString());
        }

        public void CleanUp()
        {
            // Only past entries older than 14 days before the current time are removed. A run on
            // the 30th deletes past rows from before the 16th.
            _historyRepository.DeletePastOlderThan(DateTimeWrapper.Now.Subtract(TimeSpan.FromDays(14)));
        }

        public void ClearExpectations(int reminderId)
        {
            ClearExpectations(reminderId, ReminderType.Weekly);
        }

        public void ClearExpectationsForTest(int reminderId)
        {
            ClearExpectations(reminderId, ReminderType.StructuredTest);
        }

        private void ClearExpectations(int reminderId, ReminderType type)
        {
            // Only future entries for this id and type are removed; past history stays until
            // CleanUp.
            _historyRepository.DeleteFutureForReminder(reminderId, type.ToString());
        }
    }
}
