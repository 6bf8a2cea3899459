/*
 * Computes blood-glucose, meal and testing-frequency statistics over a snapshot of logbook entries
 * that a subclass supplies through SetEntries, along with the number of days they cover. Counts
 * per target range (hypo, low, in range, high) come from predicates built by FindRange. Each
 * percentage divides such a count by the matching number of tests, taken over all entries or only
 * over before-meal or after-meal ones. Averages and standard deviations are computed on values
 * converted to mg/dL and wrapped into stats values, and range lookup goes through the overridable
 * GetTargetRange. SetEntries must run before any statistic is requested, since every statistic
 * reads the stored list.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using System.Linq;
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities;

namespace Telvimex.AccuChekConnect.Core.Math
{
    public abstract class BaseStatistics
    {
        protected readonly IUserSettings _userSettings;
        protected readonly IBgRangeCalculator _bgRangeCalculator;
        /// <summary>
        /// Materialized copy of the supplied entries; null until SetEntries is first called.
        /// </summary>
        private List<LogBookEntry> _entries;
        /// <summary>
        /// Divisor for the per-day test average, set together with the entries.
        /// </summary>
        private int _numberOfDays;
        public IEnumerable<LogBookEntry> Entries { get { return _entries; } }
        public int NumberOfDays { get { return _numberOfDays; } }

        protected BaseStatistics(IUserSettings userSettings, IBgRangeCalculator bgRangeCalculator)
        {
            _userSettings = userSettings;
            _bgRangeCalculator = bgRangeCalculator;
        }
        
        /// <summary>
        /// ToList copies the sequence into a new list, so repeated statistics queries do not
        /// re-enumerate the source, and later additions to the source are not seen until the next
        /// call.
        /// </summary>
        protected void SetEntries(IEnumerable<LogBookEntry> entries, int numberOfDays)
        {
            _entries = entries.ToList();
            _numberOfDays = numberOfDays;
        }

        /// <summary>
        /// For computing the tests per day stats, the Hi &amp; Lo results
        /// are also considered (when present in the FLL or processed data).
        /// </summary>
        /// <returns>Number of entries with BG values or Hi/Lo flag</returns>
        private int GetNumberOfBgValuesAndHiLo()
        {
            // Control-solution entries are dropped first. An entry then counts if it has a BG
            // value, or if it came from a meter and its reading carries a Hi or Lo flag, so
            // flagged meter readings count as tests here even without a value.
            return _entries.RemoveControlEntries().Count(entry =>
                entry.BgValue.HasBgValue ||
                (entry.FromMeter && entry.MeterReading.HasHiOrLoFlag));
        }

        private IEnumerable<decimal> GetAllEntriesWithBgValues()
        {
            // Values are converted to mg/dL so averages and deviations are computed in one unit
            // whatever unit each entry stored.
            return _entries.RemoveControlEntries().Where(entry => entry.BgValue.HasBgValue).Select(
                entry => { return entry.BgValue.DomainValue.ValueInMgdl(); });
        }

        protected IEnumerable<decimal> GetAllBeforeMealEntriesWithBgValues()
        {
            // Same filtering as the all-entries query, restricted to entries for which
            // IsPreMealEvent(false) holds.
            return _entries.RemoveControlEntries().Where(entry => entry.BgValue.HasBgValue && entry.IsPreMealEvent(false)).Select(
                entry => { return entry.BgValue.DomainValue.ValueInMgdl(); });
        }

        protected IEnumerable<decimal> GetAllAfterMealEntriesWithBgValues()
        {
            return _entries.RemoveControlEntries().Where(entry => entry.BgValue.HasBgValue && entry.IsPostMealEvent(false)).Select(
                entry => { return entry.BgValue.DomainValue.ValueInMgdl(); });
        }

        private IEnumerable<decimal> GetAllEntriesWithCalories()
        {
            // Unlike the BG queries, control entries are not removed here; only the meal data
            // decides inclusion.
            return _entries.Where(entry => entry.Meal.IsCalorie).Select(
               entry => { return entry.Meal.CalorieAmount.Value(); });
        }

        private IEnumerable<decimal> GetAllEntriesWithCarbs()
        {
            // Carb amounts are read in grams, the same unit ConvertToCarbStatsValue uses to build
            // the result.
            return _entries.Where(entry => entry.Meal.IsCarb).Select(
                entry => { return entry.Meal.CarbAmount.ValueInGram(); });
        }

        public int GetTotalNumberOfTests()
        {
            // Hi/Lo readings without a value are not counted, so this can be smaller than the
            // count behind GetAverageNumberOfTestsPerDay.
            return GetAllEntriesWithBgValues().Count();
        }

        public int GetTotalHypoglycemicRangeCount()
        {
            // Counts over the full list, but FindRange itself skips meter control readings and
            // entries without a BG value, matching the filtering of the test count used as
            // denominator.
            return _entries.Count(FindRange(BgRange.Hypo));
        }

        public int GetTotalHypoglycemicRangePercentage()
        {
            // All four total-range percentages share this denominator. Rounding and the zero-tests
            // case are left to StatisticsHelper.GetPercentage.
            return StatisticsHelper.GetPercentage(GetTotalHypoglycemicRangeCount(), GetTotalNumberOfTests());
        }

        public int GetTotalBelowTargetRangeCount()
        {
            return _entries.Count(FindRange(BgRange.Low));
        }

        public int GetTotalBelowTargetRangePercentage()
        {
            return StatisticsHelper.GetPercentage(GetTotalBelowTargetRangeCount(), GetTotalNumberOfTests());
        }

        public int GetTotalWithinTargetRangeCount()
        {
            return _entries.Count(FindRange(BgRange.InRange));
        }

        public int GetTotalWithinTargetRangePercentage()
        {
            return StatisticsHelper.GetPercentage(GetTotalWithinTargetRangeCount(), GetTotalNumberOfTests());
        }

        public int GetTotalAboveTargetRangeCount()
        {
            return _entries.Count(FindRange(BgRange.High));
        }

        public int GetTotalAboveTargetRangePercentage()
        {
            return StatisticsHelper.GetPercentage(GetTotalAboveTargetRangeCount(), GetTotalNumberOfTests());
        }
        
        public int GetBeforeMealNumberOfTests()
        {
            return GetAllBeforeMealEntriesWithBgValues().Count();
        }

        public int GetBeforeMealHypoglycemicRangeCount()
        {
            // The meal filter narrows the range count to before-meal entries, the same condition
            // GetBeforeMealNumberOfTests applies to its denominator.
            return _entries.Count(FindRange(BgRange.Hypo, entry => entry.IsPreMealEvent(false)));
        }

        public int GetBeforeMealHypoglycemicRangePercentage()
        {
            return StatisticsHelper.GetPercentage(GetBeforeMealHypoglycemicRangeCount(), GetBeforeMealNumberOfTests());
        }

        public int GetBeforeMealBelowTargetRangeCount()
        {
            return _entries.Count(FindRange(BgRange.Low, entry => entry.IsPreMealEvent(false)));
        }

        public int GetBeforeMealBelowTargetRangePercentage()
        {
            return StatisticsHelper.GetPercentage(GetBeforeMealBelowTargetRangeCount(), GetBeforeMealNumberOfTests());
        }

        public int GetBeforeMealWithinTargetRangeCount()
        {
            return _entries.Count(FindRange(BgRange.InRange, entry => entry.IsPreMealEvent(false)));
        }

        public int GetBeforeMealWithinTargetRangePercentage()
        {
            return StatisticsHelper.GetPercentage(GetBeforeMealWithinTargetRangeCount(), GetBeforeMealNumberOfTests());
        }

        public int GetBeforeMealAboveTargetRangeCount()
        {
            return _entries.Count(FindRange(BgRange.High, entry => entry.IsPreMealEvent(false)));
        }

        public int GetBeforeMealAboveTargetRangePercentage()
        {
            return StatisticsHelper.GetPercentage(GetBeforeMealAboveTargetRangeCount(), GetBeforeMealNumberOfTests());
        }

        public int GetAfterMealNumberOfTests()
        {
            return GetAllAfterMealEntriesWithBgValues().Count();
        }

        public int GetAfterMealHypoglycemicRangeCount()
        {
            // The meal filter narrows the range count to after-meal entries, matching the
            // condition behind GetAfterMealNumberOfTests.
            return _entries.Count(FindRange(BgRange.Hypo, entry => entry.IsPostMealEvent(false)));
        }

        public int GetAfterMealHypoglycemicRangePercentage()
        {
            return StatisticsHelper.GetPercentage(GetAfterMealHypoglycemicRangeCount(), GetAfterMealNumberOfTests());
        }

        public int GetAfterMealBelowTargetRangeCount()
        {
            return _entries.Count(FindRange(BgRange.Low, entry => entry.IsPostMealEvent(false)));
        }

        public int GetAfterMealBelowTargetRangePercentage()
        {
            return StatisticsHelper.GetPercentage(GetAfterMealBelowTargetRangeCount(), GetAfterMealNumberOfTests());
        }

        public int GetAfterMealWithinTargetRangeCount()
        {
            return _entries.Count(FindRange(BgRange.InRange, entry => entry.IsPostMealEvent(false)));
        }

        public int GetAfterMealWithinTargetRangePercentage()
        {
            return StatisticsHelper.GetPercentage(GetAfterMealWithinTargetRangeCount(), GetAfterMealNumberOfTests());
        }

        public int GetAfterMealAboveTargetRangeCount()
        {
            return _entries.Count(FindRange(BgRange.High, entry => entry.IsPostMealEvent(false)));
        }

        public int GetAfterMealAboveTargetRangePercentage()
        {
            return StatisticsHelper.GetPercentage(GetAfterMealAboveTargetRangeCount(), GetAfterMealNumberOfTests());
        }

        protected BgStatsValue ConvertToBgStatsValue(StatsResult statsResult)
        {
            // Range classification of the result is delegated to BgStatsValue.FromStatsResult,
            // using the user settings and range calculator.
            return BgStatsValue.FromStatsResult(statsResult, _userSettings, _bgRangeCalculator);
        }

        private CalorieStatsValue ConverToCalorieStatsValue(StatsResult statsResult)
        {
            // A NaN result becomes a stats value with HasValue false instead of a Calorie holding
            // NaN.
            return statsResult.IsNaN ? new CalorieStatsValue { HasValue = false } :
                new CalorieStatsValue
                {
                    HasValue = true,
                    Value = new Calorie(statsResult.Result)
                };
        }

        private CarbStatsValue ConvertToCarbStatsValue(StatsResult statsResult)
        {
            // A NaN result becomes a stats value with HasValue false; any other result is wrapped
            // as grams.
            return statsResult.IsNaN ? new CarbStatsValue() { HasValue = false } :
                new CarbStatsValue
                {
                    HasValue= true,
                    Value = new Carb(statsResult.Result, DomainModel.Units.CarbUnit.Grams)
                };
        }

        public BgStatsValue GetTotalAverageBg()
        {
            var result = StatisticsHelper.ComputeAverage(GetAllEntriesWithBgValues());
            return ConvertToBgStatsValue(result);
        }

        public BgStatsValue GetTotalBgStandardDeviation()
        {
            var result = StatisticsHelper.ComputeStandardDeviation(GetAllEntriesWithBgValues());
            return ConvertToBgStatsValue(result);
        }

        public virtual BgStatsValue GetBeforeMealAverageBg()     
        {
            // Virtual so the three-day profile can classify the average with its own before-meal
            // range.
            var result = StatisticsHelper.ComputeAverage(GetAllBeforeMealEntriesWithBgValues());
            return ConvertToBgStatsValue(result);
        }

        public virtual BgStatsValue GetAfterMealAverageBg()       
        {
            var result = StatisticsHelper.ComputeAverage(GetAllAfterMealEntriesWithBgValues());
            return ConvertToBgStatsValue(result);
        }

        public double GetAverageNumberOfTestsPerDay()
        {
            // Floating-point division; for example, 9 tests and Hi/Lo readings over 3 days give
            // 3.0. With zero days the result is NaN when there are no tests and positive infinity
            // otherwise, not an exception.
            return (double)GetNumberOfBgValuesAndHiLo()/_numberOfDays;
        }

        public CalorieStatsValue GetAverageCaloriesPerDay()
        {
            // The divisor is the calorie count returned by ExtractMealMetricData for the same
            // entries, not _numberOfDays.
            var numberOfRegularDays =
                StatisticsHelper.ExtractMealMetricData(_entries).CaloriesCount;

            var averageCalories =
                StatisticsHelper.ComputeMealAverage(GetAllEntriesWithCalories(), numberOfRegularDays);

            return ConverToCalorieStatsValue(averageCalories);
        }

        public CarbStatsValue GetAverageCarbsPerDay()
        {
            // The divisor is the carbs count from ExtractMealMetricData, not _numberOfDays.
            var numberOfRegularDays =
                StatisticsHelper.ExtractMealMetricData(_entries).CarbsCount;

            var averageCarbs =
                StatisticsHelper.ComputeMealAverage(GetAllEntriesWithCarbs(), numberOfRegularDays);

            return ConvertToCarbStatsValue(averageCarbs);
        }

        public BgStatsValue GetStandardDeviationForBeforeMealEntries()      
        {
            var result = StatisticsHelper.ComputeStandardDeviation(GetAllBeforeMealEntriesWithBgValues());
            return ConvertToBgStatsValue(result);
        }

        public BgStatsValue GetStandardDeviationForAfterMealEntries()      
        {
            var result = StatisticsHelper.ComputeStandardDeviation(GetAllAfterMealEntriesWithBgValues());
            return ConvertToBgStatsValue(result);
        }

        /// <summary>
        /// Builds a per-entry predicate that accepts entries with a BG value, excluding meter
        /// control readings, whose target range equals the requested one and that pass
        /// findMealEvent when it is given; null means no meal filter. For example,
        /// FindRange(BgRange.Low) accepts a manual entry classified Low whatever its meal event.
        /// </summary>
        protected Func<LogBookEntry, bool> FindRange(BgRange range, Func<LogBookEntry, bool> findMealEvent = null)
        {
            return entry => (entry.BgValue.HasBgValue) &&
                            (!entry.FromMeter || !entry.MeterReading.MeterControl) &&
                            GetTargetRange(entry) == range &&
                            (findMealEvent == null || findMealEvent(entry));
        }
        
        /// <summary>
        /// Uses the general target range. An override changes every range count and percentage
        /// above.
        /// </summary>
        protected virtual BgRange GetTargetRange(LogBookEntry entry)
        {
            return _bgRangeCalculator.CalculateTargetRange(entry.BgValue.DomainValue);
        }
    }
}
