using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Presentation.LogBook;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    /// <summary>
    /// Logbook entries are addressed both by integer row ID and by UUID; other repositories link to
    /// them by one or the other.
    /// </summary>
    public interface ILogBookEntryRepository : IRepository
    {
        /// <summary>
        /// Save the log book entry. If it has an existing ID then the entry will be updated instead, otherwise
        /// it will be inserted.
        /// </summary>
        /// <param name="item">the log book entry to save</param>
        /// <returns>the row ID of the saved entry</returns>
        int Save(LogBookEntry item);

        /// <summary>
        /// Save the log book entry, ignoring its ID if it has one -- database will automatically generate a new ID.
        /// </summary>
        /// <param name="item">the log book entry to save.</param>
        /// <returns>the row ID of the saved entry.</returns>
        int SaveViaInsert(LogBookEntry item);

        /// <summary>
        /// Save all entries, replacing where necessary. Entries are saved in their order in the collection.
        /// </summary>
        /// <param name="items">the collection of entries to save</param>
        /// <param name="forceInsert">whether to ignore the entry ID and insert a new row</param>
        void SaveAll(IEnumerable<LogBookEntry> items, bool forceInsert = true);

        /// <summary>
        /// Insert all entries without considering current db state (ie. assumes no duplicates).
        /// </summary>
        /// <param name="items">the collection of entries to insert</param>
        void InsertAllForUpgrade(IEnumerable<LogBookEntry> items);

        /// <summary>
        /// Removes only this entry's row.
        /// </summary>
        void Delete(LogBookEntry item);

        IEnumerable<LogBookEntry> GetByFilter(LogBookFilter filter);
        LogBookEntry GetLatestEntry();
        /// <summary>
        /// Skips entries dated after the current time, which GetLatestEntry may return.
        /// </summary>
        LogBookEntry GetLatestEntryNotInFuture();

        LogBookEntry GetOldestEntry();
        
        /// <summary>
        /// The 24-hour window ends at the newest entry, not at the current time.
        /// </summary>
        IEnumerable<LogBookEntry> Get24HoursOfEntriesFromLatest();

        IEnumerable<LogBookEntry> GetEntriesForPastNumberOfDays(int numberOfDays);

        IEnumerable<LogBookEntry> GetEntriesBetweenDates(DateTimeWrapper startDate, DateTimeWrapper endDate);

        IEnumerable<LogBookEntry> GetEntriesForDay(int dayId);

        IEnumerable<LogBookEntry> GetAllEntries();

        /// <summary>
        /// Only entries that came from a meter are considered.
        /// </summary>
        LogBookEntry GetMostRecentEntryFromMeter();
        
        /// <summary>
        /// Removes the day link from the entries while keeping the entries themselves.
        /// </summary>
        void UnlinkAllEntriesFromDay(Day day);

        /// <summary>
        /// Load the entry with the specified ID.
        /// </summary>
        /// <param name="id">the log book entry ID</param>
        /// <returns>the log book entry</returns>
        LogBookEntry GetEntry(int id);

        /// <summary>
        /// Load the entry with the specified UUID.
        /// </summary>
        /// <param name="uuid">the log book entry uuid</param>
        /// <returns>the log book entry</returns>
        LogBookEntry GetEntry(string uuid);
        
        /// <summary>
        /// Returns the single earliest metered entry after the given time.
        /// </summary>
        LogBookEntry GetOldestMeteredLogBookEntryNewerThan(DateTimeWrapper time);

        /// <summary>
        /// Clears bolus history across all entries.
        /// </summary>
        void ResetBolusHistory();
    }
}
