using System;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Core.Math
{
    /// <summary>
    /// Statistics for the blood glucose trend report over the period the user chose: the last 3, 7
    /// or 30 days including today, or the custom start and end dates.
    /// </summary>
    public class BgTrendStatistics : BaseStatistics
    {
        private readonly ILogBookEntryRepository _logBookEntryRepository;

        public BgTrendStatistics(IUserSettings userSettings, IBgRangeCalculator bgRangeCalculator,
            ILogBookEntryRepository logBookEntryRepository)
            : base(userSettings, bgRangeCalculator)
        {
            _logBookEntryRepository = logBookEntryRepository;
            ReloadData();
        }

        /// <summary>
        /// Reads the entries of the selected period again; call it before reading any statistic.
        /// </summary>
        public void ReloadData()
        {
            var start = StartOfPeriod();
            var end = EndOfPeriod();
            var days = (int) System.Math.Ceiling(end.Subtract(start).TotalDays);
            SetEntries(_logBookEntryRepository.GetEntriesBetweenDates(start, end), System.Math.Max(days, 1));
        }

        private DateTimeWrapper EndOfPeriod()
        {
            if (_userSettings.TrendDateRangeSelection == TrendDateRange.CustomDateRange)
            {
                return _userSettings.CustomBgTrendEnd;
            }
            return DateTimeWrapper.Now.Date.Mutate(hour: 23, minute: 59, second: 59, millisecond: 999);
        }

        private DateTimeWrapper StartOfPeriod()
        {
            var midnight = DateTimeWrapper.Now.Date;
            switch (_userSettings.TrendDateRangeSelection)
            {
                case TrendDateRange.CustomDateRange:
                    return _userSettings.CustomBgTrendStart;
                case TrendDateRange.ThreeDays:
                    return midnight.Subtract(TimeSpan.FromDays(2));
                case TrendDateRange.SevenDays:
                    return midnight.Subtract(TimeSpan.FromDays(6));
                case TrendDateRange.ThirtyDays:
                    return midnight.Subtract(TimeSpan.FromDays(29));
                default:
                    return midnight;
            }
        }
    }
}
