/*
 * Stores EntryTime records keyed by log book entry uuid. It can return the latest one, all of
 * them, or those within a time window.
 */
using System;
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public interface IEntryTimeRepository : IRepository
    {
        void Save(EntryTime entryTime);
        void Delete(string entryUuid);
        void ClearEntryTimes();

        EntryTime GetEntryTime(string logBookEntryUuid);

        EntryTime GetLatestEntryTime();

        /// <summary>
        /// The window starts at a GMT time given as a long and spans the duration.
        /// </summary>
        IEnumerable<EntryTime> GetWithinRange(long startTimeGmt, TimeSpan duration);

        IEnumerable<EntryTime> GetAllEntryTimes();
    }
}
