/*
 * Works out the seven-day test count, average BG and the share of tests in the hypo, low, in-range
 * and high bands for the home screen. LoadData loads the past week into the shared BgStatistics
 * and then reads every figure back from it. Each band gets a fraction for drawing and a ready-made
 * label for display. The fractions are then nudged so they add up to exactly one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Math;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Presentation.Main
{
    public class RecentEntriesStatsViewModel : ViewModelBase
    {
        private readonly ILogBookEntryRepository _logBookEntryRepository;
        private readonly IDisplayUnits _displayUnits;
        /// <summary>
        /// Holds state between calls: SetData has to run before any of its getters return figures
        /// for the current week.
        /// </summary>
        private readonly BgStatistics _bgStatistics;
        private const int NumberOfDays = 7;
        private int _totalTests;
        private BgValue _averageBgValue;
        private IDictionary<BgRange, RangeStats> _ranges;
        private BloodGlucoseUnit _bgUnit;

        public int TotalTests
        {
            get { return _totalTests; }
            private set { RaiseAndSetIfChanged(ref _totalTests, value); }
        }

        public BgValue AverageBgValue
        {
            get { return _averageBgValue; }
            private set { RaiseAndSetIfChanged(ref _averageBgValue, value); }
        }

        public IDictionary<BgRange, RangeStats> Ranges
        {
            get { return _ranges; }
            private set { RaiseAndSetIfChanged(ref _ranges, value); }
        }

        public BloodGlucoseUnit BgUnit
        {
            get { return _bgUnit; }
            private set { RaiseAndSetIfChanged(ref _bgUnit, value); }
        }

        public ICommand ShowSevenDayTrendStatsCommand { get; }

        public RecentEntriesStatsViewModel(ILogBookEntryRepository logBookEntryRepository, 
            IHomeNavigator homeNavigator, 
            IDisplayUnits displayUnits, 
            BgStatistics statistics)
        {
            _logBookEntryRepository = logBookEntryRepository;
            _displayUnits = displayUnits;
            _bgStatistics = statistics;
            ShowSevenDayTrendStatsCommand = new DelegateCommand(homeNavigator.ShowSevenDayTrendStatistics);
        }

        /// <summary>
        /// The order matters here. TotalTests has to be set before the dictionary is built, because
        /// CalculatePercentForRange divides by it.
        /// </summary>
        public void LoadData()
        {
            _bgStatistics.SetData(_logBookEntryRepository.GetEntriesForPastNumberOfDays(NumberOfDays),
                NumberOfDays);
            BgUnit = _displayUnits.BgUnit;
            TotalTests = _bgStatistics.GetTotalNumberOfTests();
            AverageBgValue = _bgStatistics.GetTotalAverageBg().Value;

            // Each band carries two numbers. The fraction from the counts (0 to 1) is used for
            // drawing, and the label comes from the whole-number percentage BgStatistics reports.
            IDictionary<BgRange, RangeStats> ranges = new Dictionary<BgRange, RangeStats>
            {
                { BgRange.Hypo, new RangeStats(BgRange.Hypo, CalculatePercentForRange(_bgStatistics.GetTotalHypoglycemicRangeCount()), FormatPercentage(_bgStatistics.GetTotalHypoglycemicRangePercentage())) },
                { BgRange.Low, new RangeStats(BgRange.Low, CalculatePercentForRange(_bgStatistics.GetTotalBelowTargetRangeCount()), FormatPercentage(_bgStatistics.GetTotalBelowTargetRangePercentage())) },
                { BgRange.InRange, new RangeStats(BgRange.InRange, CalculatePercentForRange(_bgStatistics.GetTotalWithinTargetRangeCount()), FormatPercentage(_bgStatistics.GetTotalWithinTargetRangePercentage())) },
                { BgRange.High, new RangeStats(BgRange.High, CalculatePercentForRange(_bgStatistics.GetTotalAboveTargetRangeCount()), FormatPercentage(_bgStatistics.GetTotalAboveTargetRangePercentage())) }
            };

            // Runs before Ranges is assigned, so listeners only ever see the adjusted fractions.
            RoundPercentagesUp(ranges.Values.ToList());
            Ranges = ranges;
        }

        private string FormatPercentage(int percentageAmount) => percentageAmount + "%";

        /// <summary>
        /// Adds any shortfall below 1 to the first band with a non-zero share. For example, counts
        /// of 1, 1 and 1 out of 3 give three decimal thirds that sum to
        /// 0.9999999999999999999999999999, so 1e-28 goes to the first non-zero band. If every band
        /// is zero, or the sum is already at least 1, nothing is changed.
        /// </summary>
        private void RoundPercentagesUp(IList<RangeStats> sections)
        {
            var roundingError = 1.0m - sections.Sum(section => section.Percentage);
            if (roundingError > decimal.Zero)
            {
                var sectionToRoundUp = sections.FirstOrDefault(s => s.Percentage > decimal.Zero);
                if (sectionToRoundUp != null)
                {
                    sectionToRoundUp.Percentage += roundingError;
                }
            }
        }

        /// <summary>
        /// Returns zero instead of dividing when there are no tests. Otherwise it returns a
        /// fraction, for example 3 of 12 gives 0.25.
        /// </summary>
        private decimal CalculatePercentForRange(int numberOfTestsInRange)
        {
            if (TotalTests == 0 || numberOfTestsInRange == 0)
                return decimal.Zero;

            return (decimal) numberOfTestsInRange/TotalTests;
        }

        public class RangeStats
        {
            public BgRange Range { get; }
            /// <summary>
            /// Settable only so RoundPercentagesUp can adjust it after construction.
            /// </summary>
            public decimal Percentage { get; set; }
            public string Label { get; }

            public RangeStats(BgRange range, decimal percentage, string label)
            {
                Range = range;
                Percentage = percentage;                
                Label = label;
            }
        }
    }
}
