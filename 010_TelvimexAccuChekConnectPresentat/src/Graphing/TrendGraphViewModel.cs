/*
 * Supplies the home screen's seven-day trend graph. LoadData fixes a window of seven calendar days
 * ending today and keeps the entries that have a BG value or a meter Hi/Lo flag. Ranges use the
 * calculator's entry-based rule instead of the three-day setting checked in the base class.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.ObleVo.Localization.App;

namespace Telvimex.AccuChekConnect.Presentation.Graphing
{
    public class TrendGraphViewModel : GraphViewModelBase
    {
        private readonly ILogBookEntryRepository _logBookEntryRepository;
        /// <summary>
        /// Holds the same calculator instance that is passed to the base class.
        /// </summary>
        private readonly IBgRangeCalculator _rangeCalculator;

        public TrendGraphViewModel(
            ILogBookEntryRepository logBookEntryRepository,
            IBgRangeCalculator bgRangeCalculator, IHomeNavigator navigator,
            IUserSettings userSettings)
            : base(bgRangeCalculator, userSettings)
        {
            _logBookEntryRepository = logBookEntryRepository;
            _rangeCalculator = bgRangeCalculator;
            ShowSevenDayTrendGraphCommand = new DelegateCommand(navigator.ShowSevenDayTrendGraph);
        }

        public ICommand ShowSevenDayTrendGraphCommand { get; }

        public override int NumberOfDays => 7;

        public string GraphHeader => AppResources.HomeSevenDayTrendGraphHeader;

        public override void LoadData()
        {
            // Set to the end of today so that entries from any time today fall inside the window.
            EndDate = DateTimeWrapper.Now.Mutate(hour: 23, minute: 59, second: 59, millisecond: 999);

            Dates = GetDatesForRange(EndDate).ToList();
            
            // Dates run oldest first, so First is midnight six days back, and the window covers
            // seven full calendar days.
            StartDate = Dates.First();

            Entries = _logBookEntryRepository
                .GetEntriesBetweenDates(StartDate, EndDate)
                .Where(
                    entry =>
                        entry.BgValue.HasBgValue ||
                        this.HasHiOrLoFlag(entry)).ToList();
        }

        /// <summary>
        /// Overrides the base class so the three-day range setting has no effect on this graph.
        /// </summary>
        public override BgRange GetRange(LogBookEntry entry)
        {
            return this._rangeCalculator.CalculateRange(entry);
        }

        public override bool HasDualRanges
        {
            get { return false; }
        }

        private bool HasHiOrLoFlag(LogBookEntry logBookEntry)
        {
            return logBookEntry.FromMeter && logBookEntry.MeterReading.HasHiOrLoFlag;
        }

        private IEnumerable<DateTimeWrapper> GetDatesForRange(DateTimeWrapper endDate)
        {
            // With NumberOfDays at 7, i runs from 6 down to 0, yielding each date from six days
            // ago through today at midnight.
            for (var i = this.NumberOfDays - 1; i >= 0; i--)
            {
                yield return endDate.Subtract(System.TimeSpan.FromDays(i)).Date;
            }
        }
    }
}
