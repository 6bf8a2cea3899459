/*
 * Computes testing-in-pairs statistics for whichever TipTest is assigned. The setter hands the
 * test's entries and its count of started pairs to the base class through SetEntries. The getters
 * read the test's pre-event, post-event and paired readings directly, all in mg/dL. With no test
 * assigned, each source sequence is empty, so every average is computed from nothing and gives
 * StatsResult.NaN instead of throwing.
 */
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Core.Math
{
    /// <summary>
    /// Statistics for one testing-in-pairs test: the averages of the readings before and after the
    /// event, and the average change over the complete pairs. Assigning TipTest reloads them.
    /// </summary>
    public class TipTestStatistics : BaseStatistics
    {
        /// <summary>
        /// Null until a test is assigned; null is accepted and treated as no test.
        /// </summary>
        private TipTest _tipTest;

        public TipTestStatistics(IUserSettings userSettings, IBgRangeCalculator bgRangeCalculator)
            : base(userSettings, bgRangeCalculator)
        {
            // Until a test is assigned, the base sees no entries and a count of zero.
            SetEntries(Enumerable.Empty<LogBookEntry>(), 0);
        }

        public TipTest TipTest
        {
            get { return _tipTest; }
            // Assigning null resets the base to no entries and a count of zero.
            set
            {
                _tipTest = value;
                var entries = _tipTest != null ? _tipTest.GetAllEntries() : Enumerable.Empty<LogBookEntry>();
                // Only pairs for which IsStarted is true are counted, so a test with five pairs of
                // which two have begun passes 2, however many entries it holds.
                var pairsWithData = _tipTest != null ? _tipTest.GetEventPairs().Count(pair => pair.IsStarted()) : 0;
                // BgTrendStatistics passes a number of days as this second argument; here it is
                // the number of started pairs.
                SetEntries(entries, pairsWithData);
            }
        }

        public BgStatsValue GetPreEventAverageBg()
        {
            // Entries without a BG value are skipped, so a test whose pre-event entries all lack
            // readings averages to StatsResult.NaN.
            return ConvertToBgStatsValue(StatisticsHelper.ComputeAverage(BgValuesOf(PreEventEntries())));
        }

        public BgStatsValue GetPostEventAverageBg()
        {
            // Filtered the same way as the pre-event side, but over the post-event entries.
            return ConvertToBgStatsValue(StatisticsHelper.ComputeAverage(BgValuesOf(PostEventEntries())));
        }

        /// <summary>
        /// The average of post minus pre over the pairs that have both readings, in mg/dL. A change
        /// has no target range.
        /// </summary>
        public BgStatsValue GetDeltaAverageBg()
        {
            // Each delta is taken in mg/dL whatever unit the user sees; for example, pairs of
            // 100→160 and 120→150 give 60 and 30.
            var deltas = CompletePairs()
                .Select(pair => pair.GetPostEventEntry().BgValue.DomainValue.ValueInMgdl() -
                                pair.GetPreEventEntry().BgValue.DomainValue.ValueInMgdl());
            // Those two deltas average to 45; a falling pair gives a negative delta, so the
            // average can be below zero.
            var result = StatisticsHelper.ComputeAverage(deltas);
            // No complete pair, including no test at all, leaves HasValue false.
            if (result.IsNaN)
            {
                return new BgStatsValue { HasValue = false, Range = BgRange.None };
            }
            // The average is wrapped as a mg/dL Bg inside a BgValue so it can be shown in the
            // user's unit.
            return new BgStatsValue
            {
                HasValue = true,
                Value = new BgValue(_userSettings) { DomainValue = new Bg(result.Result, DomainModel.Units.BloodGlucoseUnit.Mgdl) },
                Range = BgRange.None
            };
        }

        /// <summary>
        /// The change from the pre to the post reading of one pair.
        /// </summary>
        public BgStatsValue GetDeltaForBgValues(BgValue pre, BgValue post)
        {
            // Either side being null or having no reading gives no value instead of a partial
            // difference; the null checks come first, so HasBgValue is never read on null.
            if (pre == null || post == null || !pre.HasBgValue || !post.HasBgValue)
            {
                return new BgStatsValue { HasValue = false, Range = BgRange.None };
            }
            // The difference comes from BgValue's subtraction operator.
            return new BgStatsValue { HasValue = true, Value = post - pre, Range = BgRange.None };
        }

        private IEnumerable<EventPair> CompletePairs()
        {
            if (_tipTest == null)
            {
                return Enumerable.Empty<EventPair>();
            }
            // A pair counts only if it is completed and both entries carry a BG value, so a
            // completed pair missing a reading is left out here even though the setter counted it
            // as started.
            return _tipTest.GetEventPairs().Where(pair => pair.IsCompleted()
                                                         && pair.GetPreEventEntry().BgValue.HasBgValue
                                                         && pair.GetPostEventEntry().BgValue.HasBgValue);
        }

        private IEnumerable<LogBookEntry> PreEventEntries()
        {
            return _tipTest != null ? _tipTest.GetPreEventEntries() : Enumerable.Empty<LogBookEntry>();
        }

        private IEnumerable<LogBookEntry> PostEventEntries()
        {
            return _tipTest != null ? _tipTest.GetPostEventEntries() : Enumerable.Empty<LogBookEntry>();
        }

        private static IEnumerable<decimal> BgValuesOf(IEnumerable<LogBookEntry> entries)
        {
            // Values are read in mg/dL so that an average never mixes units.
            return entries.Where(entry => entry.BgValue.HasBgValue)
                .Select(entry => entry.BgValue.DomainValue.ValueInMgdl());
        }
    }
}
