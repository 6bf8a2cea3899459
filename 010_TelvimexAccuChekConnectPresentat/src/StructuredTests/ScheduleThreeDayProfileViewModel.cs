/*
 * Drives the screen that schedules a three-day structured test. Meal times and the reminder
 * frequency are preloaded from user settings, and the start date defaults to tomorrow. Save checks
 * every rule first. When all pass, it writes the meal times back to settings and stores a
 * scheduled ThreeDayTest. It then builds reminders from the tone, vibration and snooze settings
 * kept by the advanced settings screen, saves and schedules them, sets the three-day warning
 * alarm, records an analytics event and navigates back. CanSave blocks the submit command while a
 * save runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Reminders;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Reminders;
using Telvimex.AccuChekConnect.Core.StructuredTesting;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Localization.Errors;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests
{
    public class ScheduleThreeDayProfileViewModel : ScreenViewModel, ISetMealTimesViewModel
    {
        private readonly IUserSettings _userSettings;
        private readonly IStructuredTestRepository _structuredTestRepository;
        private readonly IStructuredTestReminderRepository _structuredTestReminderRepository;
        private readonly IStructuredTestingNavigator _structuredTestingNavigator;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly ITestScheduler _testScheduler;
        private readonly IReminderScheduler _reminderScheduler;
        private readonly IAlarmBuilder _alarmBuilder;
        private readonly IEventTracker _eventTracker;

        private readonly MenuViewModel _menuViewModel;
        private Time _breakfastTime;
        private Time _lunchTime;
        private Time _dinnerTime;
        private Time _bedtime;
        private DateTimeWrapper _startDate;
        /// <summary>
        /// Starts true through the field, not the setter. This matters because the setter touches
        /// SubmitCommand, which the constructor creates later.
        /// </summary>
        private bool _canSave = true;

        public MenuViewModel MenuViewModel
        {
            get { return _menuViewModel; }
        }

        public Time BreakfastTime
        {
            get { return _breakfastTime; }
            set { RaiseAndSetIfChanged(ref _breakfastTime, value, ()=>BreakfastTime); }
        }

        public Time LunchTime
        {
            get { return _lunchTime; }
            set { RaiseAndSetIfChanged(ref _lunchTime, value, ()=>LunchTime); }
        }

        public Time DinnerTime
        {
            get { return _dinnerTime; }
            set { RaiseAndSetIfChanged(ref _dinnerTime, value, ()=>DinnerTime); }
        }

        public Time Bedtime
        {
            get { return _bedtime; }
            set { RaiseAndSetIfChanged(ref _bedtime, value, ()=>Bedtime); }
        }

        public DateTimeWrapper StartDate
        {
            get { return _startDate; }
            set { RaiseAndSetIfChanged(ref _startDate, value, ()=>StartDate); }
        }

        public bool CanSave
        {
            get { return _canSave; }
            // Also raises CanExecuteChanged so the bound submit control refreshes its enabled
            // state.
            private set { RaiseAndSetIfChanged(ref _canSave, value, ()=>CanSave); SubmitCommand.RaiseCanExecuteChanged(); }
        }

        public StructuredTestReminderType TestReminderFrequency { get; set; }

        public ICommand ShowAdvancedSettingsCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public DelegateCommand SubmitCommand { get; private set; }

        public ScheduleThreeDayProfileViewModel(IMenuViewModelFactory menuViewModelFactory, IUserSettings userSettings, IStructuredTestRepository structuredTestRepository, 
            IStructuredTestReminderRepository structuredTestReminderRepository,
            IStructuredTestingNavigator structuredTestingNavigator, IDialogBuilder dialogBuilder, ITestScheduler testScheduler, IReminderScheduler reminderScheduler, 
            IAlarmBuilder alarmBuilder, IEventTracker eventTracker)
        {
            _userSettings = userSettings;
            _structuredTestRepository = structuredTestRepository;
            _structuredTestReminderRepository = structuredTestReminderRepository; 
            _structuredTestingNavigator = structuredTestingNavigator;
            _dialogBuilder = dialogBuilder;
            _testScheduler = testScheduler;
            _reminderScheduler = reminderScheduler;
            _alarmBuilder = alarmBuilder;
            _eventTracker = eventTracker;
            _menuViewModel = menuViewModelFactory.Create(DefaultMenuItemsWithoutSettings);
            ShowAdvancedSettingsCommand = new DelegateCommand(ShowAdvancedSettings);
            CancelCommand = new DelegateCommand(Cancel);
            // The command can execute only while CanSave is true.
            SubmitCommand = new DelegateCommand(Save, () => CanSave);

            // Runs after the commands exist, because setting these properties raises change
            // notifications.
            SetDefaultValues();
        }

        private void ShowAdvancedSettings()
        {
            _structuredTestingNavigator.ShowThreeDayAdvancedSettings();
        }

        private void Cancel()
        {
            _dialogBuilder.ShowToast(AppResources.CancelingThreeday);
            _structuredTestingNavigator.GoBack();
        }

        private void Save()
        {
            // Cleared first so that submit cannot execute again while this save runs.
            CanSave = false;   
            var errors = Validate().ToList();
            if (errors.Any())
            {
                _dialogBuilder.ShowErrors(errors);
                // Re-enabled only when validation fails, so the user can correct the input. On
                // success it stays false while the screen navigates back.
                CanSave = true;
                return;
            }

            // Settings are updated only after validation passes, so rejected values never
            // overwrite the stored meal times.
            _userSettings.BreakfastTime = BreakfastTime;
            _userSettings.LunchTime = LunchTime;
            _userSettings.DinnerTime = DinnerTime;
            _userSettings.Bedtime = Bedtime;
            _userSettings.ThreeDayReminderSetting = TestReminderFrequency;

            var dateString = UIDateTimeFormatter.DateTimeWrapperToDateString(StartDate);
            var threeDayTest = new ThreeDayTest(StartDate,
                dateString,
                BreakfastTime, LunchTime, DinnerTime, Bedtime, TestReminderFrequency,StructuredTestStatus.Scheduled);

            _structuredTestRepository.SaveStructuredTest(threeDayTest);

            // Reminder tone, vibration and snooze come from the values the advanced settings
            // screen stored in user settings, not from this screen.
            var threeDayTestReminder = new StructuredTestReminderFactory(
                _userSettings.ThreeDayToneUri,
                _userSettings.ThreeDayVibrateEnabled,
                _userSettings.ThreeDaySnoozeEnabled,
                string.Empty).RemindersFor(threeDayTest);

            _structuredTestReminderRepository.SaveForTest(threeDayTestReminder);

            _reminderScheduler.ScheduleNotificationForTest(threeDayTestReminder);
            _structuredTestReminderRepository.SaveForTest(threeDayTestReminder);

            _alarmBuilder.SetAlarmForThreeDayWarning(threeDayTest);

            _dialogBuilder.ShowToast(AppResources.Saving);

            // Logs a counter of 1 under the "ui"/"metrics" category each time a test is scheduled.
            _eventTracker.TrackEvent("ui", "metrics", "threeDayTestStarted", 1);
            _structuredTestingNavigator.GoBack();
        }

        /// <summary>
        /// Collects every failing rule instead of stopping at the first, so the error dialog lists
        /// all problems at once.
        /// </summary>
        private IEnumerable<string> Validate()
        {
            var errors = new List<string>();

            if (!MealTimeValidator.AreMealTimesSequential(BreakfastTime, LunchTime, DinnerTime, Bedtime))
            {
                errors.Add(ErrorResources.ErrorThreeDayMealTimeSequential);
            }
            if (StartDate.Before(DateTimeWrapper.Now.Date))
            {
                errors.Add(ErrorResources.ErrorThreeDayStartTimeInPast);
            }
            // The upper limit is seven months from today. For example, with today on January 10
            // the latest start accepted is August 10.
            if (DateTimeWrapper.Now.Date.AddMonths(7).Before(StartDate))
            {
                errors.Add(ErrorResources.ErrorThreeDayStartTimeInFuture);
            }
            // Rejects a start today once today's breakfast time has passed. For example, at 09:00
            // with breakfast at 08:00 and a start of today, this error is added.
            if (StartDate.Add(BreakfastTime).Before(DateTimeWrapper.Now))
            {
                errors.Add(ErrorResources.ErrorThreeDayStartTimeAfterBreakfast);
            }
            // Overlap with tests that are already scheduled is decided by ITestScheduler from the
            // start date alone.
            if (_testScheduler.WillTestOverlapExistingRegiments(StartDate))
            {
                errors.Add(ErrorResources.ErrorThreeDayOverlapExistingTest);
            }
            return errors;
        }

        private void SetDefaultValues()
        {
            BreakfastTime = _userSettings.BreakfastTime;
            LunchTime = _userSettings.LunchTime;
            DinnerTime = _userSettings.DinnerTime;
            Bedtime = _userSettings.Bedtime;
            TestReminderFrequency = _userSettings.ThreeDayReminderSetting;
            // Tomorrow is the default, so the untouched form passes the past-date and
            // after-breakfast checks.
            StartDate = DateTimeWrapper.Now.Date.AddDays(1);
        }
    }
}
