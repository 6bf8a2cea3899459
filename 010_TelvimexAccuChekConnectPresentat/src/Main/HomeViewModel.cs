/*
 * Backs the home screen by holding the child view models for recent entry, statistics, trend
 * graph, three-day graph, testing-in-pairs status, active insulin and the menu. LoadData raises
 * any discontinuation or retirement prompt first, then loads each child, starting active insulin
 * only when the advisor is enabled, and finally raises DataLoaded. Messenger messages for
 * downloaded meter records and bolus advice history resets are re-raised as plain events for the
 * view; Dispose removes both subscriptions using the tokens kept at construction. Each button
 * command records an analytics event and then navigates.
 */
namespace Telvimex.AccuChekConnect.Presentation.Main
{
    using System;
    using System.Windows.Input;
    using BolusAdvisor;
    using Core;
    using Core.Extensions;
    using Core.Messaging;
    using Core.Navigation;
    using Core.Utilities;
    using Core.Utilities.Analytics;
    using Core.Web;
    using Graphing;
    using Menu;
    using TinyMessenger;

    public class HomeViewModel : ScreenViewModel
    {
        /// <summary>
        /// Passed to the recent entry view model as its polling period of ten seconds.
        /// </summary>
        private static readonly TimeSpan PollingPeriod = TimeSpan.FromSeconds(10.0);
        private readonly IHomeNavigator _homeNavigator;
        private readonly IApplicationNavigator _appNavigator;
        private readonly IEventTracker _eventTracker;
        private readonly GetBolusAdviceCommand _getBolusAdviceCommand;
        private readonly ITinyMessengerHub _messenger;
        private readonly IRetirementManager _retirementManager;
        private readonly IConnectOnlineDiscontinuationManager _connectOnlineDiscontinuationManager;
        /// <summary>
        /// The tokens are kept so Dispose can unsubscribe exactly these two subscriptions.
        /// </summary>
        private readonly TinyMessageSubscriptionToken _recordsDownloadedSubscriptionToken;
        private readonly TinyMessageSubscriptionToken _historyResetSubscriptionToken;

        public ICommand AddEntryCommand { get; private set; }

        public ICommand DiaryCommand { get; private set; }

        public ICommand AdvisorCommand { get; private set; }

        public DelegateCommand<AccountActivationCode> ActivateOnlineAccountCommand { get; private set; }

        public event EventHandler MeterRecordsDownloaded;

        public event EventHandler BolusAdviceHistoryReset;

        public event EventHandler DataLoaded;

        public ThreeDayHomeScreenGraphViewModel ThreeDayHomeScreenGraphViewModel { get; }

        public TipStatusViewModel TipStatusViewModel { get; }

        public RecentEntriesStatsViewModel StatsViewModel { get; }

        public RecentLogBookEntryViewModel RecentEntryViewModel { get; }

        public TrendGraphViewModel TrendGraphViewModel { get; }

        public MenuViewModel MenuViewModel { get; }

        public ActiveInsulinViewModel ActiveInsulinViewModel { get; }

        /// <summary>
        /// Mirrors the recent entry view model's advisor setting; LoadData reads it to decide
        /// whether active insulin polling starts.
        /// </summary>
        public bool ShouldShowAdvisorRows => RecentEntryViewModel.IsAdvisorEnabled;

