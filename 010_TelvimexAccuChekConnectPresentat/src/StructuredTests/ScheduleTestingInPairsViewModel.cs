/*
 * Sets up a paired structured test. The screen holds the event type, subtype, time, duration and
 * threshold. These are seeded from the last-used user settings, or replaced through SetData from a
 * TipTest passed back by the event selection screen. On save, the screen is converted into a
 * TipTest and validated in three stages. The test is then persisted and pending tests are started.
 * Two reminders are built from the before/after event pair mapped from EventType, saved and
 * scheduled. Finally the screen navigates back. CanSave disables the submit command while a save
 * is in progress.
 */
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Reminders;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Core.Reminders;
using Telvimex.AccuChekConnect.Core.StructuredTesting;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests
{
    public class ScheduleTestingInPairsViewModel : ScreenViewModel, IAcceptData<TipTest>, IHasTipTestViewModel
    {
        private readonly IStructuredTestingNavigator _structuredTestingNavigator;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly IUserSettings _userSettings;
        private readonly ITestScheduler _testScheduler;
        private readonly IStructuredTestRepository _structuredTestRepository;
        private readonly IEventTracker _eventTracker;
        private readonly IStructuredTestReminderRepository _structuredTestReminderRepository;
        private readonly IReminderScheduler _reminderScheduler;
        private readonly MenuViewModel _menuViewModel;

        private StructuredTestEventType _eventType;
        private string _eventSubtype;
        private TimeSpan _eventDuration;
        private Bg _bgThreshold;
        private Time _eventTime;

        /// <summary>
        /// Starts true so the submit command is enabled when the screen opens.
        /// </summary>
        private bool _canSave = true;

        public bool CanSave
        {
            get { return _canSave; }
            private set
            {
                RaiseAndSetIfChanged(ref _canSave, value);
                // Re-queries SubmitCommand's CanExecute so a bound button follows CanSave.
                // SubmitCommand is assigned in the constructor, and CanSave is only set from Save,
                // so it is never null here.
                SubmitCommand.RaiseCanExecuteChanged();
            }
        }

        #region Reminder Settings
        /// <summary>
        /// Has no change notification. Save copies it into settings as the tip reminder type.
        /// </summary>
        public StructuredTestReminderType TestReminderFrequency { get; set; }
        #endregion

        #region ICommand
        /// <summary>
        /// Raised at the end of SetData, after all event fields have been updated.
        /// </summary>
        public event EventHandler DataSet;

        public ICommand SelectTipEventCommand { get; private set; }
        public ICommand ShowAdvancedSettingsCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        public DelegateCommand SubmitCommand { get; private set; }
        #endregion

        #region ViewModel Properties
        public MenuViewModel MenuViewModel
        {
            get { return _menuViewModel; }
        }

        public StructuredTestEventType EventType
        {
            get { return _eventType; }
            set { RaiseAndSetIfChanged(ref _eventType, value); }
        }

        public string EventSubtype
        {
            get { return _eventSubtype; }
            set { RaiseAndSetIfChanged(ref _eventSubtype, value); }
        }

        public TimeSpan EventDuration
        {
            get { return _eventDuration; }
            set { RaiseAndSetIfChanged(ref _eventDuration, value); }
        }

        public Bg BgThreshold
        {
            get { return _bgThreshold; }
            set { RaiseAndSetIfChanged(ref _bgThreshold, value); }
        }

        public Time EventTime
        {
            get { return _eventTime; }
            set { RaiseAndSetIfChanged(ref _eventTime, value); }
        }

        public string TipEventTitle
        {
            // EventTypeToString throws KeyNotFoundException for a type missing from its table.
            get { return EventTypeToString(EventType); }
        }

        public string TipEventDetails
        {
            get
            {
                // Builds a summary per type. For example, Exercise with subtype "Walking" and a
                // 30-minute duration gives "Walking, 30" followed by the minutes unit.
                // TotalMinutes is a double, so a 90-second duration shows as 1.5.
                switch (EventType)
                {
                    case StructuredTestEventType.MealOrBedtime:
                        return string.Format("{0}, {1}", EventSubtype, UIDateTimeFormatter.TimeToTimeString(EventTime));
                    case StructuredTestEventType.Exercise:
                        return string.Format("{0}, {1} {2}", EventSubtype, EventDuration.TotalMinutes, AppResources.TipMinUnits);
                    case StructuredTestEventType.Insulin:
                        return string.Format("{0}, {1}, {2} {3}", EventSubtype, UIDateTimeFormatter.TimeToTimeString(EventTime), EventDuration.TotalMinutes, AppResources.TipMinUnits);
                    case StructuredTestEventType.LowBloodGlucose:
                    case StructuredTestEventType.HighBloodGlucose:
                        // The threshold is converted to the user's blood glucose unit and followed
                        // by that unit's label.
                        return string.Format("{0} {1}, {2} {3}", BgToStringConverter.ConvertToDisplay(BgThreshold, _userSettings.BgUnit), BloodGlucoseUnitToStringConverter.Convert(_userSettings.BgUnit), EventDuration.TotalMinutes, AppResources.TipMinUnits);
                    default:
                        // Reached for NONE and any other unlisted type.
                        throw new ArgumentException("expected a valid event type");
                }
            }
        }

        public bool IsBedtime
        {
            get
            {
                // Bedtime is recognised by comparing the subtype string with the Bedtime entry of
                // the meal type table.
                return EventType == StructuredTestEventType.MealOrBedtime && EventSubtype == TipTestViewModelHelper.MealTypes[BgEventGroup.Bedtime];
            }
        }

        public bool IsHighOrLowBg
        {
            get
            {
                return EventType == StructuredTestEventType.HighBloodGlucose || EventType == StructuredTestEventType.LowBloodGlucose;
            }
        }

        #endregion

        public ScheduleTestingInPairsViewModel(IMenuViewModelFactory menuViewModelFactory, IStructuredTestingNavigator structuredTestingNavigator, IDialogBuilder dialogBuilder, IUserSettings userSettings, ITestScheduler testScheduler, IStructuredTestRepository structuredTestRepository, IEventTracker eventTracker, IStructuredTestReminderRepository structuredTestReminderRepository, IReminderScheduler reminderScheduler)
        {
            _structuredTestingNavigator = structuredTestingNavigator;
            _dialogBuilder = dialogBuilder;
            _userSettings = userSettings;
            _testScheduler = testScheduler;
            _structuredTestRepository = structuredTestRepository;
            _eventTracker = eventTracker;
            _structuredTestReminderRepository = structuredTestReminderRepository;
            _reminderScheduler = reminderScheduler;
            // SetDefaults fills the backing fields directly, so no PropertyChanged events fire
            // during construction.
            SetDefaults();

            _menuViewModel = menuViewModelFactory.Create(DefaultMenuItemsWithoutSettings); // we don't want any settings available from this screen.

            SelectTipEventCommand = new DelegateCommand(ShowTipEventSelection);
            ShowAdvancedSettingsCommand = new DelegateCommand(ShowAdvancedSettings);
            CancelCommand = new DelegateCommand(Cancel);
            SubmitCommand = new DelegateCommand(Save, () => CanSave);
        }

        private void SetDefaults()
        {
            _eventType = _userSettings.TipEventType;
            _eventSubtype = _userSettings.TipEventSubtype;
            // The event time is derived by the helper from the type, the subtype and the stored
            // settings.
            _eventTime = TipTestViewModelHelper.GetEventTimeForEventTypeAndSubtype(_eventType, _eventSubtype, _userSettings);

            // Duration and threshold are only loaded for types that use them. Otherwise they keep
            // their default values (TimeSpan.Zero and default(Bg)).
            if (TipTestViewModelHelper.TipHasDuration(_eventType))
            {
                _eventDuration = _userSettings.GetLastTipEventDuration(_eventType);
            }
            if (TipTestViewModelHelper.TipHasThreshold(_eventType))
            {
                _bgThreshold = _userSettings.GetLastTipEventThreshold(_eventType);
            }
        }

        public static string EventTypeToString(StructuredTestEventType type)
        {
            // The table is rebuilt on every call, so it picks up the current resource strings.
            var dict = new Dictionary<StructuredTestEventType, string>
                       {
                           { StructuredTestEventType.NONE, AppResources.BgEventNone },
                           { StructuredTestEventType.MealOrBedtime, AppResources.BgEventGroup_MealAndBedtime },
                           { StructuredTestEventType.Exercise, AppResources.BgEventGroup_Exercise },
                           { StructuredTestEventType.HighBloodGlucose, AppResources.BgEventGroup_HighBg },
                           { StructuredTestEventType.LowBloodGlucose, AppResources.BgEventGroup_LowBg },
                           { StructuredTestEventType.Insulin, AppResources.BgEventGroup_Insulin }
                       };

            return dict[type];
        }

        void IAcceptData<TipTest>.SetData(TipTest currentTipTest)
        {
            // Each assignment goes through its property setter and raises PropertyChanged.
            EventType = currentTipTest.GetEventType().Value;
            EventSubtype = currentTipTest.GetEventSubtype();
            EventTime = currentTipTest.GetEventTime();

            // When the new type has no duration or threshold, the previously held value stays in
            // place.
            if (TipTestViewModelHelper.TipHasDuration(EventType))
            {
                EventDuration = currentTipTest.GetEventDuration();
            }
            if (TipTestViewModelHelper.TipHasThreshold(EventType))
            {
                BgThreshold = currentTipTest.GetBgThreshold();
            }
            DataSet.Raise(this);
        }

        private void ShowTipEventSelection()
        {
            // The current screen state is passed as a TipTest so the selection screen can start
            // from it.
            _structuredTestingNavigator.ShowTestingInPairsEventTypeSelection(TipTestViewModelConverter.FromViewModel(this));
        }

        private void ShowAdvancedSettings()
        {
            _structuredTestingNavigator.ShowTestingInPairsAdvancedSettings();
        }

        private void Cancel()
        {
            _dialogBuilder.ShowToast(AppResources.CancelingThreeday);
            _structuredTestingNavigator.GoBack();
        }

        private void Save()
        {
            //prevent the user from pressing save more than once, and creating duplicate tests
            CanSave = false;

            // The test is built before validation because the scheduling check needs the TipTest
            // itself.
            var test = TipTestViewModelConverter.FromViewModel(this);
            var validationErrors = Validate(test);
            if (validationErrors.Any())
            {
                _dialogBuilder.ShowErrors(validationErrors);
                // Re-enables submit so the user can correct the fields and try again. After a
                // successful save it stays disabled and the screen navigates back.
                CanSave = true;
                return;
            }

            _userSettings.TipEventReminderType = TestReminderFrequency;

            // The test is persisted before StartPendingTests runs, so the scheduler sees it.
            _structuredTestRepository.SaveStructuredTest(test);
            _testScheduler.StartPendingTests();

            // Reminder tone, vibration and snooze come from the values stored by the advanced
            // settings screen. The before/after pair comes from the event type mapping.
            var reminders = new StructuredTestReminderFactory(_userSettings.TipToneUri, _userSettings.TipVibrateEnabled, _userSettings.TipSnoozeEnabled, string.Empty).RemindersFor(test, TranslateEventTypeToReminderTypes().Item1, TranslateEventTypeToReminderTypes().Item2);
            // Reminders are saved, then scheduled, then saved again, in this order.
            _structuredTestReminderRepository.SaveForTest(reminders);
            _reminderScheduler.ScheduleNotificationForTest(reminders);
            _structuredTestReminderRepository.SaveForTest(reminders);

            _dialogBuilder.ShowToast(AppResources.Saving);
            // Records one "tipTestStarted" analytics event per successful save.
            _eventTracker.TrackEvent("metrics", "metrics", "tipTestStarted", 1);

            _structuredTestingNavigator.GoBack();
        }

        private Tuple<BgEvent, BgEvent> TranslateEventTypeToReminderTypes()
        {
            // Maps each event type to the readings taken before and after it. For example, a Lunch
            // subtype gives BeforeLunch and AfterLunch. Bedtime has a single reading, so its
            // second value is BgEvent.None. An unknown meal subtype, or the NONE type, throws.
            switch (EventType)
            {
                case StructuredTestEventType.MealOrBedtime:
                    if (EventSubtype == TipTestViewModelHelper.MealTypes[BgEventGroup.Breakfast])
                    {
                        return Tuple.Create(BgEvent.BeforeBreakfast, BgEvent.AfterBreakfast);
                    }
                    else if (EventSubtype == TipTestViewModelHelper.MealTypes[BgEventGroup.Lunch])
                    {
                        return Tuple.Create(BgEvent.BeforeLunch, BgEvent.AfterLunch);
                    }
                    else if (EventSubtype == TipTestViewModelHelper.MealTypes[BgEventGroup.Dinner])
                    {
                        return Tuple.Create(BgEvent.BeforeDinner, BgEvent.AfterDinner);
                    }
                    else if (EventSubtype == TipTestViewModelHelper.MealTypes[BgEventGroup.Bedtime])
                    {
                        return Tuple.Create(BgEvent.Bedtime, BgEvent.None);
                    }
                    else
                    {
                        throw new Exception("expected EventSubtype to be one of the meal types");
                    }
                case StructuredTestEventType.LowBloodGlucose:
                    return Tuple.Create(BgEvent.Before, BgEvent.After);
                case StructuredTestEventType.HighBloodGlucose:
                    return Tuple.Create(BgEvent.AboveTarget, BgEvent.During);
                case StructuredTestEventType.Insulin:
                    return Tuple.Create(BgEvent.BeforeLongActingInsulin, BgEvent.AfterLongActingInsulin);
                case StructuredTestEventType.Exercise:
                    return Tuple.Create(BgEvent.BeforeExercise, BgEvent.AfterExercise);
                default:
                    throw new Exception("expected EventType to be one of the TipTest types");
            }
        }

        /// <summary>
        /// Validates the specified test. 
        /// </summary>
        /// <param name="test">The test.</param>
        private List<string> Validate(TipTest test)
        {
            // Validation runs in stages: required fields, then ranges in the user's blood glucose
            // unit, then scheduling against existing tests. The first stage with errors is
            // returned, so later stages only run once earlier ones pass.
            var validationErrors = TipTestViewModelHelper.ValidateRequiredFields(this);
            if (validationErrors.Any())
            {
                return validationErrors;
            }

            validationErrors = TipTestViewModelHelper.ValidateFieldRanges(this, _userSettings.BgUnit);
            if (validationErrors.Any())
            {
                return validationErrors;
            }

            validationErrors = TipTestViewModelHelper.ValidateTestScheduling(test, _testScheduler);
            if (validationErrors.Any())
            {
                return validationErrors;
            }

            // An empty list means the test passed every stage.
            return new List<string>(Enumerable.Empty<string>());
        }
    }
}
