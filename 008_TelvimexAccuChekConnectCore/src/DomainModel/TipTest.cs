/*
 * Holds the state of a paired structured test: an event time, a duration, a BG threshold, and an
 * ordered list of event pairs. Each pair has a pre-event slot and a post-event log book entry
 * slot. The query methods walk that list in order to find the current pair, the last filled pair,
 * the last locked pair or the pair for a given day, and to count completed and locked pairs. The
 * test counts as complete once seven pairs are completed. Json.NET serializes the private fields
 * directly, and the parameterless constructor marks the test type as Pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    [JsonObject(MemberSerialization.Fields)]
    public class TipTest : StructuredTest
    {
        /// <summary>
        /// The max number of pairs a tip test can have
        /// </summary>
        public const int NumberOfPairs = 7;

        private Core.Time _eventTime;

        private TimeSpan _eventDuration;

        private Bg _bgThreshold;

        /// <summary>
        /// Starts empty. SetEventPairs replaces it with the caller's list instance, and
        /// DidJustFinish needs that list to hold at least seven pairs.
        /// </summary>
        private List<EventPair> _pairs = new List<EventPair>();

        [JsonConstructor]
        public TipTest()
        {
            TestType = StructuredTestType.Pair;
        }

        public bool DidJustFinish()
        {
            // Reads the seventh pair (index 6). ElementAt throws when fewer than seven pairs are
            // present.
            return this.GetEventPairs().ElementAt(6).GetPostEventEntry() != null;
        }

        public virtual Core.Time GetEventTime()
        {
            return this._eventTime;
        }

        public virtual void SetEventTime(Core.Time eventTime)
        {
            this._eventTime = eventTime;
        }

        public virtual TimeSpan GetEventDuration()
        {
            return this._eventDuration;
        }

        public virtual void SetEventDuration(TimeSpan eventDuration)
        {
            this._eventDuration = eventDuration;
        }

        public virtual Bg GetBgThreshold()
        {
            return this._bgThreshold;
        }

        public virtual void SetBgThreshold(Bg bgThreshold)
        {
            this._bgThreshold = bgThreshold;
        }

        public virtual void SetEventPairs(List<EventPair> pairs)
        {
            this._pairs = pairs;
        }

        public virtual IEnumerable<EventPair> GetEventPairs()
        {
            return this._pairs;
        }

        public virtual EventPair GetLastPairWithData()
        {
            EventPair result = null;
            // Keeps overwriting, so the last pair in list order with a pre entry wins even if an
            // earlier pair is empty. Returns null for an empty list or when no pair has a pre
            // entry.
            foreach (EventPair current in this._pairs)
            {
                if (current.GetPreEventEntry() != null)
                {
                    result = current;
                }
            }
            return result;
        }

        public virtual IEnumerable<LogBookEntry> GetPreEventEntries()
        {
            // Deferred LINQ query: it is evaluated on each enumeration, so it reflects the list as
            // it stands at that time.
            return from pair in this._pairs where (pair.GetPreEventEntry() != null) select pair.GetPreEventEntry();
        }

        public virtual IEnumerable<LogBookEntry> GetPostEventEntries()
        {
            return from pair in this._pairs where (pair.GetPostEventEntry() != null) select pair.GetPostEventEntry();
        }

        public IEnumerable<LogBookEntry> GetAllEntries()
        {
            // ToList makes a snapshot, unlike the deferred pre and post queries above.
            return this._pairs.SelectMany((EventPair pair) => pair.GetEntries()).ToList<LogBookEntry>();
        }

        public virtual LogBookEntry GetPreEventEntryForDay(int dayNumber)
        {
            // SingleOrDefault throws if two pairs share the day number, so day numbers must be
            // unique. A missing day and an empty pre slot both give null.
            EventPair eventPair = this._pairs.SingleOrDefault((EventPair p) => p.GetDayNumber() == dayNumber);
            LogBookEntry result;
            if (eventPair == null)
            {
                result = null;
            }
            else
            {
                result = eventPair.GetPreEventEntry();
            }
            return result;
        }

        public virtual LogBookEntry GetPostEventEntryForDay(int dayNumber)
        {
            // Same lookup as for pre entries, with the same uniqueness requirement on day numbers.
            EventPair eventPair = this._pairs.SingleOrDefault((EventPair p) => p.GetDayNumber() == dayNumber);
            LogBookEntry result;
            if (eventPair == null)
            {
                result = null;
            }
            else
            {
                result = eventPair.GetPostEventEntry();
            }
            return result;
        }

        public virtual int GetCompletedPairCount()
        {
            return _pairs.Count(pair => pair.IsCompleted());
        }

        public virtual int GetLockedPairCount()
        {
            // Counts the leading run of started pairs and stops at the first pair that is not
            // started.
            IEnumerator<EventPair> eventPairIterator = _pairs.GetEnumerator();
            int result = 0;
            while (eventPairIterator.MoveNext())
            {
                EventPair currentPair = eventPairIterator.Current;
                if (!currentPair.IsStarted())
                {
                    break;
                }
                result++;
            }
            int lockedPairCount;
            // Only the last pair of that run is checked for a lock. For example, started, started,
            // started-but-unlocked, unstarted gives a run of 3 and a result of 2; if the third
            // pair were locked, the result would be 3.
            if (result == 0)
            {
                lockedPairCount = result;
            }
            else
            {
                if (this._pairs[result - 1].IsLocked())
                {
                    lockedPairCount = result;
                }
                else
                {
                    lockedPairCount = result - 1;
                }
            }
            return lockedPairCount;
        }

        public virtual bool IsCompleted()
        {
            int completedPairCount = this.GetCompletedPairCount();
            Logger.Log<TipTest>("completed tip count: " + completedPairCount);
            return completedPairCount >= NumberOfPairs;
        }

        public virtual EventPair GetCurrentPair()
        {
            // Returns the first pair in list order that is not completed, or null when every pair
            // is completed or the list is empty.
            return this._pairs.FirstOrDefault((EventPair pair) => !pair.IsCompleted());
        }

        public virtual EventPair GetLastLockedPair()
        {
            EventPair result = null;
            foreach (EventPair current in this._pairs)
            {
                // The first locked pair is taken unconditionally, because IsBeforePair treats null
                // as earlier. A later locked pair replaces it only if its pre entry is after the
                // held pair's post entry, so locked pairs are assumed to have both entries.
                if (current.IsLocked() && this.IsBeforePair(result, current))
                {
                    result = current;
                }
            }
            return result;
        }

        private bool IsBeforePair(EventPair pair1, EventPair pair2)
        {
            bool result;
            if (pair1 == null)
            {
                result = true;
            }
            else
            {
                result = pair1.GetPostEventEntry().Timestamp.Before(pair2.GetPreEventEntry().Timestamp);
            }
            return result;
        }

        /// <summary>
        /// Returns the pair holding the entry with this id in either slot, or null.
        /// </summary>
        public virtual EventPair GetPairForEntry(int entryId)
        {
            // The pre slot is checked before the post slot, and the first matching pair in list
            // order is returned.
            foreach (EventPair current in this._pairs)
            {
                EventPair result;
                if (current.GetPreEventEntry() != null && current.GetPreEventEntry().Id == entryId)
                {
                    result = current;
                    return result;
                }
                if (current.GetPostEventEntry() != null && current.GetPostEventEntry().Id == entryId)
                {
                    result = current;
                    return result;
                }
            }
            return null;
        }
    }
}
