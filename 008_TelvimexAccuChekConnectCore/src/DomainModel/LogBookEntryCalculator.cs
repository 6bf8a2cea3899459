/*
 * Averages the glucose readings, in mg/dL, of the entries that have one, and skips entries without
 * a reading.
 */
using Telvimex.AccuChekConnect.Core.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    public static class LogBookEntryCalculator
    {
        public static decimal GetAverageBgValue(IEnumerable<LogBookEntry> entries)
        {
            var averageBgValue = 0.0M;
            int count = 0;
            // Every entry and its BgValue must be non-null. For example, readings of 100, none and
            // 140 average to 120.
            foreach (var entry in entries.Where(entry => entry.BgValue.HasBgValue))
            {
                averageBgValue += entry.BgValue.DomainValue.ValueInMgdl();
                count++;
            }
            // With no readings count is 0, so the initial 0 is returned.
            return count == 0 ? averageBgValue : averageBgValue / count;
        }
    }
}
