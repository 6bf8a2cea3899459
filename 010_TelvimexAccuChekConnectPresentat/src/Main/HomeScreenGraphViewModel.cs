/*
 * Supplies the home screen graph with the past seven days of log book entries and the date window
 * they are drawn in. LoadData fills the inherited Entries, StartDate and EndDate that
 * GraphViewModelBase works with, and the home screen graph always shows a single range band.
 */
using System.Linq;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Presentation.Graphing;
using Telvimex.AccuChekConnect.Presentation.Reports;

namespace Telvimex.AccuChekConnect.Presentation.Main
{
    public class HomeScreenGraphViewModel : GraphViewModelBase
    {
        private readonly ILogBookEntryRepository _logBookEntryRepository;
        private readonly IStructuredTestRepository _structuredTestRepository;
        public TrendStatisticsViewModel TrendStatisticsViewModel { get; }
        /// <summary>
        /// Read from the repository on every access, so it reflects the current active test without
        /// any reload.
        /// </summary>
        public ThreeDayTest ActiveThreeDayTest => _structuredTestRepository.GetActiveThreeDayTest();
        public override int NumberOfDays => 7;

        public HomeScreenGraphViewModel(IUserSettings userSettings,
            ILogBookEntryRepository logBookEntryRepository,
            IBgRangeCalculator bgRangeCalculator,
            TrendStatisticsViewModel trendStatisticsViewModel,
            IStructuredTestRepository structuredTestRepository) : base(bgRangeCalculator, userSettings)
        {
            _logBookEntryRepository = logBookEntryRepository;
            TrendStatisticsViewModel = trendStatisticsViewModel;
            _structuredTestRepository = structuredTestRepository;
        }

        public override bool HasDualRanges => false;

        public override void LoadData()
        {
            // Keeps only entries that can be plotted: ones with a BG value, or meter readings
            // flagged HI or LO.
            Entries = _logBookEntryRepository
                .GetEntriesForPastNumberOfDays(NumberOfDays)
                .Where(entry => entry.BgValue.HasBgValue || HasHiOrLoFlag(entry))
                .ToList();

            var now = DateTimeWrapper.Now;
            // The window runs from midnight six days ago to the last millisecond of today, giving
            // seven whole calendar days. For example, if today is a Wednesday, StartDate is the
            // previous Thursday at 00:00.
            EndDate = now.Date.Mutate(hour: 23, minute: 59, second: 59, millisecond: 999);
            StartDate = now.Date.Subtract(System.TimeSpan.FromDays(NumberOfDays - 1));
        }

        /// <summary>
        /// FromMeter is tested first, so MeterReading is only read for entries that came from a
        /// meter.
        /// </summary>
        private bool HasHiOrLoFlag(LogBookEntry logBookEntry) => 
            logBookEntry.FromMeter && logBookEntry.MeterReading.HasHiOrLoFlag;
    }
}
