/*
 * Relates logbook entries to meter readings by matching an entry's Uuid with a reading's
 * LogBookEntryUuid, using nested loops over both sequences. The helpers build a Uuid-to-reading
 * map, keep entries whose readings carry a HI or LO flag, drop entries whose attached reading is a
 * control reading, and index entry times by their entry UUID.
 */
using System.Collections.Generic;
using System.Linq;

using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.Utilities
{
    public static class LogBookUtilities
    {
        /// <summary>
        /// Maps the entries and readings based on their UUID.
        /// </summary>
        public static Dictionary<string, MeterReading> MapEntriesAndReadings(IEnumerable<LogBookEntry> entries, IEnumerable<MeterReading> readings)
        {
            // An entry with no matching reading is absent from the map. Because of the break, only
            // the first matching reading is kept. A repeated entry Uuid rewrites the key with that
            // same first match.
            var readingsMap = new Dictionary<string, MeterReading>();

            foreach (var entry in entries)
            {
                foreach (var reading in readings)
                {
                    if (entry.Uuid.Equals(reading.LogBookEntryUuid))
                    {
                        readingsMap[entry.Uuid] = reading;
                        break;
                    }
                }
            }

            return readingsMap;
        }

        /// <summary>
        /// Filters only tests that have Hi-Lo flags.
        /// </summary>
        public static IEnumerable<LogBookEntry> GetEntriesWithHiLoFlags(IEnumerable<LogBookEntry> entries, IEnumerable<MeterReading> readings)
        {
            var entriesWithHiLoFlags = new List<LogBookEntry>();

            // A null readings sequence returns the entries unfiltered. An empty sequence returns
            // an empty list.
            if (readings == null)
            {
                return entries;
            }

            foreach (var entry in entries)
            {
                // This inner loop has no break, so an entry matched by two flagged readings is
                // added twice.
                foreach (var reading in readings)
                {
                    if (entry.Uuid.Equals(reading.LogBookEntryUuid))
                    {
                        if (reading.MeterFlagHI || reading.MeterFlagLO)
                        {
                            entriesWithHiLoFlags.Add(entry);
                        }
                    }
                }
            }

            return entriesWithHiLoFlags;
        }

        /// <summary>
        /// Removes all logbook entries with control readings.
        /// </summary>
        public static IEnumerable<LogBookEntry> RemoveControlEntries(this IEnumerable<LogBookEntry> entries)
        {
            // Filtering is lazy. Entries with no attached reading are kept, and only non-null
            // readings marked MeterControl are removed.
            return entries.Where(entry => entry.MeterReading == null || !entry.MeterReading.MeterControl);
        }

        public static Dictionary<string, EntryTime> ConvertEntryTimeListToHashMap(IList<EntryTime> etList)
        {
            Dictionary<string, EntryTime> resultMap;
            // A null or empty list gives an empty dictionary. If two items share an entry UUID,
            // the later one wins.
            if (etList != null && etList.Count > 0)
            {
                resultMap = new Dictionary<string, EntryTime>(etList.Count);
                foreach (EntryTime qfd in etList)
                {
                    resultMap[qfd.GetEntryUUID()] = qfd;
                }
            }
            else
            {
                resultMap = new Dictionary<string, EntryTime>(0);
            }
            return resultMap;
        }
    }
}
