/*
 * Holds the log book entries for the bg trend date range the user has chosen, with control entries
 * removed, and shares them with the trend sub-views that read LogBookEntries. Each picker item
 * pairs a range with OnSelected, which stores the choice in user settings, and LoadData, which
 * only queries. A one-way binding turns the range stored in settings into SelectedDatePickerIndex,
 * and LoadDataForSelectedDateRange reloads through the item at that index: at construction, on
 * initial state and after every meter download. Choosing the custom range opens a dialog whose
 * answer returns through SetData(bool), unless UserInteractionComplete flagged the change as
 * coming from graph gestures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Presentation.Reports
{
    /// <summary>
    /// Carries the report section and date range that SetData(TrendReportInitialState) applies
    /// before its reload.
    /// </summary>
    public class TrendReportInitialState
    {
        public TrendDateRange DateRange { get; private set; }
        public TrendReportSection ReportSection { get; private set; }

        public TrendReportInitialState(TrendReportSection section, TrendDateRange dateRange)
        {
            DateRange = dateRange;
            ReportSection = section;
        }
    }

    /// <summary>
    /// The view-model for the Reports view in connect. It allows the user to know which
    /// subview they are looking and also allows them to switch between them.
    /// </summary>
    public class BgTrendReportsViewModel : ScreenViewModel, IAcceptData<bool>, IAcceptData<TrendReportInitialState>
    {
        private readonly ILogBookEntryRepository _logBookEntryRepository;
        private readonly IUserSettings _userSettings;
        private readonly IReportsNavigator _reportsNavigator;
        private readonly ITinyMessengerHub _messenger;
        /// <summary>
        /// Starts empty, so sub-views reading it before any load see no entries rather than null.
        /// </summary>
        private List<LogBookEntry> _logBookEntries = new List<LogBookEntry>();

        /// <summary>
        /// Kept so Dispose can remove the meter download handler.
        /// </summary>
        private readonly TinyMessageSubscriptionToken _meterRecordsDownloadSubscriptionToken;

        /// <summary>
        /// Set by UserInteractionComplete and cleared by the next SetDateRangeToCustomRange, so
        /// only that one custom selection skips the dialog.
        /// </summary>
        private bool _didHaveUserInteraction;
        /// <summary>
        /// Selection in effect before switching to custom; SetData(false) puts it back when the
        /// dialog reports an invalid range.
        /// </summary>
        private TrendDateRange _oldTrendDateRange;
        private TrendReportSection _selectedSection;

        public MenuViewModel MenuViewModel { get; private set; }

        /// <summary>
        /// List of entries independent of filter limitations for including in graph.
        /// Excludes control entries and entries that should not be included based on
        /// the selected date range.
        /// </summary>
        public List<LogBookEntry> LogBookEntries
        {
            get { return _logBookEntries; }
            set { RaiseAndSetIfChanged(ref _logBookEntries, value); }
        }

        /// <summary>
        /// List of selectable picker items. Includes 3 day, 7 day, 30 day, custom, and custom date.
        /// </summary>
        public List<TrendDatePickerItem> PickerDateList { get; private set; }

        /// <summary>
        /// Determines which report should be visible at a given time in the BgTrendReportView.
        /// </summary>
        public TrendReportSection SelectedSection
        {
            get { return _selectedSection; }
            set { RaiseAndSetIfChanged(ref _selectedSection, value); }
        }

        /// <summary>
        /// Command that is run when the user selects an item from the custom date wheel
        /// </summary>
        public ICommand SelectPickerDateCommand { get; private set; }

        /// <summary>
        /// Command that is run when the user taps on the lock device to portrait icon
        /// </summary>
        public ICommand ShowRotationToastCommand { get; private set; }

        /// <summary>
        /// The index of the currently selected custom date wheel item
        /// </summary>
        public int SelectedDatePickerIndex
        {
            get { return _selectedDatePickerIndex; }
            set { RaiseAndSetIfChanged(ref _selectedDatePickerIndex, value); }
        }

        /// <summary>
        /// Defaults to 0, the three-day item; the settings binding in the constructor overwrites it
        /// whenever the stored range changes.
        /// </summary>
        private int _selectedDatePickerIndex;

        /// <summary>
        /// Constructor.
        /// </summary>
        public BgTrendReportsViewModel(
            ILogBookEntryRepository logBookEntryRepository,
            IUserSettings userSettings,
            IReportsNavigator reportsNavigator,
            IMenuViewModelFactory menuViewModelFactory,
            IDialogBuilder dialogBuilder,
            ITinyMessengerHub messenger)
        {
            _logBookEntryRepository = logBookEntryRepository;
            _userSettings = userSettings;
            _reportsNavigator = reportsNavigator;
            _messenger = messenger;

            MenuViewModel = menuViewModelFactory.Create(DefaultMenuItems);

            // Each MeterRecordsDownloadedMessage reloads the current range, so newly downloaded
            // readings appear without reselecting it.
            _meterRecordsDownloadSubscriptionToken = _messenger
                .Subscribe<MeterRecordsDownloadedMessage>(_ =>
                {
                    LoadDataForSelectedDateRange();
                });

            // The wheel passes the position of the chosen item and its OnSelected runs; an index
            // outside the list throws from the List indexer.
            SelectPickerDateCommand = new DelegateCommand<int>(index => PickerDateList[index].OnSelected());
            ShowRotationToastCommand = new DelegateCommand(() => dialogBuilder.ShowToast(AppResources.BgTrendOrientationToast));

            // List order defines the values of SelectedDatePickerIndex: 0 three days, 1 seven, 2
            // thirty, 3 custom, and 4 an item flagged IsFake that shares the custom title and sets
            // no range or actions.
            PickerDateList = new List<TrendDatePickerItem>
            {
                new TrendDatePickerItem
                {
                    // For the predefined items, LoadData queries without touching settings, so
                    // reloads never change the stored selection, while OnSelected stores the range
                    // and then runs the same query.
                    Title = AppResources.ThreeDayReportPeriod,
                    TrendDateRange = TrendDateRange.ThreeDays,
                    OnSelected = () => SetDateRangeToPredefinedRange(TrendDateRange.ThreeDays, 3),
                    LoadData = () => LogBookEntries = _logBookEntryRepository.GetEntriesForPastNumberOfDays(3).RemoveControlEntries().ToList()
                },
                new TrendDatePickerItem
                {
                    Title = AppResources.SevenDayReportPeriod,
                    TrendDateRange = TrendDateRange.SevenDays,
                    OnSelected = () => SetDateRangeToPredefinedRange(TrendDateRange.SevenDays, 7),
                    LoadData = () => LogBookEntries = _logBookEntryRepository.GetEntriesForPastNumberOfDays(7).RemoveControlEntries().ToList()
                },
                new TrendDatePickerItem
                {
                    Title = AppResources.ThirtyDayReportPeriod,
                    TrendDateRange = TrendDateRange.ThirtyDays,
                    OnSelected = () => SetDateRangeToPredefinedRange(TrendDateRange.ThirtyDays, 30),
                    LoadData = () => LogBookEntries = _logBookEntryRepository.GetEntriesForPastNumberOfDays(30).RemoveControlEntries().ToList()
                },
                new TrendDatePickerItem
                {
                    Title = AppResources.CustomReportPeriod,
                    TrendDateRange = TrendDateRange.CustomDateRange,
                    OnSelected = SetDateRangeToCustomRange,
                    LoadData = GetEntriesForCustomRange
                },
                new TrendDatePickerItem
                {
                    Title = AppResources.CustomReportPeriod,
                    IsFake = true
                }
            };

            //If the trend date range changes due to an external event we want to update the custom date range view
            Bindings.OneWayBind(_userSettings, us => us.TrendDateRangeSelection, (TrendDateRange selection) =>
            {
                // FindIndex yields the first item whose range equals the stored selection, or -1
                // when none does; this index is what LoadDataForSelectedDateRange reads.
                SelectedDatePickerIndex = PickerDateList.FindIndex(tdr => tdr.TrendDateRange == selection);
            });

            // The first load uses whatever index the binding has set by this point.
            LoadDataForSelectedDateRange();
        }

        private void LoadDataForSelectedDateRange()
        {
            PickerDateList[SelectedDatePickerIndex].LoadData();
        }

        private void GetEntriesForCustomRange()
        {
            // Bounds come from user settings, which graph slide and zoom rewrite before calling
            // UserInteractionComplete.
            GetEntriesBetweenDates(_userSettings.CustomBgTrendStart, _userSettings.CustomBgTrendEnd);
        }

        void IAcceptData<bool>.SetData(bool dateRangeWasValid)
        {
            // True means the dialog accepted the stored custom bounds, so they are loaded;
            // otherwise the saved previous range goes back into settings for the binding to move
            // the picker to, and nothing is reloaded here.
            if(dateRangeWasValid)
            {
                GetEntriesForCustomRange();
            }
            else
            {
                _userSettings.TrendDateRangeSelection = _oldTrendDateRange;
            }
        }

        void IAcceptData<TrendReportInitialState>.SetData(TrendReportInitialState initialState)
        {
            // The range is written before the reload so the binding can move
            // SelectedDatePickerIndex first; the reload then reads that index.
            SelectedSection = initialState.ReportSection;
            _userSettings.TrendDateRangeSelection = initialState.DateRange;

            LoadDataForSelectedDateRange();
        }

        private void SetDateRangeToPredefinedRange(TrendDateRange trendDateRange, int numberOfDays)
        {
            _userSettings.TrendDateRangeSelection = trendDateRange;
            // The range is stored first, then the past numberOfDays of entries are loaded without
            // control entries.
            LogBookEntries = _logBookEntryRepository.GetEntriesForPastNumberOfDays(numberOfDays).RemoveControlEntries().ToList();
        }

        private void SetDateRangeToCustomRange()
        {
            // Saved before being overwritten, so a rejected custom range can be undone by
            // SetData(false).
            _oldTrendDateRange = _userSettings.TrendDateRangeSelection;
            _userSettings.TrendDateRangeSelection = TrendDateRange.CustomDateRange;

            //If SetDateRange was called from the custom date wheel, do not show the dialog
            if(_didHaveUserInteraction)
            {
                _didHaveUserInteraction = false;
            }
            else
            {
                // The custom case loads nothing itself; the dialog's outcome comes back through
                // IAcceptData<bool>.SetData.
                _reportsNavigator.ShowCustomDateRangeDialog();
            }
        }

        public void GetEntriesBetweenDates(DateTimeWrapper startDate, DateTimeWrapper endDate)
        {
            // Control entries are dropped before the list replaces LogBookEntries.
            LogBookEntries = _logBookEntryRepository.GetEntriesBetweenDates(startDate, endDate).RemoveControlEntries().ToList();
        }

        public void UserInteractionComplete()
        {
            // Runs after a graph slide or zoom has written new custom bounds into settings:
            // selects the custom range, loads entries for those bounds at once, and sets the flag
            // so the next custom selection opens no dialog.
            _didHaveUserInteraction = true;
            _userSettings.TrendDateRangeSelection = TrendDateRange.CustomDateRange;
            GetEntriesForCustomRange();
        }

        public override void Dispose()
        {
            // Unsubscribing stops later meter downloads from reloading a disposed view-model.
            base.Dispose();
            _messenger.Unsubscribe<MeterRecordsDownloadedMessage>(_meterRecordsDownloadSubscriptionToken);
        }
    }
}