        public HomeViewModel(
            IHomeNavigator homeNavigator,
            IApplicationNavigator appNavigator,
            IEventTracker eventTracker,
            IMenuViewModelFactory menuViewModelFactory,
            ITinyMessengerHub messenger,
            IRetirementManager retirementManager,
            IConnectOnlineDiscontinuationManager connectOnlineDiscontinuationManager,
            RecentLogBookEntryViewModel recentLogBookEntryViewModel,
            RecentEntriesStatsViewModel statsViewModel,
            TrendGraphViewModel trendGraphViewModel,
            TipStatusViewModel tipStatusViewModel,
            ThreeDayHomeScreenGraphViewModel threeDayHomeScreenGraphViewModel,
            ActiveInsulinViewModel activeInsulinViewModel,
            GetBolusAdviceCommand getBolusAdviceCommand)
        {
            _homeNavigator = homeNavigator;
            _appNavigator = appNavigator;
            _eventTracker = eventTracker;
            _getBolusAdviceCommand = getBolusAdviceCommand;
            RecentEntryViewModel = recentLogBookEntryViewModel;
            StatsViewModel = statsViewModel;
            TrendGraphViewModel = trendGraphViewModel;
            TipStatusViewModel = tipStatusViewModel;
            ThreeDayHomeScreenGraphViewModel = threeDayHomeScreenGraphViewModel;
            ActiveInsulinViewModel = activeInsulinViewModel;
            _messenger = messenger;
            _retirementManager = retirementManager;
            _connectOnlineDiscontinuationManager = connectOnlineDiscontinuationManager;
            // The menu is created with these six items, in this order.
            MenuViewModel = menuViewModelFactory.Create(
                MenuItem.Trend,
                MenuItem.StructuredTests,
                MenuItem.Settings,
                MenuItem.PushToWeb,
                MenuItem.PullFromMeter,
                MenuItem.Instructions);

            // The message content is ignored; handlers receive only this view model as the sender.
            _recordsDownloadedSubscriptionToken = _messenger.Subscribe<MeterRecordsDownloadedMessage>(
                x => MeterRecordsDownloaded.Raise(this));

            _historyResetSubscriptionToken = _messenger.Subscribe<BolusAdviceHistoryResetMessage>(
                x => BolusAdviceHistoryReset.Raise(this));

            AddEntryCommand = new DelegateCommand(NavAddEntry);
            AdvisorCommand = new DelegateCommand(NavAdvisor);
            DiaryCommand = new DelegateCommand(NavDiary);
            ActivateOnlineAccountCommand = new DelegateCommand<AccountActivationCode>(ActivateOnlineAccount);
        }

        public void LoadData()
        {
            // Both prompts are checked on every load; when both are required, the discontinuation
            // notification is shown before the retirement one.
            if (_connectOnlineDiscontinuationManager.PromptReminderRequired())
            {
                _homeNavigator.ShowConnectOnlineDiscontinuationNotification();
            }
            if (_retirementManager.PromptReminderRequired())
            {
                _homeNavigator.ShowRetirementNotification();
            }

            RecentEntryViewModel.LoadMostRecentEntry(PollingPeriod);
            StatsViewModel.LoadData();
            TrendGraphViewModel.LoadData();
            ThreeDayHomeScreenGraphViewModel.LoadData();

            // With the advisor disabled, ActiveInsulinViewModel never loads, so its timer is never
            // started from here.
            if (ShouldShowAdvisorRows)
            {
                ActiveInsulinViewModel.LoadData();
            }

            // Raised only after every child load call above has returned.
            DataLoaded.Raise(this);
        }

        public void StopPollingForUpdates()
        {
            // Stops the recent entry polling started with PollingPeriod and the active insulin
            // timer; neither view model is disposed, so LoadData can start them again.
            RecentEntryViewModel.StopTimers();
            ActiveInsulinViewModel.StopTimers();
        }

        private void NavAddEntry()
        {
            _eventTracker.TrackEvent("ui", "uiButton", "homeAddButtonClick", 1);
            _appNavigator.ShowAddEntry();
        }

        private void NavAdvisor()
        {
            _eventTracker.TrackEvent("ui", "uiButton", "homeAdvisorButtonClick", 1);
            // The advisor button runs the bolus advice command with true as its parameter instead
            // of navigating directly.
            _getBolusAdviceCommand.Execute(true);
        }

        private void NavDiary()
        {
            _eventTracker.TrackEvent("ui", "uiButton", "homeDiaryButtonClick", 1);
            _homeNavigator.ShowDiary();
        }

        private void ActivateOnlineAccount(AccountActivationCode activationCode)
        {
            _homeNavigator.ActivateOnlineAccount(activationCode);
        }

        public override void Dispose()
        {
            base.Dispose();
            // Unsubscribing stops the messenger from raising this view model's events after
            // disposal.
            _messenger.Unsubscribe<MeterRecordsDownloadedMessage>(_recordsDownloadedSubscriptionToken);
            _messenger.Unsubscribe<BolusAdviceHistoryResetMessage>(_historyResetSubscriptionToken);
        }
    }
}
