/*
 * Backs the screen for adding or editing one logbook entry. It binds a single LogBookEntry to the
 * section view models (meal, BG event, exercise, medications, health events, notes, insulin,
 * pictures) and prefills it from an edit request, a BG event or a reminder. The entry is reached
 * through LogBookEntryViewModel.Data, which every section and step shares. _dataEntryMode, set by
 * the SetData overloads, decides edit rights, how the structured test is looked up, SMS sending
 * and timekeeper updates. SaveEntry links the entry to a structured test day, validates and writes
 * it (undoing the link on failure), then publishes, updates reminders and the timekeeper, and may
 * send an SMS before navigating away with a toast.
 */
namespace Telvimex.AccuChekConnect.Presentation.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Telvimex.AccuChekConnect.Core;
    using Telvimex.AccuChekConnect.Core.Configuration;
    using Telvimex.AccuChekConnect.Core.DomainModel;
    using Telvimex.AccuChekConnect.Core.DomainModel.Converters;
    using static Telvimex.AccuChekConnect.Core.DomainModel.Exercise;
    using Telvimex.AccuChekConnect.Core.Extensions.Disposable;
    using Telvimex.AccuChekConnect.Core.MeterComms;
    using Telvimex.AccuChekConnect.Core.Messaging;
    using Telvimex.AccuChekConnect.Core.Navigation;
    using Telvimex.AccuChekConnect.Core.Persistence;
    using Telvimex.AccuChekConnect.Core.Reminders;
    using Telvimex.AccuChekConnect.Core.Sms;
    using Telvimex.AccuChekConnect.Core.Utilities;
    using Telvimex.AccuChekConnect.Core.Utilities.Time;
    using Telvimex.AccuChekConnect.Localization.App;
    using Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels;
    using Telvimex.AccuChekConnect.Presentation.LogBook;
    using Telvimex.AccuChekConnect.Presentation.Menu;
    using Telvimex.PclSupport;
    using TinyMessenger;

    /// <summary>
    /// Accepts four kinds of navigation data: an entry to edit, a plain reminder, a structured test
    /// reminder paired with an event text, or a BG event to preselect. Each sets up
    /// LogBookEntryViewModel.Data and the section view models before the user edits.
    /// </summary>
    public class AddEntryViewModel : ScreenViewModel, IAcceptData<EditEntryData>, IAcceptData<IReminder>, IAcceptData<Tuple<IStructuredTestReminder, string>>, IAcceptData<BgEvent>
    {
        private readonly ILogBookEntryRepository _logBookEntryRepository;
        private readonly IStructuredTestRepository _structuredTestRepository;
        private readonly IThreeDayTestLogic _threeDayTestLogic;
        private readonly ITipTestLogic _tipTestLogic;
        private readonly IApplicationNavigator _appNavigator;
        private readonly ISettingsNavigator _settingsNavigator;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly ITinyMessengerHub _messageHub;
        private readonly ISmsMessageBuilder _smsMessageBuilder;
        private readonly IReminderScheduler _reminderScheduler;
        private readonly IReminderScheduleHistory _reminderScheduleHistory;
        private readonly IAlarmBuilder _alarmBuilder;
        private readonly IStructuredTestReminderRepository _structuredTestReminderRepository;
        /// <summary>
        /// Maps a localized reminder type name to a builder that takes the reminder's subtype text
        /// and returns a fresh LogBookEntry. Most builders also select the matching value on the
        /// section view models. Keys are AppResources strings, so a reminder's Type must equal one
        /// of these texts exactly, or the indexer in SetData throws.
        /// </summary>
        private readonly Dictionary<string, Func<string, LogBookEntry>> _reminderUpdaters;
        private readonly IEntryTimeRepository _entryTimeRepository;
        private readonly IEnableBluetoothForReminders _enableBluetoothWorkflow;
        private readonly ITimeKeeper _timeKeeper;
        private readonly IRetirementManager _retirementManager;

        /// <summary>
        /// Set on the first reminder handled so the Bluetooth workflow is started at most once per
        /// instance of this view model.
        /// </summary>
        private bool _didCheckBluetoothForReminders;
        /// <summary>
        /// BG value captured when the entry was loaded, so HasChangedBgValue can tell whether an
        /// edit changed the reading before an SMS is sent.
        /// </summary>
        private Bg _originalBgValue;

        private readonly IUserSettings _userSettings;

        private DataEntryMode _dataEntryMode;
        /// <summary>
        /// Starts true and becomes false only when an existing entry is opened for editing.
        /// </summary>
        private bool _isNewEntry = true;
        private bool _isAdditionalRecommendationDetails;
        private bool _canEditBG = true;
        private bool _canEditDateTime = true;
        private readonly BgEventViewModel _bgEventViewModel;
        private readonly MealViewModel _meal;
        private readonly MedicationsViewModel _medications;
        private readonly NotesViewModel _notes;
        private readonly HealthEventsViewModel _healthEvents;
        private readonly ExerciseViewModel _exercise;
        private readonly InsulinViewModel _insulin;
        private readonly PicturesViewModel _picturesViewModel;
        private StructuredTestType _activeStructuredTestType;

        public AddEntryViewModel(
            ILogBookEntryRepository logBookEntryRepository,
            IStructuredTestRepository structuredTestRepository,
            IThreeDayTestLogic threeDayTestLogic,
            ITipTestLogic tipTestLogic,
            IApplicationNavigator appNavigator,
            ISettingsNavigator settingsNavigator,
            IUserSettings userSettings,
            IDialogBuilder dialogBuilder,
            IMenuViewModelFactory menuViewModelFactory,
            LogBookEntryViewModel logBookEntryViewModel,
            InsulinViewModel insulinViewModel,
            BgEventViewModel bgEventViewModel,
            MealViewModel mealViewModel,
            ExerciseViewModel exerciseViewModel,
            MedicationsViewModel medicationsViewModel,
            HealthEventsViewModel healthEventsViewModel,
            NotesViewModel notesViewModel,
            PicturesViewModel picturesViewModel,
            ITinyMessengerHub messageHub,
            ISmsMessageBuilder smsMessageBuilder,
            IReminderScheduler reminderScheduler,
            IReminderScheduleHistory reminderScheduleHistory,
            IAlarmBuilder alarmBuilder,
            IStructuredTestReminderRepository structuredTestReminderRepository,
            IEntryTimeRepository entryTimeRepository,
            IEnableBluetoothForReminders enableBluetoothWorkflow,
            ITimeKeeper timeKeeper,
            IRetirementManager retirementManager)
        {
            _logBookEntryRepository = logBookEntryRepository;
            _structuredTestRepository = structuredTestRepository;
            _threeDayTestLogic = threeDayTestLogic;
            _tipTestLogic = tipTestLogic;
            _appNavigator = appNavigator;
            _settingsNavigator = settingsNavigator;
            _userSettings = userSettings;
            _dialogBuilder = dialogBuilder;
            _messageHub = messageHub;
            _smsMessageBuilder = smsMessageBuilder;
            _reminderScheduler = reminderScheduler;
            _reminderScheduleHistory = reminderScheduleHistory;
            _alarmBuilder = alarmBuilder;
            _structuredTestReminderRepository = structuredTestReminderRepository;
            _insulin = insulinViewModel;
            _bgEventViewModel = bgEventViewModel;
            _meal = mealViewModel;
            _exercise = exerciseViewModel;
            _medications = medicationsViewModel;
            _healthEvents = healthEventsViewModel;
            _notes = notesViewModel;
            _picturesViewModel = picturesViewModel;
            _entryTimeRepository = entryTimeRepository;
            _enableBluetoothWorkflow = enableBluetoothWorkflow;
            _timeKeeper = timeKeeper;
            _retirementManager = retirementManager;

            // The default meal type is set before UpdateSubViewModels runs, so the meal section
            // sees the user's default when it first binds to the entry.
            logBookEntryViewModel.Data.Meal = Meal.Create(_userSettings.DefaultMealType);

            // Sections are bound to the injected entry in Add mode before the property is
            // assigned. The reminder builders below capture the logBookEntryViewModel parameter
            // directly.
            UpdateSubViewModels(DataEntryMode.Add, logBookEntryViewModel.Data);
            LogBookEntryViewModel = logBookEntryViewModel;

            // GetActiveStructuredTest can return null when no test is running; that maps to
            // StructuredTestType.None.
            var activeTest = _structuredTestRepository.GetActiveStructuredTest();
            ActiveStructuredTestType = activeTest == null ? StructuredTestType.None : activeTest.Type;

            // Loads the three configured insulin slots into the insulin picker and then applies
            // its default selection.
            Insulin.AddTypes(_userSettings.InsulinSlot1, _userSettings.InsulinSlot2, _userSettings.InsulinSlot3);
            Insulin.SetToDefault();

            SaveEntryCommand = new AsyncCommand(SaveEntry);
            IncrementBgCommand = new DelegateCommand(() => LogBookEntryViewModel.Data.BgValue.IncrementBg());
            DecrementBgCommand = new DelegateCommand(() => LogBookEntryViewModel.Data.BgValue.DecrementBg());
            GoBackCommand = new DelegateCommand(() => GoBackOrHome(AppResources.Canceling));
            AddNoteCommand = new DelegateCommand<string>(Notes.AddNote);
            AddMedicationCommand = new DelegateCommand<string>(Medications.AddMedication);
            AddExerciseCommand = new DelegateCommand<ExerciseTypeViewModel>(Exercise.AddType);
            ShowInsulinSettingsCommand = new DelegateCommand(ShowInsulinSettings);

            _reminderUpdaters = new Dictionary<string, Func<string, LogBookEntry>>
            {
                {
                    AppResources.SettingsReminderTypeEnergy, subtype => new LogBookEntry(_userSettings)
                },
                {
                    AppResources.SettingsReminderTypeBloodpressure, subtype => new LogBookEntry(_userSettings)
                },
                {
                    AppResources.SettingsReminderTypeWeight, subtype => new LogBookEntry(_userSettings)
                },
                {
                    AppResources.SettingsReminderTypeBgevent, subtype =>
                    {
                        var res = new LogBookEntry(_userSettings);
                        // Single throws unless exactly one allowed BG event has a display text
                        // equal to the subtype. The chosen event is set both on the picker and on
                        // the returned entry.
                        var bgEvent = BgEventViewModel.AllowedBgEventValues.Single(p => p.Display == subtype).Value;
                        BgEventViewModel.SelectedValue = bgEvent;
                        res.BgEventValue = bgEvent;
                        return res;
                    }
                },
                {
                    AppResources.SettingsReminderTypeMeal, subtype =>
                    {
                        var res = new LogBookEntry(_userSettings);
                        // The meal is also written to the original injected entry, not only to the
                        // returned one; SetData then replaces Data with the returned entry.
                        var meal = Meal.Create(MealViewModel.MealInfoValues.Single(p => p.Display == subtype).Value);
                        res.Meal = meal;
                        logBookEntryViewModel.Data.Meal = meal;
                        return res;
                    }
                },
                {
                    AppResources.SettingsReminderTypeExercise, subtype =>
                    {
                        var res = new LogBookEntry(_userSettings);
                        // The exercise type is matched by its display text; Single throws if zero
                        // or several types carry that text.
                        var type = Exercise.ExerciseTypes.Single(e => e.Text == subtype);
                        res.Exercise.Type = ViewModelConverter.Convert(type);
                        Exercise.Type = type;
                        return res;
                    }
                },
                {
                    AppResources.SettingsReminderTypeInsulin, subtype =>
                    {
                        var res = new LogBookEntry(_userSettings);
                        // Falls back to the None insulin when the subtype names no slot digit or
                        // no valid insulin sits in that slot.
                        var insulin = InsulinTypeViewModel.None;

                        const string searchString = "123";
                        // Takes the first character of the subtype that is '1', '2' or '3' as the
                        // slot number; for a subtype such as "Slot 2" the index points at '2' and
                        // the slot is 2.
                        var index = subtype.IndexOfAny(searchString.ToCharArray());
                        if (index != -1)
                        {
                            var subtypeSlotNumber = int.Parse(subtype[index].ToString());

                            // Only insulin types whose Id passes InsulinConfiguration.IsValidId
                            // are candidates. SingleOrDefault throws if two of them convert to the
                            // same slot number.
                            var types = Insulin.InsulinTypes.Where(i => InsulinConfiguration.IsValidId(i.Id)).ToList();

                            res = new LogBookEntry(_userSettings);
                            insulin = types.SingleOrDefault(it => InsulinSlotTypeConverter.ConvertSlotTypeToInt(it.Slot) == subtypeSlotNumber) ??
                                      InsulinTypeViewModel.None;
                        }

                        // The dose amount is left null; only the insulin type and slot are
                        // prefilled from the reminder.
                        res.Insulin = new InsulinDose(new InsulinType(insulin.Name, insulin.Id), null, insulin.Slot);
                        Insulin.Type = insulin;
                        return res;
                    }
                },
                {
                    AppResources.SettingsReminderTypeMedicine, subtype =>
                    {
                        var res = new LogBookEntry(_userSettings);
                        // Finds the medication whose text equals the subtype and marks it selected
                        // in the list. The entry gets a new Medication copy stamped with the
                        // current time; with no match, the entry has no medications set here.
                        var medication = Medications.Items.SingleOrDefault(m => m.Text == subtype);
                        if (medication != null)
                        {
                            medication.Selected = true;
                            res.Medications =
                                new List<Medication>
                                {
                                    new Medication
                                    {
                                        Text = medication.Text,
                                        Created = DateTimeWrapper.Now
                                    }
                                };
                        }

                        return res;
                    }
                },
                {
                    AppResources.SettingsReminderTypeNotes, subtype =>
                    {
                        var res = new LogBookEntry(_userSettings);
                        // Same pattern as medications: a matching note is selected in the list and
                        // copied onto the entry with the current time as Created.
                        var note = Notes.Items.SingleOrDefault(n => n.Text == subtype);
                        if (note != null)
                        {
                            note.Selected = true;
                            res.Notes =
                                new List<Core.DomainModel.Note>
                                {
                                    new Core.DomainModel.Note
                                    {
                                        Text = note.Text,
                                        Created = DateTimeWrapper.Now
                                    }
                                };
                        }

                        return res;
                    }
                }
            };

            MenuViewModel = menuViewModelFactory.Create(MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Instructions);
            // Taken last so the baseline BG value reflects the fully built initial entry.
            TakeBgValueSnapshot();
        }

        public IUserSettings UserSettings
        {
            get { return _userSettings; }
        }

        public DataEntryMode DataEntryMode
        {
            get { return _dataEntryMode; }
        }

        public InsulinTypeViewModel DefaultInsulinType { get; private set; }

        public AsyncCommand SaveEntryCommand { get; private set; }

        public ICommand IncrementBgCommand { get; private set; }

        public ICommand DecrementBgCommand { get; private set; }

        public ICommand GoBackCommand { get; private set; }

        public ICommand AddNoteCommand { get; private set; }

        public ICommand AddMedicationCommand { get; private set; }

        public ICommand AddExerciseCommand { get; private set; }

        public ICommand ShowInsulinSettingsCommand { get; private set; }

        public bool IsNewEntry
        {
            get { return _isNewEntry; }
            set { RaiseAndSetIfChanged(ref _isNewEntry, value); }
        }

        public bool IsAdditionalRecommendationDetails
        {
            get { return _isAdditionalRecommendationDetails; }
            private set { RaiseAndSetIfChanged(ref _isAdditionalRecommendationDetails, value); }
        }

        public bool CanEditBG
        {
            get { return _canEditBG; }
            private set { RaiseAndSetIfChanged(ref _canEditBG, value); }
        }

        public bool CanEditDateTime
        {
            get { return _canEditDateTime; }
            private set { RaiseAndSetIfChanged(ref _canEditDateTime, value); }
        }

        public LogBookEntryViewModel LogBookEntryViewModel { get; }

        public bool IsCarbDecimal
        {
            // True for every carb unit other than grams, so any non-gram unit gets decimal input.
            get { return _userSettings.CarbUnit != Core.DomainModel.Units.CarbUnit.Grams; }
        }

        public bool IsBloodPressureDecimal
        {
            get { return _userSettings.BloodPressureUnit == Core.DomainModel.Units.BloodPressureUnit.Kpa; }
        }

        public bool IsWeightDecimal
        {
            get { return _userSettings.WeightUnit == Core.DomainModel.Units.WeightUnit.Kg; }
        }

        public bool IsBgDecimal
        {
            get { return _userSettings.BgUnit == Core.DomainModel.Units.BloodGlucoseUnit.Mmoll; }
        }

        public bool CanIncludeInStructuredTest
        {
            get { return _bgEventViewModel.CanIncludeInStructuredTest; }
        }

        public MenuViewModel MenuViewModel { get; private set; }

        public BgEventViewModel BgEventViewModel
        {
            get { return _bgEventViewModel; }
        }

        public MealViewModel MealViewModel
        {
            get { return _meal; }
        }

        public MedicationsViewModel Medications
        {
            get { return _medications; }
        }

        public NotesViewModel Notes
        {
            get { return _notes; }
        }

        public HealthEventsViewModel HealthEvents
        {
            get { return _healthEvents; }
        }

        public ExerciseViewModel Exercise
        {
            get { return _exercise; }
        }

        public InsulinViewModel Insulin
        {
            get { return _insulin; }
        }

        public readonly List<PickerItem<IntensityType>> ExerciseIntensities = new List<PickerItem<IntensityType>>
        {
            new PickerItem<IntensityType>(IntensityType.NONE, AppResources.ExerciseIntensity_NONE),
            new PickerItem<IntensityType>(IntensityType.LOW, AppResources.ExerciseIntensity_LOW),
            new PickerItem<IntensityType>(IntensityType.MEDIUM, AppResources.ExerciseIntensity_MEDIUM),
            new PickerItem<IntensityType>(IntensityType.HIGH, AppResources.ExerciseIntensity_HIGH)
        };

        public PicturesViewModel Pictures
        {
            get { return _picturesViewModel; }
        }

        public StructuredTestType ActiveStructuredTestType
        {
            get { return _activeStructuredTestType; }
            private set { RaiseAndSetIfChanged(ref _activeStructuredTestType, value); }
        }

        /// <summary>
        /// Prepares a new entry with the given BG event preselected, for example when the screen is
        /// opened from an event shortcut.
        /// </summary>
        void IAcceptData<BgEvent>.SetData(BgEvent bgEvent)
        {
            _dataEntryMode = DataEntryMode.Add;
            LogBookEntryViewModel.Data.BgEventValue = bgEvent;
            UpdateSubViewModels(_dataEntryMode, LogBookEntryViewModel.Data);
            // Written again after the sections are rebound, so the entry ends with the requested
            // event whatever the sections set while binding.
            LogBookEntryViewModel.Data.BgEventValue = bgEvent;
        }

        /// <summary>
        /// Opens an existing entry. The mode comes from the caller, so it can be Edit or
        /// RecommendationAdditionalDetails as well as Add.
        /// </summary>
        void IAcceptData<EditEntryData>.SetData(EditEntryData editData)
        {
            _dataEntryMode = editData.Mode;
            UpdateSubViewModels(_dataEntryMode, editData.LogBookEntry);

            IsNewEntry = false;
            IsAdditionalRecommendationDetails = _dataEntryMode == DataEntryMode.RecommendationAdditionalDetails;
            // BG value and time are editable in Add mode, or else only when the entry neither
            // carries a recommendation nor came from a meter. For example, an Edit of a meter
            // reading gives false; an Edit of a manual entry without recommendation gives true.
            CanEditBG = _dataEntryMode == DataEntryMode.Add || !editData.LogBookEntry.HasRecommendation && !editData.LogBookEntry.FromMeter;
            CanEditDateTime = CanEditBG;

            LogBookEntryViewModel.Data = editData.LogBookEntry;

            // Opening a meter entry marks it verified and saves it right away, before the user
            // presses save.
            if (editData.LogBookEntry.FromMeter)
            {
                LogBookEntryViewModel.Data.Verified = true;
                _logBookEntryRepository.Save(LogBookEntryViewModel.Data);
            }

            // Snapshot after Data is replaced, so edits are compared against the stored value of
            // this entry.
            TakeBgValueSnapshot();
        }

        /// <summary>
        /// Hands the same entry instance to every section, so edits made in any section change
        /// LogBookEntryViewModel.Data directly. Medications and notes take only the entry, not the
        /// mode.
        /// </summary>
        private void UpdateSubViewModels(DataEntryMode mode, LogBookEntry logBookEntry)
        {
            _meal.SetLogBookEntry(logBookEntry, mode);
            _bgEventViewModel.SetLogBookEntry(logBookEntry, mode);
            _exercise.SetLogBookEntry(logBookEntry, mode);
            _medications.LogBookEntry = logBookEntry;
            _healthEvents.SetLogBookEntry(logBookEntry, mode);
            _notes.LogBookEntry = logBookEntry;
            _insulin.SetLogBookEntry(logBookEntry, mode);
            _picturesViewModel.SetLogBookEntry(logBookEntry, mode);
        }

        /// <summary>
        /// When the retirement manager reports the app as retired, it leaves this screen for home.
        /// </summary>
        public void CheckForRetirement()
        {
            if (_retirementManager.HasRetired)
            {
                _appNavigator.GoHome(true);
            }
        }

        /// <summary>
        /// Prefills an entry from a reminder and then skips that reminder. A null reminder leaves
        /// the entry untouched, and SkipReminderFor also ignores null.
        /// </summary>
        public void SetData(IReminder reminder)
        {
            if (reminder != null)
            {
                // BG event choices are switched to the reminder set before the builder runs,
                // because the BG event builder looks up its value in AllowedBgEventValues.
                _bgEventViewModel.SetBgEventValuesForReminder();
                // Throws KeyNotFoundException if reminder.Type is not one of the localized keys in
                // _reminderUpdaters.
                var logBookEntry = _reminderUpdaters[reminder.Type](reminder.GetSubType());
                LogBookEntryViewModel.Data = logBookEntry;
                UpdateSubViewModels(DataEntryMode.FromReminder, logBookEntry);
                TakeBgValueSnapshot();

                if (!_didCheckBluetoothForReminders)
                {
                    _didCheckBluetoothForReminders = true;

                    // special exception where we don't need to wait for this to complete before moving forward
                    _enableBluetoothWorkflow.ExecuteAsync();
                }
            }

            // Runs even when the entry was prefilled, so opening from a reminder counts as acting
            // on it and moves it to its next schedule.
            SkipReminderFor(reminder);
        }

        /// <summary>
        /// Reuses the BG event builder so the event whose display text equals Item2 becomes the
        /// selected value on BgEventViewModel; Single throws if no event or several events match.
        /// Data itself is not replaced here.
        /// </summary>
        public void SetData(Tuple<IStructuredTestReminder, string> reminderAndBgEvent)
        {
            _reminderUpdaters[AppResources.SettingsReminderTypeBgevent](reminderAndBgEvent.Item2);
        }

        public override void Dispose()
        {
            ShowInsulinSettingsCommand = new DelegateCommand(() => { });        // removes references to view model so viewmodel isn't rooted by ICommand
            LogBookEntryViewModel.SafeDispose();
            base.Dispose();
        }

        /// <summary>
        /// Opens insulin settings and clears the current insulin choice. The binding on the three
        /// slot settings makes later changes refill the insulin picker through
        /// HandleInsulinSlotChanged.
        /// </summary>
        private void ShowInsulinSettings()
        {
            _settingsNavigator.ShowInsulin();
            Insulin.Type = InsulinTypeViewModel.None;

            Bindings.OneWayBind(_userSettings,
                                us => us.InsulinSlot1,
                                us => us.InsulinSlot2,
                                us => us.InsulinSlot3,
                                HandleInsulinSlotChanged);
        }

        /// <summary>
        /// Rebuilds the insulin picker from scratch from the three current slot settings, so
        /// removed or renamed slots disappear from it.
        /// </summary>
        public void HandleInsulinSlotChanged()
        {
            Insulin.ResetTypes();
            Insulin.AddTypes(_userSettings.InsulinSlot1, _userSettings.InsulinSlot2, _userSettings.InsulinSlot3);
        }

        /// <summary>
        /// The order matters: the structured test type must be set before the association, and the
        /// association before saving, because validation and UpdateAssociatedEntries read the DayId
        /// and type it writes.
        /// </summary>
        private async Task SaveEntry()
        {
            LogBookEntryViewModel.Data.StructuredTestType = BgEventViewModel.StructuredTestTypeWhenIncluded;
            var structuredTestToUse = GetStructuredTestToUse();
            // The returned disposable restores the previous DayId and test type; it is disposed
            // only when saving did not happen.
            var structuredTestAssociationUndoAction = AssociateLogBookEntryWithStructuredTest(structuredTestToUse);

            var saved = await TrySaveEntry(structuredTestToUse);
            if (!saved)
            {
                structuredTestAssociationUndoAction.Dispose();
                return;
            }

            // Reached only after a successful save, so listeners never see an entry that failed
            // validation or was cancelled.
            _messageHub.Publish(new LogbookEntrySavedMessage(LogBookEntryViewModel.Data, MethodOfEntry.Manual));
            _userSettings.HasAddedAnEntry = true;

            var toastBuilder = new StringBuilder();
            toastBuilder.AppendLine(AppResources.Saving);

            // Reminder follow-up happens only for entries that were not being edited and were put
            // into a structured test.
            if (DidIncludeNewEntryIntoStructuredTest())
            {
                SkipNextReminderForThisEntry();
                if (DidFinishTip())
                {
                    toastBuilder.AppendLine(AppResources.EntryTipComplete);
                }
            }

            // Runs after the toast text is built but before navigation, for every saved entry; it
            // returns early for meter entries and edits without a time record.
            UpdateTimeKeeper();

            ISmsMessage smsMessage;
            // The SMS is sent only if a BG message could be built; navigation then waits for the
            // send callback, otherwise it happens at once.
            if (ShouldSendSms() && _smsMessageBuilder.TryCreateBgMessage(LogBookEntryViewModel.Data, out smsMessage))
            {
                smsMessage.Send(() => GoBackOrHome(toastBuilder.ToString().Trim()));
            }
            else
            {
                GoBackOrHome(toastBuilder.ToString().Trim());
            }
        }

        /// <summary>
        /// Returns false on validation errors or when the user cancels the time warning; nothing is
        /// written in either case.
        /// </summary>
        private async Task<bool> TrySaveEntry(StructuredTest structuredTestToUse)
        {
            var validationResults = new List<string>();
            // Entry-level errors and structured test errors are collected together, so the user
            // sees every problem in one dialog.
            validationResults.AddRange(LogBookEntryViewModel.Data.Validate(false).ToList());
            validationResults.AddRange(ValidateForStructuredTest(structuredTestToUse));

            if (validationResults.Any())
            {
                _dialogBuilder.ShowErrors(validationResults);
                return false;
            }

            // Remembers the slot of the insulin just used as the picker's default, unless no
            // insulin was chosen.
            if (!LogBookEntryViewModel.Data.Insulin.Type.IsNone)
            {
                Insulin.DefaultInsulinSlot = LogBookEntryViewModel.Data.Insulin.SlotId;
            }

            LogBookEntryViewModel.Data.Verified = true;

            // With the advisor on and no valid time source, the user must confirm; cancelling
            // returns false before anything is saved.
            if (_userSettings.AdvisorEnabled && !_timeKeeper.GetNow().IsValidTimeSource)
            {
                var confirmResult = await _dialogBuilder.ShowConfirmOrCancelDialog(String.Empty,
                                                                                   AppResources.NoTrustedTimeSourceWarning,
                                                                                   AppResources.SaveButton,
                                                                                   AppResources.CancelButton);
                if (confirmResult == ConfirmCancelDialogResult.Cancel)
                {
                    return false;
                }
            }

            // The edited entry and any post-event entry detached from it are written in one
            // SaveAll call.
            var entriesToSave = new List<LogBookEntry> { LogBookEntryViewModel.Data };
            entriesToSave.AddRange(UpdateAssociatedEntries(structuredTestToUse, LogBookEntryViewModel.Data));
            _logBookEntryRepository.SaveAll(entriesToSave, false);

            // The meal type is kept as the new default only when the entry has a meal with a real
            // type.
            if (LogBookEntryViewModel.Data.Meal.HasValue() && LogBookEntryViewModel.Data.Meal.Info != MealInfo.None)
            {
                _userSettings.DefaultMealType = LogBookEntryViewModel.Data.Meal.Info;
            }

            return true;
        }

        /// <summary>
        /// An iterator: it runs only when the caller enumerates it, which AddRange in TrySaveEntry
        /// does. It yields at most one entry.
        /// </summary>
        private IEnumerable<LogBookEntry> UpdateAssociatedEntries(StructuredTest structuredTest, LogBookEntry entryBeingEdited)
        {
            var tipTest = structuredTest as TipTest;
            // Applies to tip tests only, and only when this entry is no longer of Pair type. The
            // pair partner must then leave the test too.
            if (tipTest != null &&
                entryBeingEdited.StructuredTestType != StructuredTestType.Pair)
            {
                // Finds the pair whose pre-event entry has this entry's Id and takes its
                // post-event entry. That partner has its event, test type and DayId cleared.
                var associatedEntry = tipTest.GetEventPairs().Where(ep => ep.GetPreEventEntry() != null && entryBeingEdited.Id == ep.GetPreEventEntry().Id).Select(ep => ep.GetPostEventEntry()).FirstOrDefault();
                if (associatedEntry != null)
                {
                    associatedEntry.BgEventValue = BgEvent.None;
                    associatedEntry.StructuredTestType = StructuredTestType.None;
                    associatedEntry.DayId = null;
                    yield return associatedEntry;
                }
            }
        }

        /// <summary>
        /// An SMS needs a BG reading. It is sent for new entries, and for edits only when the
        /// reading changed. For example, editing 120 to 130 sends one, editing only the note does
        /// not, and FromReminder mode never sends.
        /// </summary>
        private bool ShouldSendSms()
        {
            if (!LogBookEntryViewModel.Data.BgValue.HasBgValue)
            {
                return false;
            }

            return DataEntryMode == DataEntryMode.Add ||
                   (DataEntryMode == DataEntryMode.Edit && HasChangedBgValue());
        }

        private bool HasChangedBgValue()
        {
            // Object.Equals handles null on either side, so an entry that gains or loses a BG
            // value counts as changed.
            return !Object.Equals(_originalBgValue, LogBookEntryViewModel.Data.BgValue.DomainValue);
        }

        private void TakeBgValueSnapshot()
        {
            _originalBgValue = LogBookEntryViewModel.Data.BgValue.DomainValue;
        }

        /// <summary>
        /// True only for a new entry in a Pair test that got a day, when the tip test reports it
        /// has just finished. That adds the completion line to the toast.
        /// </summary>
        private bool DidFinishTip()
        {
            var structuredTest = GetStructuredTestToUse();
            if (DataEntryMode == DataEntryMode.Add && structuredTest.Type == StructuredTestType.Pair)
            {
                if (LogBookEntryViewModel.Data.DayId != null)
                {
                    return ((TipTest) structuredTest).DidJustFinish();
                }
            }

            return false;
        }

        /// <summary>
        /// Records the time of a manual entry with the timekeeper and stores the resulting
        /// recommendation validity on the saved entry.
        /// </summary>
        private void UpdateTimeKeeper()
        {
            if (LogBookEntryViewModel.Data.FromMeter)
            {
                return;
            }

            if (IsEditing())
            {
                var uuid = LogBookEntryViewModel.Data.Uuid;
                // An edited entry without a stored entry time is left alone; one with a record has
                // it deleted and saved anew, with the edited timestamp.
                var entryTime = _entryTimeRepository.GetEntryTime(uuid);

                // timestamp editing not supported by entries from app
                if (entryTime == null)
                {
                    return;
                }

                _entryTimeRepository.Delete(uuid);
            }

            // The user's timestamp, the elapsed system time and the current wall time, the last
            // one in milliseconds since 1970, go to the timekeeper, which returns the entry's
            // recommendation validity.
            var manualTime = LogBookEntryViewModel.Data.Timestamp.TimeInMillisSinceJan1970;
            var ellapsedTime = SystemTime.EllapsedTime();
            var currentWallTime = DateTimeWrapper.Now.TimeInMillisSinceJan1970;
            var recommendationValidity = _timeKeeper.SaveManualEntry(LogBookEntryViewModel.Data.Uuid, manualTime, ellapsedTime, currentWallTime);

            // The entry is reloaded from the repository and saved again with the validity, so the
            // flag is written to the stored entry.
            var logBookEntry = _logBookEntryRepository.GetEntry(LogBookEntryViewModel.Data.Uuid);
            if (logBookEntry != null)
            {
                logBookEntry.ValidForRecommendation = recommendationValidity;
                _logBookEntryRepository.Save(logBookEntry);
            }
        }

        /// <summary>
        /// Snoozes the reminder until it allows no more snoozes, clears its schedule expectations
        /// and notification, then lets the scheduler compute its next occurrence.
        /// </summary>
        private void SkipReminderFor(IReminder reminder)
        {
            if (reminder != null)
            {
                while (reminder.CanSnooze())
                {
                    reminder.Snooze();
                }

                _reminderScheduleHistory.ClearExpectations(reminder.GetId());
                _alarmBuilder.StopNotificationFor(reminder);
                _reminderScheduler.UpdateScheduleForReminder(reminder);
            }
        }

        /// <summary>
        /// Records this entry's event on the structured test's reminder, silences it, and either
        /// ends it or schedules the next and post-event notifications.
        /// </summary>
        private void SkipNextReminderForThisEntry()
        {
            var structuredTest = GetStructuredTestToUse();
            var reminder = _structuredTestReminderRepository.GetReminderForTest(structuredTest);
            if (reminder == null)
            {
                return; // definitely has no reminder
            }

            // The event and timestamp are recorded before snoozing and rescheduling, so the
            // scheduler works from the latest event.
            reminder.RecordEvent(LogBookEntryViewModel.Data.BgEventValue, LogBookEntryViewModel.Data.Timestamp);

            while (reminder.CanSnooze())
            {
                reminder.Snooze();
            }

            _reminderScheduleHistory.ClearExpectationsForTest(reminder.GetId());
            _alarmBuilder.StopNotificationForTest(reminder);

            // For a pair test that has just finished, the reminder's end date is set to now and
            // nothing new is scheduled. Otherwise the end date is cleared and scheduling
            // continues.
            if (structuredTest.Type == StructuredTestType.Pair)
            {
                if (((TipTest)structuredTest).DidJustFinish())
                {
                    reminder.SetEndDate(DateTimeWrapper.Now);
                }
                else
                {
                    reminder.SetEndDate(null);
                    _reminderScheduler.UpdateScheduleForTestReminder(reminder);
                    _reminderScheduler.SchedulePostEventNotificationForTest(reminder, LogBookEntryViewModel.Data);
                }
            }
            else
            {
                _reminderScheduler.UpdateScheduleForTestReminder(reminder);
                _reminderScheduler.SchedulePostEventNotificationForTest(reminder, LogBookEntryViewModel.Data);
            }

            // The reminder changes made above are persisted in this one call at the end.
            _structuredTestReminderRepository.SaveForTest(reminder);
        }

        private bool DidIncludeNewEntryIntoStructuredTest()
        {
            // True for every non-Edit mode, including reminder and recommendation modes, when the
            // entry carries a structured test type.
            return !IsEditing() && LogBookEntryViewModel.Data.StructuredTestType != StructuredTestType.None;
        }

        private IEnumerable<string> ValidateForStructuredTest(StructuredTest structuredTest)
        {
            // IsEditing is passed so that test rules can treat an existing entry differently from
            // a new one.
            return LogBookEntry.ValidateStructuredTest(LogBookEntryViewModel.Data,
                                                       structuredTest,
                                                       _threeDayTestLogic,
                                                       _tipTestLogic,
                                                       IsEditing());
        }

        /// <summary>
        /// Updates DayId and the test type on the entry and returns an action that puts back the
        /// values read at the start.
        /// </summary>
        private IDisposable AssociateLogBookEntryWithStructuredTest(StructuredTest structuredTest)
        {
            var existingDayId = LogBookEntryViewModel.Data.DayId;
            var existingStructuredTestType = LogBookEntryViewModel.Data.StructuredTestType;

            var restoreDayIdAction = Disposable.Create(() =>
                                                       {
                                                           LogBookEntryViewModel.Data.DayId = existingDayId;
                                                           LogBookEntryViewModel.Data.StructuredTestType = existingStructuredTestType;
                                                       });

            // The test type here is the one copied from the BG event section in SaveEntry. None
            // removes the entry from any test day.
            if (LogBookEntryViewModel.Data.StructuredTestType != StructuredTestType.None)
            {
                // An entry being edited keeps its existing day; only new entries are given one.
                if (!IsEditing())
                {
                    var day = structuredTest.Type == StructuredTestType.ThreeDay
                        ? _threeDayTestLogic.GetDayForThreeDayEvent(LogBookEntryViewModel.Data, (ThreeDayTest) structuredTest)
                        : _tipTestLogic.GetDayForTipEvent(LogBookEntryViewModel.Data, (TipTest) structuredTest);

                    // When no matching day is found, the entry keeps the DayId and type it already
                    // had.
                    if (day != null)
                    {
                        LogBookEntryViewModel.Data.DayId = day.GetId();
                        LogBookEntryViewModel.Data.StructuredTestType = structuredTest.Type;
                    }
                }
            }
            else
            {
                LogBookEntryViewModel.Data.DayId = null;
                LogBookEntryViewModel.Data.StructuredTestType = StructuredTestType.None;
            }

            return restoreDayIdAction;
        }

        private bool IsEditing()
        {
            return _dataEntryMode == DataEntryMode.Edit;
        }

        /// <summary>
        /// An edited entry finds its test through its own DayId, or gets null when it has none. In
        /// other modes the currently active test is used, which can also be null.
        /// </summary>
        private StructuredTest GetStructuredTestToUse()
        {
            if (IsEditing())
            {
                var dayId = LogBookEntryViewModel.Data.DayId;
                if (dayId == null)
                {
                    return null;
                }

                return _structuredTestRepository.GetStructuredTestFromDayId(dayId.Value);
            }
            else
            {
                return _structuredTestRepository.GetActiveStructuredTest();
            }
        }

        /// <summary>
        /// Both paths show the toast first. Recommendation detail entries then go home, and all
        /// others go back one screen.
        /// </summary>
        private void GoBackOrHome(string toast)
        {
            if (IsAdditionalRecommendationDetails)
            {
                _dialogBuilder.ShowToast(toast);
                _appNavigator.GoHome(true);
            }
            else
            {
                _dialogBuilder.ShowToast(toast);
                _appNavigator.GoBack();
            }
        }
    }
}
