/*
 * Turns the entries shared by a BgTrendReportsViewModel into bg trend graph data. Entries keeps
 * entries with a bg value, a HI/LO flagged meter reading or any other logged item, and these are
 * split into bg points and event markers. The time window comes from user settings: either the
 * stored custom bounds or a whole-day window ending tonight. Slide and zoom gestures rewrite the
 * custom bounds in settings, show a toast and call UserInteractionComplete, which switches the
 * selection to custom and reloads the shared entries. TrendViewModel must be assigned before
 * LoadData or any gesture runs, since both dereference it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Graphing;

namespace Telvimex.AccuChekConnect.Presentation.Reports
{
    /// <summary>
    /// The view-model for the bg trend graph in the Reports tab.
    /// </summary>
    public class TrendGraphViewModel : GraphViewModelBase, IHasTrendViewModel
    {
        private readonly IDialogBuilder _dialogBuilder;
        private BgTrendReportsViewModel _trendViewModel;
        /// <summary>
        /// Both lists are created once and refilled in place by LoadData; an entry with a bg value
        /// and other data sits in both.
        /// </summary>
        private readonly List<LogBookEntry> _entriesWithBgValues;
        private readonly List<LogBookEntry> _entriesWithEvents;

        public IReadOnlyList<LogBookEntry> EntriesWithBgValues
        {
            get { return _entriesWithBgValues; }
        }

        public IReadOnlyList<LogBookEntry> EntriesWithEvents
        {
            get { return _entriesWithEvents; }
        }

        /// <summary>
        /// The trend view-model that is used to share child view-models between a number of sub-views.
        /// </summary>
        public BgTrendReportsViewModel TrendViewModel
        {
            get { return _trendViewModel; }
            set { RaiseAndSetIfChanged(ref _trendViewModel, value); }
        }

        /// <summary>
        /// Command bound to the point markers that open the Log Book Entry Detail Bg Trend dialog
        /// </summary>
        public ICommand ViewPointCommand { get; private set; }
        public ICommand ViewEventCommand { get; private set; }
        public ICommand ViewLogBookCommand { get; private set; }
        public IBgRangeCalculator BgRangeCalculator { get; private set; }

        /// <summary>
        /// Fixed at 7 whatever range is selected.
        /// </summary>
        public override int NumberOfDays
        {
            get
            {
                return 7;
            }
        }

        public TrendGraphViewModel(
            IBgRangeCalculator bgRangeCalculator,
            IUserSettings userSettings,
            IDialogBuilder dialogBuilder,
            IReportsNavigator navigator)
            : base(bgRangeCalculator, userSettings)
        {
            _entriesWithBgValues = new List<LogBookEntry>();
            _entriesWithEvents = new List<LogBookEntry>();
            _dialogBuilder = dialogBuilder;

            // The point and event commands pass their int parameter straight to the navigator; the
            // log book command takes no argument.
            ViewPointCommand = new DelegateCommand<int>(navigator.ShowBgEntryDetailsDialog);
            ViewEventCommand = new DelegateCommand<int>(navigator.ShowHealthEventDialog);
            ViewLogBookCommand = new DelegateCommand(navigator.ShowLogBook);
            BgRangeCalculator = bgRangeCalculator;

            // The window is computed at construction from current settings; LoadData computes it
            // again.
            StartDate = CalculateStartTime();
            EndDate = CalculateEndTime();
        }

        public override bool HasDualRanges
        {
            get
            {
                return false;
            }
        }

        public override void LoadData()
        {
            // Entries with no bg value, no HI/LO flag and no event data are dropped before the
            // window is computed and the two lists are split.
            Entries = TrendViewModel
                .LogBookEntries
                .Where(entry => entry.BgValue.HasBgValue || HasHiOrLoFlag(entry) || HasHeart(entry))
                .ToArray();

            // Recomputed on every load, because the selection or custom bounds may have changed
            // since the last one.
            StartDate = CalculateStartTime();
            EndDate = CalculateEndTime();

            _entriesWithBgValues.Clear();
            _entriesWithBgValues.AddRange(Entries.Where(entry => entry.BgValue.HasBgValue || HasHiOrLoFlag(entry)));

            _entriesWithEvents.Clear();
            _entriesWithEvents.AddRange(Entries.Where(HasHeart));
        }

        private bool HasHiOrLoFlag(LogBookEntry logBookEntry)
        {
            // Only meter readings can count as flagged here; manual entries always return false.
            return logBookEntry.FromMeter && logBookEntry.MeterReading.HasHiOrLoFlag;
        }

        /// <summary>
        /// Returns true at the first kind of non-bg data it finds: energy level, exercise, insulin,
        /// medications, health events, blood pressure, weight or notes. The order of the checks
        /// does not change the result.
        /// </summary>
        public bool HasHeart(LogBookEntry entry)
        {
            // energy level
            if (entry.EnergyLevelType != EnergyLevelType.undefined)
            {
                return true;
            }

            // exercise
            if (!entry.Exercise.Type.IsNone)
            {
                return true;
            }

            // insulins
            if (!entry.Insulin.Type.IsNone)
            {
                return true;
            }

            // Medication
            if (entry.Medications.Any())
            {
                return true;
            }

            // HealthEvents
            if (entry.HealthEvents.Any())
            {
                return true;
            }

            // BP/Meter info
            if (entry.BloodPressure.HasValue)
            {
                return true;
            }

            if (entry.Weight != null)
            {
                return true;
            }

            // Notes
            if (entry.Notes.Any())
            {
                return true;
            }

            return false;
        }

        private DateTimeWrapper CalculateEndTime()
        {
            if (UserSettings.TrendDateRangeSelection == TrendDateRange.CustomDateRange)
            {
                return UserSettings.CustomBgTrendEnd;
            }
            // End of today, one millisecond before the next midnight.
            return DateTimeWrapper.Now.Date.Mutate(hour: 23, minute: 59, second: 59, millisecond: 999);
        }

        private DateTimeWrapper CalculateStartTime()
        {
            var selectedDateOption = UserSettings.TrendDateRangeSelection;
            if (selectedDateOption == TrendDateRange.CustomDateRange)
            {
                return UserSettings.CustomBgTrendStart;
            }

            // Today at 00:00. On day D, for example, the three-day start is D-2 00:00, so with the
            // end at D 23:59:59.999 the window covers three calendar days. Any other range value
            // yields today only.
            DateTimeWrapper midnight = DateTimeWrapper.Now.Mutate(hour: 0, minute: 0, second: 0, millisecond: 0);
            switch (selectedDateOption)
            {
                case TrendDateRange.ThreeDays:
                    // 3 day range includes today and the two previous days
                    return midnight.Subtract(TimeSpan.FromDays(2));
                case TrendDateRange.SevenDays:
                    // 7 day range includes today and six previous days
                    return midnight.Subtract(TimeSpan.FromDays(6));
                case TrendDateRange.ThirtyDays:
                    // 30 day range includes today and 29 previous days
                    return midnight.Subtract(TimeSpan.FromDays(29));
                default:
                    return midnight;
            }
        }

        /// <summary>
        /// This method returns the number of milliseconds between each tick presented
        /// to the user of the graph.
        /// </summary>
        /// <returns>The spacing in milliseconds between each tick.</returns>
        public double GetTickInterval()
        {
            // The raw span is just under a whole number of days, so it is rounded. Seven days
            // gives 6.999… and rounds to 7, so ticks are one day apart; thirty days rounds to 30,
            // giving six-day ticks.
            TimeSpan span = TimeSpan.FromDays(Math.Round((EndDate.Subtract(StartDate)).TotalDays));

            if (span < TimeSpan.FromDays(11))
            {
                return TimeSpan.FromDays(1).TotalMilliseconds;
            }
            if (span < TimeSpan.FromDays(21))
            {
                return TimeSpan.FromDays(3).TotalMilliseconds;
            }
            if (span < TimeSpan.FromDays(31))
            {
                return TimeSpan.FromDays(6).TotalMilliseconds;
            }
            // From 31 days up, the window is split into thirds.
            return EndDate.Subtract(StartDate).TotalMilliseconds / 3;
        }

        private void SlideDateRange(int direction)
        {
            var start = StartDate.TimeInMillisSinceJan1970;
            var end = EndDate.TimeInMillisSinceJan1970;
            // Half the whole-day width, at least 1. A seven-day window measures 6 whole days by
            // DaysBetween, so it moves 3 days.
            var daysBetween = CalculateSlideAmount(start, end);
            // Both bounds move by the same amount, keeping the width. SlideDateRangeRight passes
            // -1 and moves the window earlier; SlideDateRangeLeft passes +1 and moves it later.
            UserSettings.CustomBgTrendStart = new DateTimeWrapper(start).Add(TimeSpan.FromDays(daysBetween * direction));
            UserSettings.CustomBgTrendEnd = new DateTimeWrapper(end).Add(TimeSpan.FromDays(daysBetween * direction));
            CompleteUserInteraction(AppResources.BgTrendSwipe);
        }

        private int CalculateSlideAmount(long start, long end)
        {
            return Math.Max((int)Math.Floor(DaysBetween(start, end) * 0.5), 1);
        }

        private static long DaysBetween(long start, long end)
        {
            // Integer division truncates: a window of 7 days minus 1 millisecond counts as 6.
            return (end - start) / 86400000L;
        }

        public void SlideDateRangeRight()
        {
            SlideDateRange(-1);
        }

        public void SlideDateRangeLeft()
        {
            SlideDateRange(1);
        }

        public void ZoomDateRangeIn()
        {
            ZoomDateRange(-1, AppResources.BgTrendZoomIn);
        }

        public void ZoomDateRangeOut()
        {
            ZoomDateRange(1, AppResources.BgTrendZoomOut);
        }

        private void ZoomDateRange(int direction, string bgTrendZoomText)
        {
            var start = StartDate.TimeInMillisSinceJan1970;
            var end = EndDate.TimeInMillisSinceJan1970;
            // Zooming in moves start later and end earlier by deltaDays each; zooming out does the
            // reverse. For a seven-day window, deltaDays is max(floor(6*0.25),1) = 1, so zooming
            // in leaves five days.
            var deltaDays = CalculateZoomAmount(start, end, direction);
            UserSettings.CustomBgTrendStart = new DateTimeWrapper(start).Add(TimeSpan.FromDays(deltaDays * direction * -1));
            UserSettings.CustomBgTrendEnd = new DateTimeWrapper(end).Add(TimeSpan.FromDays(deltaDays * direction));
            CompleteUserInteraction(bgTrendZoomText);
        }

        private void CompleteUserInteraction(string toastText)
        {
            // The toast shows before TrendViewModel switches to custom and reloads, so
            // TrendViewModel must be set.
            _dialogBuilder.ShowToast(toastText);
            TrendViewModel.UserInteractionComplete();
        }

        private int CalculateZoomAmount(long start, long end, int direction)
        {
            long days = DaysBetween(start, end);
            // Zooming in on a window under 2 whole days returns 0: the bounds stay the same, but
            // the toast and reload still happen.
            if (direction < 0 && days < 2)
            {
                return 0;
            }
            // A quarter of the whole-day width, at least 1; 20 days gives 5.
            return Math.Max((int)Math.Floor(days * 0.25), 1);
        }
    }
}
