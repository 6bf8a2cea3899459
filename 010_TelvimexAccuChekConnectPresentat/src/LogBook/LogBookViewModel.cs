/*
 * Backs the log book screen: it reads entries from the repository between start and end dates
 * derived from the date range kept in user settings, keeps those matching the selected filter
 * type, groups them into day view models and publishes them through FilteredDays. Entries are
 * loaded only by LoadDataAsync. Messenger notices of deleted entries or downloaded meter records,
 * a jump-to-date menu choice and a change to a fixed date range only raise events for the view to
 * act on. Choosing the Custom range raises ShowDateRange instead of EntriesChanged. IdToShow
 * arrives through SetData and survives state serialization as an invariant-culture string; Dispose
 * releases the day view models and both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Extensions.Disposable;
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.LogBook;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Presentation.BolusAdvisor;
using Telvimex.AccuChekConnect.Presentation.Menu;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Presentation.LogBook
{
    public class LogBookViewModel : ScreenViewModel, IAcceptData<int>, ISerializeState
    {
        private readonly ILogBookEntryRepository _logBookRepository;
        private readonly ILogBookEntryGrouper _entryGrouper;

        private readonly ITinyMessengerHub _messenger;
        private readonly TinyMessageSubscriptionToken _entryDeletedMessageSubscriptionToken;
        private readonly TinyMessageSubscriptionToken _meterRecordsDownloadedMessageSubscriptionToken;

        private readonly ILogBookEntryViewModelFactory _logBookEntryViewModelFactory;
        private readonly IUserSettings _settings;
        private readonly MenuViewModel _menuViewModel;
        private LogBookFilterType _selectedFilter;
        /// <summary>
        /// Filled once in the constructor, so a later change to the advisor setting does not add or
        /// remove the Advisor option here.
        /// </summary>
        private readonly ItemTrackingObservableCollection<LogBookFilterType> _filterOptions;

        /// <summary>
        /// GetTextForPickerFromDateRange looks up the display text here with First, so a
        /// SelectedRange value missing from this list makes that call throw
        /// InvalidOperationException.
        /// </summary>
        public static readonly IEnumerable<PickerItem<DiaryDateRange>> DatePickerItems = new List<PickerItem<DiaryDateRange>>
        {
            new PickerItem<DiaryDateRange>(DiaryDateRange.Last3Days, AppResources.ThreeDayReportPeriod),
            new PickerItem<DiaryDateRange>(DiaryDateRange.Last7Days, AppResources.SevenDayReportPeriod),
            new PickerItem<DiaryDateRange>(DiaryDateRange.Last30Days, AppResources.ThirtyDayReportPeriod),
            new PickerItem<DiaryDateRange>(DiaryDateRange.Custom, AppResources.CustomReportPeriod)
        };

        public MenuViewModel MenuViewModel => _menuViewModel;
        /// <summary>
        /// Stored in user settings rather than in this instance, so the custom range persists
        /// beyond this view model. GetStartDate reads it for any range other than the three fixed
        /// ones.
        /// </summary>
        public DateTimeWrapper DateRangeStart
        {
            get { return _settings.DiaryStartDate; }
            set { _settings.DiaryStartDate = value; }
        }
        /// <summary>
        /// GetEndDate reads this only when SelectedRange is Custom; every other range ends at the
        /// current moment.
        /// </summary>
        public DateTimeWrapper DateRangeEnd
        {
            get { return _settings.DiaryEndDate; }
            set { _settings.DiaryEndDate = value; }
        }
        public event EventHandler ShowDateRange;

        public DiaryDateRange SelectedRange
        {
            get { return _settings.SelectedDiaryDateRange; }
            set { _settings.SelectedDiaryDateRange = value; }
        }

        public LogBookFilterType SelectedFilter
        {
            get { return _selectedFilter; }
            set
            {
                // Setting the filter does not reload entries; LoadDataAsync reads SelectedFilter
                // when its task runs.
                if (value != _selectedFilter)
                {
                    RaiseAndSetIfChanged(ref _selectedFilter, value);
                }
            }
        }

        public IReadOnlyItemTrackingCollection<LogBookFilterType> FilterOptions
        {
            get { return _filterOptions; }
        }

        public IReadOnlyItemTrackingCollection<LogBookDayViewModel> FilteredDays
        {
            get { return _filteredDays; }
        }

        public GetBolusAdviceCommand GetAdviceForEntryCommand { get; private set; }

        public event EventHandler JumpToDateRequested;

        public event EventHandler EntriesChanged;

        public int IdToShow { get; private set; }

        /// <summary>
        /// Its contents are swapped as a whole by LoadFilteredEntries. The day view models it holds
        /// are owned here and disposed when replaced or when this view model is disposed.
        /// </summary>
        private ItemTrackingObservableCollection<LogBookDayViewModel> _filteredDays =
            new ItemTrackingObservableCollection<LogBookDayViewModel>();

        public LogBookViewModel(ILogBookEntryRepository logBookRepository, ILogBookEntryGrouper logBookEntryGrouper, ILogBookEntryViewModelFactory logBookEntryViewModelFactory,
                                IMenuViewModelFactory menuViewModelFactory,IUserSettings userSettings,ITinyMessengerHub messenger,
                                GetBolusAdviceCommand getBolusAdviceCommand)
        {
            IdToShow = 0;
            _logBookRepository = logBookRepository;
            _entryGrouper = logBookEntryGrouper;
            _logBookEntryViewModelFactory = logBookEntryViewModelFactory;
            _messenger = messenger;
            _settings = userSettings;
            GetAdviceForEntryCommand = getBolusAdviceCommand;
            // Both subscriptions only raise EntriesChanged and leave reloading to whoever handles
            // that event. The tokens are kept so Dispose can unsubscribe; without that, the hub
            // would keep calling into a disposed instance.
            _entryDeletedMessageSubscriptionToken =
                _messenger.Subscribe<LogBookEntryDeletedMessage>(_ =>
                {
                    RaiseEntriesChanged();
                });

            _meterRecordsDownloadedMessageSubscriptionToken =
                _messenger.Subscribe<MeterRecordsDownloadedMessage>(_ =>
                {
                    RaiseEntriesChanged();
                });

            _menuViewModel = menuViewModelFactory.Create(
                MenuItem.JumpToDate,
                MenuItem.PushToWeb,
                MenuItem.PullFromMeter,
                MenuItem.Settings,
                MenuItem.Instructions);
            // MenuViewModel_ItemSelected reacts only to JumpToDate; the other menu items are left
            // to other handlers.
            _menuViewModel.ItemSelected += MenuViewModel_ItemSelected;

            // LatestEntry is no filter: it matches no entry and has no name to show.
            var filterOptionValues = EnumUtil.GetValues<LogBookFilterType>().Except(new[] { LogBookFilterType.LatestEntry });
            if (!userSettings.AdvisorEnabled)
            {
                // The Advisor filter is offered only while the advisor is enabled.
                filterOptionValues = filterOptionValues.Except(new[] { LogBookFilterType.Advisor });
            }
            _filterOptions = new ItemTrackingObservableCollection<LogBookFilterType>(filterOptionValues);
        }

        public LogBookEntryViewModel FindEntry(int id)
        {
            LogBookEntry entry = _logBookRepository.GetEntry(id);
            return _logBookEntryViewModelFactory.CreateForExistingEntry(entry);
        }

        public Task LoadDataAsync()
        {
            // SelectedFilter is read inside the task, so the filter in effect when the task runs
            // is used, not the one at the time of the call. The collection is replaced on whatever
            // thread the scheduler picks.
            return Task.Factory.StartNew(() => LoadFilteredEntries(SelectedFilter));
        }

        /// <summary>
        /// Clamps the request into the list: a date on or after the first day gives index 0, a date
        /// before the last day gives the last index, and otherwise the first day on or before the
        /// date is returned. With days at day 10, day 8 and day 5, a request for day 9 fails both
        /// clamps, and the loop skips day 10 and returns index 1 for day 8. Returns false only when
        /// there are no days.
        /// </summary>
        public bool TryFindIndexOfClosestDay(DateTimeWrapper requestedDate, out int result)
        {
            result = 0;
            if (FilteredDays.IsEmpty()) { return false; }

            // Drops the time of day so that a day matching the requested date counts through
            // IsSameDate rather than failing a time-based Before.
            requestedDate = requestedDate.Date;
            DateTimeWrapper earliest = FilteredDays.First().Date;
            DateTimeWrapper latest = FilteredDays.Last().Date;

            if (earliest.IsSameDate(requestedDate) || earliest.Before(requestedDate))
            { result = 0; return true; }

            if (latest.After(requestedDate))
            { result = (FilteredDays.Count - 1); return true; }

            for (int index = 0; index < FilteredDays.Count; index++)
            {
                DateTimeWrapper date = FilteredDays[index].Date;
                if (date.IsSameDate(requestedDate) || date.Before(requestedDate))
                {
                    result = index;
                    return true;
                }
            }
            return false;
        }

        private void LoadFilteredEntries(LogBookFilterType filterType)
        {
            // The old day view models are copied out before Replace and disposed only afterwards,
            // so the collection never holds disposed items.
            var tempFilteredDaysCollection = _filteredDays.ToList();
            _filteredDays.Replace(_entryGrouper.GroupForHomeScreen(
                            SortByFilterType(filterType,
                                _logBookRepository.GetEntriesBetweenDates(GetStartDate(), GetEndDate()))));
            tempFilteredDaysCollection.DisposeAll();
        }

        private DateTimeWrapper GetStartDate()
        {
            // The fixed ranges count today as one of their days, hence 2, 6 and 29 days back. The
            // start keeps the current time of day rather than midnight.
            switch (SelectedRange)
            {
                case DiaryDateRange.Last3Days:
                    // Show last 3 days includes today
                    return DateTimeWrapper.Now.AddDays(-2);
                case DiaryDateRange.Last7Days:
                    // Show last 7 days includes today
                    return DateTimeWrapper.Now.AddDays(-6);
                case DiaryDateRange.Last30Days:
                    // Show last 30 days includes today
                    return DateTimeWrapper.Now.AddDays(-29);
                // Covers Custom and any other value, both of which use the stored start date.
                default:
                    return DateRangeStart;
            }
        }

        private DateTimeWrapper GetEndDate()
        {
            return SelectedRange != DiaryDateRange.Custom ? DateTimeWrapper.Now : DateRangeEnd;
        }

        /// <summary>
        /// Despite the name, this filters rather than sorts and keeps the repository's order. Any
        /// filter type without a case, LatestEntry included, yields no entries.
        /// </summary>
        private IEnumerable<LogBookEntry> SortByFilterType(LogBookFilterType filterType, IEnumerable<LogBookEntry> entries)
        {
            switch (filterType)
            {
                case LogBookFilterType.Advisor:
                    return entries.Where(entry => entry.HasRecommendation);
                case LogBookFilterType.All:
                    return entries;
                case LogBookFilterType.bG:
                    return entries.Where(entry => entry.BgValue?.DomainValue != null);
                case LogBookFilterType.BloodPressure:
                    return entries.Where(entry => entry.BloodPressure.HasValue);
                case LogBookFilterType.Energy:
                    return entries.Where(entry => entry.EnergyLevelType != EnergyLevelType.None);
                case LogBookFilterType.Exercise:
                    return entries.Where(entry => entry.Exercise.HasValue);
                case LogBookFilterType.HealthState:
                    return entries.Where(entry => !entry.HealthEvents.IsEmpty());
                case LogBookFilterType.Insulin:
                    return entries.Where(entry => entry.Insulin != InsulinDose.Empty);
                case LogBookFilterType.MealMetric:
                    // A meal counts only when it is present and differs from the default meal.
                    return entries.Where(entry => entry.Meal.HasValue() && entry.Meal != Meal.Default);
                case LogBookFilterType.Medication:
                    return entries.Where(entry => !entry.Medications.IsEmpty());
                case LogBookFilterType.Note:
                    return entries.Where(entry => !entry.Notes.IsEmpty());
                case LogBookFilterType.Weight:
                    return entries.Where(entry => entry.Weight != null);
                default:
                    return new List<LogBookEntry>();
            }
        }

        /// <summary>
        /// The choice is saved to settings before either event fires, so handlers already see the
        /// new range. For Custom, the range dates are expected to come from the view handling
        /// ShowDateRange.
        /// </summary>
        public void OnSelected(DiaryDateRange itemValue)
        {
            SelectedRange = itemValue;
            if (itemValue == DiaryDateRange.Custom)
            {
                ShowDateRange.Raise(this);
            }
            else
            {
                RaiseEntriesChanged();
            }
        }

        public DateTimeWrapper GetDateOfLatestEntry()
        {
            LogBookEntry latestEntry = _logBookRepository.GetLatestEntry();
            // With no entries in the repository, the current moment is returned instead of null.
            // GetDateOfOldestEntry does the same.
            return latestEntry?.Timestamp ?? DateTimeWrapper.Now;
        }

        public DateTimeWrapper GetDateOfOldestEntry()
        {
            LogBookEntry oldestEntry = _logBookRepository.GetOldestEntry();
            return oldestEntry?.Timestamp ?? DateTimeWrapper.Now;
        }

        public string GetTextForPickerFromDateRange()
        {
            return DatePickerItems.First(item => item.Value == SelectedRange).Display;
        }
        
        private void MenuViewModel_ItemSelected(object sender, MenuItemSelectedEventArgs e)
        {
            if (e.SelectedMenuItem == MenuItem.JumpToDate)
            {
                RaiseJumpToDateRequested();
            }
        }

        public void RaiseEntriesChanged()
        {
            EntriesChanged.Raise(this);
        }

        private void RaiseJumpToDateRequested()
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a NullReferenceException.
            var handler = JumpToDateRequested;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public override void Dispose()
        {
            base.Dispose();

            // Disposes the day view models currently shown; ones replaced earlier were already
            // disposed by LoadFilteredEntries.
            _filteredDays.DisposeAll();

            _messenger.Unsubscribe<LogBookEntryDeletedMessage>(_entryDeletedMessageSubscriptionToken);
            _messenger.Unsubscribe<MeterRecordsDownloadedMessage>(_meterRecordsDownloadedMessageSubscriptionToken);
        }

        public void SetData(int idToShow)
        {
            IdToShow = idToShow;
        }

        string ISerializeState.GetSerializedState()
        {
            return IdToShow.ToString(CultureInfo.InvariantCulture);
        }

        void ISerializeState.DeserializeStateFrom(string serializedState)
        {
            // Throws FormatException on text that is not an integer and OverflowException outside
            // the int range, because the value is parsed strictly with the invariant culture that
            // GetSerializedState wrote it with.
            IdToShow = int.Parse(serializedState, CultureInfo.InvariantCulture);
        }
    }
}
