/*
 * Supplies the base statistics with the entries of one structured three-day test and the number of
 * days it covers so far. Assigning ThreeDayTest reloads both. The constructor starts from no
 * entries and zero days, so statistics can be read before any test is assigned. Range
 * classification and the before-meal and after-meal averages use three-day ranges when the user
 * setting enables them, and the general target range otherwise.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;
using System.Linq;

namespace Telvimex.AccuChekConnect.Core.Math
{
    public class ThreeDayProfileStatistics : BaseStatistics
    {
        private ThreeDayTest _threeDayTest;
        public ThreeDayTest ThreeDayTest
        {
            get { return _threeDayTest; }
            set
            {
                _threeDayTest = value;
                // Reloading in the setter keeps the entries and day count in step with the
                // assigned test; a null test yields no entries and zero days.
                ReloadData();
            }
        }
        #region constructor
        public ThreeDayProfileStatistics(IUserSettings userSettings, IBgRangeCalculator bgRangeCalculator) :
            base(userSettings, bgRangeCalculator)
        {
            SetEntries(Enumerable.Empty<LogBookEntry>(), GetNumberOfDays());
        }

        public void ReloadData()
        {
            
            // Only the setter calls this, so call it again if the assigned test's entries change
            // while the same test stays assigned.
            var entries = _threeDayTest != null ? _threeDayTest.GetAllEntries() : Enumerable.Empty<LogBookEntry>();
            SetEntries(entries, GetNumberOfDays());
        }
        #endregion

        private int GetNumberOfDays()
        {
            if (_threeDayTest == null)
                return 0;
            if (_threeDayTest.GetStatus() != StructuredTestStatus.ACTIVE)
                return _threeDayTest.GetDays().Count();
            // An active test counts its completed days plus the day in progress, so one completed
            // day gives 2. A test in any other status counts all its days.
            return _threeDayTest.GetCompletedDayCount() + 1;
        }

        public override BgStatsValue GetBeforeMealAverageBg()
        {
            var result = StatisticsHelper.ComputeAverage(GetAllBeforeMealEntriesWithBgValues());
            return ConvertToThreeDayStat(result, true);
        }

        public override BgStatsValue GetAfterMealAverageBg()
        {
            var result = StatisticsHelper.ComputeAverage(GetAllAfterMealEntriesWithBgValues());
            return ConvertToThreeDayStat(result, false);
        }

        protected override BgRange GetTargetRange(LogBookEntry entry)
        {
            // Passes whether the entry is a pre-event, so three-day ranges can differ between
            // readings before and after a meal.
            return GetTargetRangeForBg(entry.BgValue.DomainValue, entry.IsPreEvent());
        }

        #region local functions

        private BgStatsValue ConvertToThreeDayStat(StatsResult statsResult, bool isPreMeal)
        {
            if (statsResult.IsNaN)
                return new BgStatsValue { HasValue = false, Range = BgRange.None };
            // The base class computed the average in mg/dL, so the value is rebuilt in that unit
            // before its range is looked up.
            var value = new BgValue(_userSettings) { DomainValue = new Bg(statsResult.Result, BloodGlucoseUnit.Mgdl) };
            return new BgStatsValue
            {
                HasValue = true,
                Value = value,
                Range = GetTargetRangeForBg(value.DomainValue, isPreMeal)
            };
        }

        private BgRange GetTargetRangeForBg(Bg value, bool isPreEvent)
        {
            return _userSettings.ThreeDayRangesEnabled ? _bgRangeCalculator.Calculate3DPTargetRange(value, isPreEvent)
                : _bgRangeCalculator.CalculateTargetRange(value);
        }


        #endregion
    }
}
