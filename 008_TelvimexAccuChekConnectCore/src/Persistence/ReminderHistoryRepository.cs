/*
 * Keeps a history of reminder schedule entries, each marked Past or Future, and queries them by
 * reminder Id, reminder type and expected time in milliseconds since 1970. It works on
 * ReminderScheduleHistoryDbItem directly, with no converter.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Persistence.Model;
using System.Collections.Generic;
using System.Linq;
using SQLite;



namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public class ReminderHistoryRepository : BaseRepository<ReminderScheduleHistoryDbItem>, IReminderHistoryRepository
    {

        public ReminderHistoryRepository(IDatabaseConnectionFactory connectionFactory)
            : base(connectionFactory)
        {
        }

        public void Save(ReminderScheduleHistoryDbItem entry)
        {
            WithConnection(c =>
            {
                // Before the entry is stored, every Future row is deleted for all reminder Ids and
                // types, not only the entry's own. Upsert takes the lock again on the same thread,
                // which Monitor allows. A Busy retry reruns both the delete and the upsert.
                c.Table<ReminderScheduleHistoryDbItem>().Delete(r => r.Status == ReminderScheduleHistoryDbItem.Future);
                Upsert(entry);
            });
        }

        public ReminderScheduleHistoryDbItem FindEntryWithin(DateTimeWrapper time, int reminderId, string reminderType, TimeSpan window)
        {
            // The window applies on both sides and both ends are inclusive. With a 5-minute window
            // of 300,000 ms, time T matches ExpectedTime from T − 300000 to T + 300000. The cast
            // drops any fraction of a millisecond.
            var windowMilliseconds = (long)window.TotalMilliseconds;
            var upperBound = time.TimeInMillisSinceJan1970 + windowMilliseconds;
            var lowerBound = time.TimeInMillisSinceJan1970 - windowMilliseconds;

            // Returns null when no entry matches. With several matches, FirstOrDefault picks one,
            // and no ordering is given.
            return WithConnection(c =>
                        c.Table<ReminderScheduleHistoryDbItem>()
                         .Where(r => r.ReminderId == reminderId)
                         .Where(r => r.ReminderType == reminderType)
                         .Where(r => r.ExpectedTime <= upperBound && r.ExpectedTime >= lowerBound)
                         .FirstOrDefault());
        }

        public IEnumerable<ReminderScheduleHistoryDbItem> GetFutureReminders(string reminderType)
        {
            return WithConnection(c =>
                     c.Table<ReminderScheduleHistoryDbItem>()
                      .Where(r => r.Status == ReminderScheduleHistoryDbItem.Future)
                      .Where(r => r.ReminderType == reminderType)
                      .ToList());
        }

        public void DeletePastOlderThan(DateTimeWrapper threshold)
        {
            // Only Past rows strictly before the threshold are removed. Future rows stay, whatever
            // their time.
            WithConnection(c =>
                     c.Table<ReminderScheduleHistoryDbItem>()
                      .Delete(r => r.ExpectedTime < threshold.TimeInMillisSinceJan1970 &&
                                   r.Status == ReminderScheduleHistoryDbItem.Past));
        }

        public void DeleteFutureForReminder(int reminderId, string reminderType)
        {
            // Clears only the Future rows of one reminder Id and type and leaves its Past history
            // in place.
            WithConnection(c =>
                     c.Table<ReminderScheduleHistoryDbItem>()
                      .Delete(r => r.ReminderId == reminderId &&
                                   r.ReminderType == reminderType &&
                                   r.Status == ReminderScheduleHistoryDbItem.Future));
        }
    }
}
