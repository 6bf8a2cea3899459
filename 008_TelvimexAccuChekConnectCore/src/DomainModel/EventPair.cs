using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// One pair of a testing-in-pairs test: the reading before the event and the one after it. It
    /// is stored as a day of the test, numbered 1 to 7, and has no date of its own.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class EventPair : Day
    {
        /// <summary>
        /// A started pair must be finished within this time after its pre-event reading; after
        /// that it is locked, complete or not.
        /// </summary>
        public static readonly TimeSpan PairWindow = TimeSpan.FromHours(22);

        private LogBookEntry _preEventEntry;
        private LogBookEntry _postEventEntry;

        [JsonConstructor]
        public EventPair()
        {
        }

        public EventPair(int testId, int pairNumber) : base(testId, pairNumber, null)
        {
        }

        /// <summary>
        /// The reading just before the entry with this id, taking the pairs in order and each
        /// pair's pre reading before its post reading; null for the first reading. An id found in
        /// no pair (an entry not saved yet) gives the last reading of the test.
        /// </summary>
        public static LogBookEntry GetPreviousOrLastEntry(List<EventPair> pairs, int entryId)
        {
            var entries = new List<LogBookEntry>();
            foreach (var pair in pairs)
            {
                entries.AddRange(pair.GetEntries());
            }

            var index = entries.FindIndex(e => e.Id == entryId);
            if (index < 0)
            {
                return entries.Count > 0 ? entries[entries.Count - 1] : null;
            }
            return index > 0 ? entries[index - 1] : null;
        }

        public virtual int GetPairNumber()
        {
            return GetDayNumber();
        }

        public virtual LogBookEntry GetPreEventEntry()
        {
            return _preEventEntry;
        }

        public virtual void SetPreEventEntry(LogBookEntry entry)
        {
            _preEventEntry = entry;
        }

        public virtual LogBookEntry GetPostEventEntry()
        {
            return _postEventEntry;
        }

        public virtual void SetPostEventEntry(LogBookEntry entry)
        {
            _postEventEntry = entry;
        }

        /// <summary>
        /// The pre- and post-event readings that are present, in that order.
        /// </summary>
        public override List<LogBookEntry> GetEntries()
        {
            var entries = new List<LogBookEntry>();
            if (_preEventEntry != null)
            {
                entries.Add(_preEventEntry);
            }
            if (_postEventEntry != null)
            {
                entries.Add(_postEventEntry);
            }
            return entries;
        }

        public virtual bool IsStarted()
        {
            return _preEventEntry != null;
        }

        public override bool IsCompleted()
        {
            return _preEventEntry != null && _postEventEntry != null;
        }

        public override bool HasLogBookEntries()
        {
            return IsStarted() || _postEventEntry != null;
        }

        /// <summary>
        /// A complete pair is locked; a started one locks once its window after the pre-event
        /// reading has passed. A pair not started yet is open.
        /// </summary>
        public override bool IsLocked()
        {
            if (IsCompleted())
            {
                return true;
            }
            return IsStarted() && DateTimeWrapper.Now.After(_preEventEntry.Timestamp.Add(PairWindow));
        }
    }
}
