/*
 * Backs the three day test list screen, holding the active test, the scheduled test and the past
 * tests. LoadData reads the active test and, when none is active and starting would not overlap an
 * active Tip, asks the scheduler to start pending tests. It then reads the scheduled and
 * historical tests and raises DataRefreshed. Navigation commands pass the relevant test to the
 * structured testing navigator. Stop and delete commands await a confirm-or-cancel dialog, act
 * only on Confirmed, and finish with LoadData so the screen matches the repository.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.StructuredTesting;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests
{
    public class ThreeDayListViewModel : ScreenViewModel
    {
        public MenuViewModel MenuViewModel { get { return _menuViewModel; } }

        public ThreeDayTest ActiveTest
        {
            get { return _activeTest; }
            set { RaiseAndSetIfChanged(ref _activeTest, value); }
        }
        /// <summary>
        /// Assigned from LoadData, like ActiveTest. The delete-scheduled command reads it to know
        /// which test to remove.
        /// </summary>
        public ThreeDayTest ScheduledTest
        {
            get { return _scheduledTest; }
            set { RaiseAndSetIfChanged(ref _scheduledTest, value); }
        }
        /// <summary>
        /// Held as StructuredTest rather than ThreeDayTest, so the report and delete handlers cast
        /// each item to ThreeDayTest.
        /// </summary>
        public IReadOnlyItemTrackingCollection<StructuredTest> HistoricalTests { get { return _historicalTests; } }
        public event EventHandler DataRefreshed;

        public ICommand ShowHelpPageCommand { get; private set; }
        public ICommand ShowScheduleNewTestCommand { get; private set; }
        public ICommand ShowTestDetailsCommand { get; private set; }
        public ICommand ShowTestReportsCommand { get; private set; }
        public ICommand StopActiveTestCommand { get; private set; }
        public AsyncCommand DeleteScheduledTestCommand { get; private set; }
        public AsyncCommand<StructuredTest> DeleteHistoricalTestCommand { get; private set; }


        private readonly IStructuredTestingNavigator _structuredTestingNavigator;
        private readonly ITestScheduler _testScheduler;
        private readonly IStructuredTestRepository _structuredTestRepository;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly IEventTracker _eventTracker;
        private readonly MenuViewModel _menuViewModel;
        private ThreeDayTest _activeTest;
        private ThreeDayTest _scheduledTest;
        /// <summary>
        /// The instance never changes, since the field is readonly. LoadData refills it through
        /// Replace, so bindings to HistoricalTests keep the same object.
        /// </summary>
        private readonly ItemTrackingObservableCollection<StructuredTest> _historicalTests = new ItemTrackingObservableCollection<StructuredTest>();

        public ThreeDayListViewModel(IStructuredTestingNavigator structuredTestingNavigator, 
            IMenuViewModelFactory menuViewModelFactory, ITestScheduler testScheduler, IStructuredTestRepository structuredTestRepository,
            IDialogBuilder dialogBuilder, IEventTracker eventTracker)
        {
            _structuredTestingNavigator = structuredTestingNavigator;
            _testScheduler = testScheduler;
            _structuredTestRepository = structuredTestRepository;
            _dialogBuilder = dialogBuilder;
            _eventTracker = eventTracker;

            _menuViewModel = menuViewModelFactory.Create(DefaultMenuItemsWithoutSettings);

            ShowHelpPageCommand = new DelegateCommand(ShowHelpPage);
            ShowScheduleNewTestCommand = new DelegateCommand(ShowScheduleNewTest);
            ShowTestDetailsCommand = new DelegateCommand(ShowDetailsOfActiveTest);
            ShowTestReportsCommand = new DelegateCommand<StructuredTest>(ShowReportsForHistoricalTest);
            StopActiveTestCommand = new DelegateCommand(StopActiveTest);
            DeleteScheduledTestCommand = new AsyncCommand(DeleteScheduledTest);
            DeleteHistoricalTestCommand = new AsyncCommand<StructuredTest>(DeleteHistoricalTest);
        }

        /// <summary>
        /// The constructor does not call this, so the screen must call it to populate the
        /// properties. The stop and delete paths call it after each change.
        /// </summary>
        public void LoadData()
        {
            // Read first because CanStartPendingThreeDayTest checks ActiveTest.
            ActiveTest = _structuredTestRepository.GetActiveThreeDayTest();
            // Short-circuit: StartPendingTests runs only when no three day test is active and
            // starting would not overlap a Tip. ActiveTest is reread only if StartPendingTests
            // returns true.
            if (CanStartPendingThreeDayTest() && _testScheduler.StartPendingTests())
            {
                ActiveTest = _structuredTestRepository.GetActiveThreeDayTest();
            }

            // Read after the start attempt, so the value comes from the repository state that
            // follows it.
            ScheduledTest = _structuredTestRepository.GetScheduledThreeDayTest();
            // No Cast is needed here, because the collection holds StructuredTest.
            _historicalTests.Replace(_structuredTestRepository.GetHistoricalTests(StructuredTestType.ThreeDay));

            DataRefreshed.Raise(this);
        }

        /// <summary>
        /// Both conditions must hold. The overlap check is the scheduler's, and ActiveTest must be
        /// null.
        /// </summary>
        private bool CanStartPendingThreeDayTest()
        {
            return !_testScheduler.WillStartingThreeDayOverlapActiveTip() && ActiveTest == null;
        }

        private void ShowHelpPage()
        {
            _structuredTestingNavigator.ShowThreeDayProfileHelp();
        }

        private void ShowScheduleNewTest()
        {
            _structuredTestingNavigator.ShowScheduleThreeDayProfile();
        }

        private void ShowDetailsOfActiveTest()
        {
            _structuredTestingNavigator.ShowThreeDayTestDetails(ActiveTest);
        }

        private void ShowReportsForHistoricalTest(StructuredTest test)
        {
            // The report screen takes a ThreeDayTest, so the list item is cast back to
            // ThreeDayTest.
            _structuredTestingNavigator.ShowThreeDayTestReports((ThreeDayTest) test);
        }

        private async void StopActiveTest()
        {
            if (await _dialogBuilder.ShowConfirmOrCancelDialog(AppResources.ThreeDayConfirmStopTitle,
                AppResources.ThreeDayConfirmStopMessage, AppResources.Yes, AppResources.No) == ConfirmCancelDialogResult.Confirmed)
            {
                // The completed day count is read before StopActiveThreeDay and LoadData replace
                // ActiveTest.
                TrackTestStoppage(ActiveTest.GetCompletedDayCount());

                _testScheduler.StopActiveThreeDay();
                LoadData();
            }
        }

        private async Task DeleteScheduledTest()
        {
            if (await _dialogBuilder.ShowConfirmOrCancelDialog(AppResources.ThreeDayConfirmDeleteTitle,
                AppResources.ThreeDayConfirmDeleteMessage, AppResources.Yes, AppResources.No) == ConfirmCancelDialogResult.Confirmed)
            {
                // Logs the same stoppage event as stopping, with 0 completed days.
                TrackTestStoppage(0);
                // Reminders are stopped and the test deleted while ScheduledTest still refers to
                // it. LoadData then replaces ScheduledTest with whatever the repository now
                // returns.
                _testScheduler.StopRemindersForTest(ScheduledTest);
                _structuredTestRepository.DeleteTest(ScheduledTest);
                LoadData();
            }
        }

        private async Task DeleteHistoricalTest(StructuredTest historicalTest)
        {
            if (await _dialogBuilder.ShowConfirmOrCancelDialog(AppResources.ThreeDayConfirmDeleteTitle,
                AppResources.ThreeDayConfirmDeleteMessage, AppResources.Yes, AppResources.No) == ConfirmCancelDialogResult.Confirmed)
            {
                // The parameter is typed StructuredTest and cast to ThreeDayTest for the
                // repository call.
                _structuredTestRepository.DeleteTest((ThreeDayTest) historicalTest);
                LoadData();
            }
        }

        private void TrackTestStoppage(int numberOfDaysCompleted)
        {
            // Same event shape as the Tip list: "metrics" category and action, the
            // "threeDayTestStoppedByUser" label, and the completed day count as the value.
            _eventTracker.TrackEvent("metrics", "metrics", "threeDayTestStoppedByUser", numberOfDaysCompleted);
        }
    }
}
