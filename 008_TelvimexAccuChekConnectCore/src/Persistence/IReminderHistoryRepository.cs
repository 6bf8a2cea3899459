/*
 * Records scheduled reminder occurrences as ReminderScheduleHistoryDbItem rows, keyed by a
 * reminder id and a reminder type string.
 */
using System;
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.Persistence.Model;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public interface IReminderHistoryRepository : IRepository
    {
        void Save(ReminderScheduleHistoryDbItem entry);
        /// <summary>
        /// Looks for an entry for the given reminder id and type whose time lies within the window
        /// of the given time.
        /// </summary>
        ReminderScheduleHistoryDbItem FindEntryWithin(DateTimeWrapper time, int reminderId, string reminderType, TimeSpan window);
        IEnumerable<ReminderScheduleHistoryDbItem> GetFutureReminders(string reminderType);
        void DeletePastOlderThan(DateTimeWrapper threshold);
        void DeleteFutureForReminder(int reminderId, string reminderType);
    }
}
