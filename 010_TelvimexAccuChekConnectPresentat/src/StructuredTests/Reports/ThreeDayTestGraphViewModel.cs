/*
 * Feeds one day of a three-day test to the shared graph base. LoadData uses SelectedDay as an
 * index into the days of ThreeDayViewModel.Test. It keeps only entries that carry a BG value and
 * sets StartDate and EndDate to that day's midnight through 23:59:59.999. ThreeDayViewModel and
 * SelectedDay must be assigned before LoadData runs, since it reads Test without a null check.
 * Target lines come from the per-event three-day settings when enabled, otherwise from the general
 * targets, and are converted to mg/dL.
 */
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Presentation.Graphing;
using Telvimex.AccuChekConnect.Presentation.Menu;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports
{
    public class ThreeDayTestGraphViewModel : GraphViewModelBase, IHasThreeDayViewModel
    {
        public ThreeDayTestGraphViewModel(IBgRangeCalculator bgRangeCalculator, IUserSettings userSettings, IMenuViewModelFactory menuViewModelFactory)
            : base(bgRangeCalculator, userSettings)
        {
            MenuViewModel = menuViewModelFactory.Create(DefaultMenuItems);
        }

        public bool ThreeDayRangesEnabled
        {
            get { return UserSettings.ThreeDayRangesEnabled; }
        }

        public double GetLowRangeBg(bool isPreEvent)
        {
            // With three-day ranges on, isPreEvent chooses the pre- or post-event low target. With
            // them off, the flag is ignored and the single general low target is used.
            return (double)(ThreeDayRangesEnabled ? UserSettings.GetThreeDayBgTargetLow(isPreEvent) : UserSettings.BgTargetLow).ValueInMgdl();
        }

        public double GetHighRangeBg(bool isPreEvent)
        {
            // Same selection as GetLowRangeBg, so the low and high bands always come from the same
            // setting.
            return (double)(ThreeDayRangesEnabled ? UserSettings.GetThreeDayBgTargetHigh(isPreEvent) : UserSettings.BgTargetHigh).ValueInMgdl();
        }

        public ThreeDayTestReportsViewModel ThreeDayViewModel { get; set; }

        public override int NumberOfDays
        {
            get { return 3; }
        }

        /// <summary>
        /// Zero-based index into the test's days. It is not range-checked here, and an index past
        /// the recorded days still gets a date window in LoadData.
        /// </summary>
        public int SelectedDay { get; set; }

        public MenuViewModel MenuViewModel { get; private set; }

        public override bool HasDualRanges
        {
            // Two range bands are drawn exactly when the pre/post choice in GetLowRangeBg can
            // differ.
            get { return ThreeDayRangesEnabled; }
        }

        public override void LoadData()
        {
            var test = ThreeDayViewModel.Test;
            if (test != null)
            {
                var days = test.GetDays().ToList();
                // If the test recorded fewer days than SelectedDay + 1, the else branch runs. For
                // example, with 2 recorded days and SelectedDay 2, it shows an empty day dated
                // start date plus 2 days.
                if (days.Count > SelectedDay)
                {
                    var selectedDay = days[SelectedDay];
                    Entries = selectedDay.GetEntries().Where(entry => entry.BgValue.HasBgValue).ToList();
                    StartDate = selectedDay.GetDate().Mutate(hour: 0, minute: 0, second: 0, millisecond: 0);
                    EndDate = selectedDay.GetDate().Mutate(hour: 23, minute: 59, second: 59, millisecond: 999);
                }
                else
                {
                    Entries = new List<LogBookEntry>();
                    StartDate = test.GetStartDate().AddDays(SelectedDay).Mutate(hour: 0, minute: 0, second: 0, millisecond: 0);
                    EndDate = test.GetStartDate().AddDays(SelectedDay).Mutate(hour: 23, minute: 59, second: 59, millisecond: 999);
                }
            }
            else
            {
                // With no test, Entries keeps whatever it held and the window covers today.
                StartDate = DateTimeWrapper.Now.Mutate(hour: 0, minute: 0, second: 0, millisecond: 0);
                EndDate = DateTimeWrapper.Now.Mutate(hour: 23, minute: 59, second: 59, millisecond: 999);
            }
        }

        public double GetTickInterval()
        {
            // One axis tick per day, which is 86,400,000 ms.
            return TimeSpan.FromDays(1).TotalMilliseconds;
        }
    }
}
