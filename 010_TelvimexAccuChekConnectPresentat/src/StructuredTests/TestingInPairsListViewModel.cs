/*
 * Backs the testing-in-pairs list screen with the active TipTest and a collection of past
 * TipTests. LoadData reads both from the structured test repository, stores them in ActiveTest and
 * the tracked collection, then raises DataRefreshed. The help, schedule and report commands hand
 * straight off to the structured testing navigator. The stop and delete commands first await a
 * confirm-or-cancel dialog and act only on Confirmed. Both then call LoadData again, so bound
 * properties and DataRefreshed listeners see the repository as it is after the change.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.StructuredTesting;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests
{
    public class TestingInPairsListViewModel : ScreenViewModel
    {
        public MenuViewModel MenuViewModel { get { return _menuViewModel; } }

        /// <summary>
        /// Assigned from LoadData. RaiseAndSetIfChanged stores the value and signals a change,
        /// which lets the view update when a reload brings a different test.
        /// </summary>
        public TipTest ActiveTest
        {
            get { return _activeTest; }
            set { RaiseAndSetIfChanged(ref _activeTest, value); }
        }
        public IReadOnlyItemTrackingCollection<TipTest> HistoricalTests { get { return _historicalTests; } }
        /// <summary>
        /// Raised at the end of every LoadData, after both ActiveTest and HistoricalTests have been
        /// updated, so handlers can read both.
        /// </summary>
        public event EventHandler DataRefreshed;

        public ICommand ShowHelpPageCommand { get; private set; }
        public ICommand ShowScheduleNewTestCommand { get; private set; }
        public ICommand ShowTestReportsCommand { get; private set; }
        public ICommand StopActiveTestCommand { get; private set; }
        /// <summary>
        /// Unlike the other commands, this one is exposed as AsyncCommand&lt;TipTest&gt; rather
        /// than ICommand. Its handler takes a StructuredTest and casts it back to TipTest.
        /// </summary>
        public AsyncCommand<TipTest> DeleteHistoricalTestCommand { get; private set; }
        
        private readonly IStructuredTestingNavigator _structuredTestingNavigator;
        private readonly IStructuredTestRepository _structuredTestRepository;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly ITestScheduler _testScheduler;
        private readonly IEventTracker _eventTracker;
        private readonly MenuViewModel _menuViewModel;
        private TipTest _activeTest;
        /// <summary>
        /// The instance never changes, since the field is readonly. LoadData refills it through
        /// Replace, so anything bound to HistoricalTests keeps the same collection object.
        /// </summary>
        private readonly ItemTrackingObservableCollection<TipTest> _historicalTests = new ItemTrackingObservableCollection<TipTest>();

        public TestingInPairsListViewModel(IStructuredTestingNavigator structuredTestingNavigator,
            IMenuViewModelFactory menuViewModelFactory, IStructuredTestRepository structuredTestRepository,
            IDialogBuilder dialogBuilder, ITestScheduler testScheduler, IEventTracker eventTracker)
        {
            _structuredTestingNavigator = structuredTestingNavigator;
            _structuredTestRepository = structuredTestRepository;
            _dialogBuilder = dialogBuilder;
            _testScheduler = testScheduler;
            _eventTracker = eventTracker;

            // The menu is built once, with the base class's DefaultMenuItemsWithoutSettings.
            _menuViewModel = menuViewModelFactory.Create(DefaultMenuItemsWithoutSettings);

            ShowHelpPageCommand = new DelegateCommand(ShowHelpPage);
            ShowScheduleNewTestCommand = new DelegateCommand(ShowScheduleNewTest);
            ShowTestReportsCommand = new DelegateCommand<TipTest>(ShowReports);
            StopActiveTestCommand = new AsyncCommand(StopActiveTest);
            DeleteHistoricalTestCommand = new AsyncCommand<TipTest>(DeleteHistoricalTest);
        }

        /// <summary>
        /// The constructor does not call this, so ActiveTest and HistoricalTests stay empty until
        /// the screen calls it. Stop and delete also call it after changing the repository.
        /// </summary>
        public void LoadData()
        {
            ActiveTest = _structuredTestRepository.GetActiveTestingInPairsTest();
            // The repository returns tests of the requested type as a general sequence.
            // Cast<TipTest> throws InvalidCastException on the first element that is not a
            // TipTest.
            _historicalTests.Replace(_structuredTestRepository.GetHistoricalTests(StructuredTestType.TestingInPairs).Cast<TipTest>());

            DataRefreshed.Raise(this);
        }

        private void ShowHelpPage()
        {
            _structuredTestingNavigator.ShowTestingInPairsHelp();
        }

        private void ShowScheduleNewTest()
        {
            _structuredTestingNavigator.ShowScheduleTestingInPairs();
        }

        private void ShowReports(TipTest test)
        {
            _structuredTestingNavigator.ShowTestingInPairsReports(test);
        }

        private async Task StopActiveTest()
        {
            if (await _dialogBuilder.ShowConfirmOrCancelDialog(AppResources.TipConfirmStopTitle,
                AppResources.TipConfirmStopMessage, AppResources.Yes, AppResources.No) == ConfirmCancelDialogResult.Confirmed)
            {
                // The completed pair count is read before StopActiveTip and LoadData run, because
                // the reload replaces ActiveTest.
                TrackTestStoppage(ActiveTest.GetCompletedPairCount());
                _testScheduler.StopActiveTip();
                LoadData();
            }
        }

        /// <summary>
        /// The parameter is typed StructuredTest and cast to TipTest for the repository call.
        /// </summary>
        private async Task DeleteHistoricalTest(StructuredTest historicalTest)
        {
            if (await _dialogBuilder.ShowConfirmOrCancelDialog(AppResources.TipConfirmDeleteTitle,
                AppResources.TipConfirmDeleteMessage, AppResources.Yes, AppResources.No) == ConfirmCancelDialogResult.Confirmed)
            {
                _structuredTestRepository.DeleteTest((TipTest)historicalTest);
                LoadData();
            }
        }

        private void TrackTestStoppage(int numberOfPairsCompleted)
        {
            // Sends the completed pair count as the event value, under the "metrics" category and
            // action and the "tipTestStoppedByUser" label.
            _eventTracker.TrackEvent("metrics", "metrics", "tipTestStoppedByUser", numberOfPairsCompleted);
        }
    }
}
