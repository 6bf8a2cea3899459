/*
 * Runs the last step of the bolus advisor setup wizard. The constructor wires navigation commands
 * and may show an alert based on the user's third insulin slot. It then cancels reminders and the
 * active testing-in-pairs test whose subtypes start with the slot-three label. SetData, which
 * DeserializeStateFrom also reaches when state is restored, stores the wizard data and marks the
 * advisor enabled in user settings. It copies the wizard's values into the bolus settings, saves
 * them, publishes a settings-changed message and inserts a default time block when none exist. The
 * commands read _data, so AdvancedOptionsCommand in particular needs SetData to have run before it
 * executes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.BolusCalculator;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Configuration;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.BolusAdvisor;
using Telvimex.AccuChekConnect.Core.Reminders;
using Telvimex.AccuChekConnect.Core.StructuredTesting;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Presentation.Menu;
using TinyMessenger;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public class AdvisorWizardFinishedViewModel : ScreenViewModel, IAcceptData<BolusWizardData>, ISerializeState
    {
        readonly IBolusNavigator _navigator;
        readonly IUserSettings _userSettings;
        readonly IBolusSettingsRepository _bolusSettingsRepository;
        readonly ITimeBlockRepository _timeBlockRepository;
        readonly IEventTracker _eventTracker;
        readonly IDialogBuilder _dialogBuilder;
        readonly ILogBookEntryRepository _logBookEntryRepository;
        readonly IAlarmBuilder _alarmBuilder;
        readonly IReminderRepository _reminderRepository;
        readonly IStructuredTestRepository _structuredTestRepository;
        readonly ITestScheduler _testScheduler;
        readonly ITinyMessengerHub _messageHub;

        /// <summary>
        /// Starts true and changes only when SetData copies NavigatedFromHome into it.
        /// </summary>
        bool _canEditSettings = true;
        BolusWizardData _data;

        public bool CanEditSettings
        {
            get { return _canEditSettings; }
            private set { RaiseAndSetIfChanged(ref _canEditSettings, value); }
        }

        public ICommand CloseCommand
        {
            get;
            private set;
        }

        public ICommand AdvancedOptionsCommand
        {
            get;
            private set;
        }

        public ICommand CompleteCommand
        {
            get;
            private set;
        }

        public MenuViewModel MenuModel
        {
            get;
            private set;
        }

        public AdvisorWizardFinishedViewModel(IBolusNavigator navigator, IUserSettings userSettings,
            IBolusSettingsRepository bolusSettingsRepository, ITimeBlockRepository timeBlockRepository,
            IEventTracker eventTracker, IMenuViewModelFactory mvmFactory, IDialogBuilder dialogBuilder,
            ILogBookEntryRepository logBookEntryRepository, IAlarmBuilder alarmBuilder, IReminderRepository reminderRepository,
            IStructuredTestRepository structuredTestRepository, ITestScheduler testScheduler, ITinyMessengerHub messageHub)
        {
            MenuModel = mvmFactory.Create(MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Instructions);
            _timeBlockRepository = timeBlockRepository;
            _userSettings = userSettings;
            _bolusSettingsRepository = bolusSettingsRepository;
            _navigator = navigator;
            _eventTracker = eventTracker;
            _dialogBuilder = dialogBuilder;
            _logBookEntryRepository = logBookEntryRepository;
            _alarmBuilder = alarmBuilder;
            _reminderRepository = reminderRepository;
            _structuredTestRepository = structuredTestRepository;
            _testScheduler = testScheduler;
            _messageHub = messageHub;


            // The lambdas read the _data field each time they execute, so they use whatever
            // SetData stored last, not the value at construction.
            CloseCommand = new DelegateCommand(() => _navigator.ExitWizard(_data));
            AdvancedOptionsCommand = new DelegateCommand(() => _navigator.ShowAdvisorSettings(new AdvisorSettingsHomeData
            {
                NavigatedFromHome = _data.NavigatedFromHome,
                NavigatedFromSettings = false
            }));

            CompleteCommand = new DelegateCommand(() => _navigator.ShowBolusWizardComplete(_data));

            // This branch shows at most one alert. The "has logged" text wins when a slot-Other
            // insulin entry exists in the last eight hours; otherwise "has not logged" is shown
            // when slot three's insulin Id is not 0.
            if (CheckInsulinSlotThree())
            {
                DisplayInsulinSlotMessage(AppResources.InsulinSlotMessageHasLogged);
            }
            else if (HaveInsulinThatIsNotUnspecified())
            {
                DisplayInsulinSlotMessage(AppResources.InsulinSlotMessageHasNotLogged);
            }

            // Both cancellations run on every construction, whichever alert was shown. Each
            // matching reminder or test whose subtype ends with the name of insulin configuration
            // 0 can raise another alert.
            CancelInsulinSlotThreeReminders();
            CancelInsulinSlotThreeTipTests();
        }

        public void SetData(BolusWizardData data)
        {
            _data = data;
            // RaiseAndSetIfChanged raises a change notification only when the value actually
            // differs.
            CanEditSettings = data.NavigatedFromHome;

            // This event is tracked on every SetData call, including calls made while restoring
            // serialized state.
            _eventTracker.TrackEvent("ui", "uiButton", "settingsAdvisorToggleEnabled", 1);

            BolusSettings bolusSettings = _bolusSettingsRepository.GetBolusSettings();

            _userSettings.AdvisorEnabled = true;
            _userSettings.IsChangingAdvisorType = false;
            // The advisor type follows IsForFmdba, and AdvisorLastEnabled is stamped with the
            // current time on each call.
            _userSettings.UseFixedMealAdvisor = _data.IsForFmdba;
            _userSettings.AdvisorLastEnabled = DateTimeWrapper.Now;

            bolusSettings.TargetRange = data.TargetRange;
            // The meal rise is stored as mg/dL through ValueInMgdl, whatever unit the wizard data
            // holds it in.
            bolusSettings.MealRise = (double)data.MealRise.ValueInMgdl();
            bolusSettings.CarbRatio = data.CarbRatio;
            bolusSettings.InsulinSensitivity = data.InsulinSensitivity;
            bolusSettings.MaxInsulinDose = data.MaxInsulinDose;
            bolusSettings.FixedMealInsulinDoses = data.FixedMealInsulinDoses;
            // Acting time and offset time are reset to the calculator's input defaults rather than
            // taken from the wizard, and snack size is zeroed.
            bolusSettings.ActingTime = BolusCalculatorConstants.InputDefaults.ActingTime;
            bolusSettings.BolusIncrement = data.BolusIncrement;

            bolusSettings.OffsetTime = BolusCalculatorConstants.InputDefaults.OffsetTime;
            bolusSettings.SnackSize = 0;

            // CompletedBasicSetup is set before the save so it is written together with the other
            // values.
            bolusSettings.CompletedBasicSetup = true;

            _bolusSettingsRepository.SaveBolusSettings(bolusSettings);
            // Publishing after the save lets listeners that reload bolus settings read the new
            // values.
            _messageHub.Publish(new BolusAdvisorSettingsChangedMessage());

            IEnumerable<TimeBlock> timeBlocksV = _timeBlockRepository.GetTimeBlocks();
            // A null result from the repository is treated as an empty list, which leads to a
            // default block being inserted.
            List<TimeBlock> timeBlocks = timeBlocksV == null ? new List<TimeBlock>() : timeBlocksV.ToList();

            if (timeBlocks == null || timeBlocks.Count == 0)
            {
                // The default block is built from the settings just saved. Existing time blocks
                // are never replaced.
                _timeBlockRepository.InsertTimeBlock(CreateDefaultTimeBlock(bolusSettings));
            }
        }

        string ISerializeState.GetSerializedState()
        {
            // Only the wizard data is saved, as JSON; all other state is rebuilt through SetData
            // on restore.
            return JsonConvert.SerializeObject(_data);
        }

        void ISerializeState.DeserializeStateFrom(string serializedState)
        {
            // Restoring goes through SetData, so it repeats that method's settings writes,
            // analytics event and message.
            JsonConvert.DeserializeObject<BolusWizardData>(serializedState).Maybe(SetData);
        }

        TimeBlock CreateDefaultTimeBlock(BolusSettings bolusSettings)
        {
            // The default block starts at 06:00 and copies the target range bounds, carb ratio and
            // insulin sensitivity. The insulin parts are converted to decimal, and the block's Id
            // is fixed at 1.
            return new TimeBlock(new Time(6, 0), bolusSettings.TargetRange.Lower, bolusSettings.TargetRange.Upper, Convert.ToDecimal(bolusSettings.CarbRatio.Insulin), bolusSettings.CarbRatio.Carb, (decimal)bolusSettings.InsulinSensitivity.Insulin, bolusSettings.InsulinSensitivity.BloodGlucose) { Id = 1 };
        }

        bool HaveInsulinThatIsNotUnspecified()
        {
            // Slot three counts as configured whenever its insulin Id is not 0.
            return _userSettings.InsulinSlot3.Id != 0;
        }

        private bool CheckInsulinSlotThree()
        {
            // The repository returns 24 hours of entries, which are narrowed to non-empty insulin
            // doses in the Other slot. Only entries newer than now minus eight hours count, so a
            // matching entry from nine hours ago is ignored.
            return _logBookEntryRepository.Get24HoursOfEntriesFromLatest()
                .Where(e => e.Insulin != null && e.Insulin != InsulinDose.Empty)
                .Where(e => e.Insulin.SlotId == InsulinSlotType.Other)
                .Where(e => e.Timestamp.After(DateTimeWrapper.Now.Subtract(TimeSpan.FromHours(8.0)))).Any();
        }

        private string GetInsulinThreeString()
        {
            // The label is the localized insulin prefix, a space, then "3"; reminder and test
            // subtypes are matched against it with culture-sensitive comparison.
            return AppResources.EntryInsulinPrefix + " " + 3;
        }

        private void CancelInsulinSlotThreeReminders()
        {
            // Null subtypes are filtered out first so StartsWith is never called on null. ToList
            // fixes the set before the loop deletes reminders from the repository.
            IEnumerable<IReminder> insulinThreeReminders = _reminderRepository.GetReminders()
                .Where(r => r.GetSubType() != null)
                .Where(r => r.GetSubType().StartsWith(GetInsulinThreeString(), StringComparison.CurrentCulture))
                .ToList();

            foreach(IReminder reminder in insulinThreeReminders)
            {
                if (reminder.GetSubType().EndsWith(InsulinConfiguration.ForId(0).Name, StringComparison.CurrentCulture))
                {
                    DisplayInsulinSlotMessage(AppResources.InsulinSlotMessageHasNotLogged);
                }
                // The scheduled notification is stopped before the reminder record is deleted.
                _alarmBuilder.StopNotificationFor(reminder);
                _reminderRepository.Delete(reminder);
            }
        }

        private void CancelInsulinSlotThreeTipTests()
        {
            // Each guard returns without effect when there is no active test, no event type, a
            // non-insulin type, no subtype, or a subtype without the slot-three label.
            TipTest tipTest = _structuredTestRepository.GetActiveTestingInPairsTest();
            if (tipTest == null) return;
            if (!tipTest.GetEventType().HasValue) return;
            if (tipTest.GetEventType().Value != StructuredTestEventType.Insulin) return;
            if (tipTest.GetEventSubtype() == null) return;
            if (!tipTest.GetEventSubtype().StartsWith(GetInsulinThreeString(), StringComparison.CurrentCulture)) return;
            if (tipTest.GetEventSubtype().EndsWith(InsulinConfiguration.ForId(0).Name, StringComparison.CurrentCulture))
            {
                DisplayInsulinSlotMessage(AppResources.InsulinSlotMessageHasNotLogged);
            }
            // Reached only for an active insulin test whose subtype starts with the slot-three
            // label.
            _testScheduler.StopActiveTip();
        }

        private void DisplayInsulinSlotMessage(string msg)
        {
            _dialogBuilder.ShowAlert(AppResources.InsulinSlotMessageTitle, msg, AppResources.OkButton);
        }
    }
}
