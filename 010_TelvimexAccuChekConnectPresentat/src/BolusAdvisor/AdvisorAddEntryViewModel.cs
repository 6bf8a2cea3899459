/*
 * Drives the bolus advisor's data entry screen. On construction it picks the entry to advise on.
 * It reuses the most recent stored logbook entry when that entry has a BG reading and the
 * recommendation helper accepts it; otherwise it keeps a fresh one. It hands that one entry object
 * to the meal, BG event, exercise, health event, fixed meal and picture view models, so their
 * edits all land on it. Next validates meal or carb input and structured test rules, then
 * navigates to the advice screen with any exercise or health event effect attached, asking first
 * for a combined effect between -50 and 50 when several apply. DisplayAnyWarningMessages
 * independently shows at most one alert about the last meter reading.
 */
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Navigation.Data;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Localization.Errors;
using Telvimex.Logging;
using Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels;
using Telvimex.AccuChekConnect.Presentation.FixedMealBolusAdvisor;
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.ViewModels;
using Splat;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    /// <summary>
    /// Sub view models edit the advised entry in place, so LogBookEntry returns the same object
    /// that is later wrapped in AdvisorInputs.
    /// </summary>
    public class AdvisorAddEntryViewModel : BaseRecommendationViewModel
    {
        private readonly ILogBookEntryRepository _logBookEntryRepository;
        private readonly IEntryTimeRepository _entryTimeRepository;
        private readonly IStructuredTestRepository _structuredTestRepository;
        private readonly IThreeDayTestLogic _threeDayTestLogic;
        private readonly ITipTestLogic _tipTestLogic;
        private readonly IUserSettings _userSettings;

        public ICommand NextCommand { get; private set; }
        public ICommand BackCommand { get; private set; }
        public override LogBookEntry LogBookEntry
        {
            get
            {
                return _currentEntry;
            }
        }
        /// <summary>
        /// Assigned only during construction: either the new entry or the stored one chosen by
        /// Initialize.
        /// </summary>
        private LogBookEntry _currentEntry;
        public MenuViewModel MenuViewModel { get; }
        public BgRange BgRange { get; private set; }
        /// <summary>
        /// Reflects the active structured test only when a stored entry is reused; for a new entry
        /// it stays false and the type stays None.
        /// </summary>
        public bool StructuredTestIsActive { get; private set; }
        public StructuredTestType StructuredTestType { get; private set; }
        /// <summary>
        /// True when the meal is carb-based, or size-based with no size chosen; ValidateCarbs
        /// checks carbs only when this is set.
        /// </summary>
        public bool CanEditCarbs { get; private set; }

        private bool _exercisesHaveEffect;
        public bool ExercisesHaveEffect
        {
            get { return _exercisesHaveEffect; }
            // Raises a change notification only when the value actually differs.
            private set { RaiseAndSetIfChanged(ref _exercisesHaveEffect, value, nameof(ExercisesHaveEffect)); }
        }

        private bool _healthEventsHaveEffect;
        public bool HealthEventsHaveEffect
        {
            get { return _healthEventsHaveEffect; }
            private set { RaiseAndSetIfChanged(ref _healthEventsHaveEffect, value, nameof(HealthEventsHaveEffect)); }
        }

        /// <summary>
        /// Inclusive bounds for the combined effect the user types. A decrease is negated before
        /// the check, so 20 entered as a decrease gives -20 and passes, while 60 fails either way.
        /// </summary>
        private const int MinEffectAmount = -50;
        private const int MaxEffectAmount = 50;

        private readonly MealViewModel _mealViewModel;
        public MealViewModel MealViewModel { get => _mealViewModel; }
        public HealthEventsViewModel HealthEventsViewModel { get; }
        public BgEventViewModel BgEventViewModel { get; }
        public ExerciseViewModel ExerciseViewModel { get; }
        public FixedMealSelectionViewModel FixedMealViewModel { get; }
        public PicturesViewModel PicturesViewModel { get; }

        /// <summary>
        /// Allows us to disable the bolus advisor
        /// </summary>
        public bool AdvisorEnabled
        {
            // Read from user settings on every get; this property raises no change notification of
            // its own.
            get { return _userSettings.AdvisorEnabled; }
        }

        public AdvisorAddEntryViewModel(
            IBolusNavigator bolusNavigator,
            IDialogBuilder dialogBuilder,
            IRecommendationStatusHelper recommendationStatusHelper,
            IMainDispatcher dispatcher,
            ILogBookEntryRepository logBookEntryRepository,
            IEntryTimeRepository entryTimeRepository,
            IStructuredTestRepository structuredTestRepository,
            IThreeDayTestLogic threeDayTestLogic,
            ITipTestLogic tipTestLogic,
            IUserSettings userSettings,
            IBgRangeCalculator bgRangeCalculator,
            IMenuViewModelFactory menuViewModelFactory,
            MealViewModel mealViewModel,
            HealthEventsViewModel healthEventsViewModel,
            BgEventViewModel bgEventViewModel,
            ExerciseViewModel exerciseViewModel,
            FixedMealSelectionViewModel fixedMealViewModel,
            PicturesViewModel picturesViewModel)
            : base(bolusNavigator, dialogBuilder, recommendationStatusHelper, dispatcher)
        {
            _logBookEntryRepository = logBookEntryRepository;
            _entryTimeRepository = entryTimeRepository;
            _structuredTestRepository = structuredTestRepository;
            _threeDayTestLogic = threeDayTestLogic;
            _tipTestLogic = tipTestLogic;
            _userSettings = userSettings;
            _mealViewModel = mealViewModel;
            HealthEventsViewModel = healthEventsViewModel;
            BgEventViewModel = bgEventViewModel;
            ExerciseViewModel = exerciseViewModel;
            FixedMealViewModel = fixedMealViewModel;
            PicturesViewModel = picturesViewModel;

            // The menu on this screen holds just the PushToWeb, PullFromMeter and Instructions
            // items.
            MenuViewModel = menuViewModelFactory.Create(MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Instructions);
            NextCommand = new DelegateCommand(Next);
            // Back only navigates; nothing is validated or saved.
            BackCommand = new DelegateCommand(() => _bolusNavigator.GoBack());

            // A new entry is advised on unless Initialize takes the latest meter reading.
            _currentEntry = new LogBookEntry(userSettings);
            // Initialize must run before BgRange is calculated, because it may replace
            // _currentEntry with the stored entry.
            Initialize();
            BgRange = bgRangeCalculator.CalculateRange(_currentEntry);
        }

        private void Initialize()
        {
            // A stored entry is reused only if it exists, has a BG reading and the helper accepts
            // it for a recommendation; otherwise the new entry from the constructor stays.
            LogBookEntry mostRecentEntry = GetMostRecentEntry();
            if (mostRecentEntry != null && CheckForBGReading(mostRecentEntry) && _recommendationStatusHelper.IsEntryForRecommendation(mostRecentEntry))
            {
                _currentEntry = mostRecentEntry;

                // The active structured test is picked up only for a reused entry, so a brand-new
                // entry never starts flagged as part of a test.
                StructuredTest previousActiveStructuredTest = _structuredTestRepository.GetActiveStructuredTest();
                if (previousActiveStructuredTest == null)
                {
                    StructuredTestType = StructuredTestType.None;
                    StructuredTestIsActive = false;
                }
                else
                {
                    StructuredTestIsActive = true;
                    StructuredTestType = previousActiveStructuredTest.Type;
                }
            }
            else
            {
                StructuredTestType = StructuredTestType.None;
                StructuredTestIsActive = false;
            }

            // Every sub view model gets the same entry object in RecommendationAdditionalDetails
            // mode, so Next sees their edits without any copying.
            BgEventViewModel.SetLogBookEntry(_currentEntry, DataEntryMode.RecommendationAdditionalDetails);
            PicturesViewModel.SetLogBookEntry(_currentEntry, DataEntryMode.RecommendationAdditionalDetails);
            ExerciseViewModel.SetLogBookEntry(_currentEntry, DataEntryMode.RecommendationAdditionalDetails);
            HealthEventsViewModel.SetLogBookEntry(_currentEntry, DataEntryMode.RecommendationAdditionalDetails);
            // Sets ExercisesHaveEffect and HealthEventsHaveEffect from the effects of the items in
            // the exercise and health event view models.
            DetermineIfHealthStatesCanBeUsed();

            FixedMealViewModel.SetLogBookEntry(_currentEntry);
            if (_userSettings.UseFixedMealAdvisor)
            {
                // The fixed meal selection starts at NoMeal; ValidateFixedMeal rejects that choice
                // when there is no BG reading.
                FixedMealViewModel.ToggleMealSelection(FixedMeal.NoMeal);
                if (_currentEntry.FromMeter)
                {
                    // Show the corresponding fixed meal record from the meter in the UI.
                    Bindings.OneWayBind(_currentEntry, entry => entry.Meal, (Meal meal) =>
                    {
                        BgEvent desiredFixedType = FixedMealExtensions.CorrespondingBgEvent(meal.FixedMealType);
                        if (BgEventViewModel.AllowedBgEventValues.Any(pi => pi.Value == desiredFixedType))
                        {
                            BgEventViewModel.SelectedValue = desiredFixedType;
                        }
                    });
                }
            }

            MealViewModel.SetLogBookEntry(_currentEntry, DataEntryMode.RecommendationAdditionalDetails);
            // The meal type is locked here; only the carb amount may be editable, as decided
            // below.
            _mealViewModel.CanEditMealType = false;
            // Example: a carb meal keeps its amount editable. A size meal with size None becomes a
            // carb meal with no amount, so the user can type one. A size meal with any real size
            // stays read-only.
            if (_currentEntry.Meal.IsCarb)
            {
                CanEditCarbs = true;
            }
            else if (_currentEntry.Meal.IsSize && _currentEntry.Meal.Size == Telvimex.AccuChekConnect.Core.DomainModel.MealSize.None)
            {
                CanEditCarbs = true;
                _mealViewModel.Meal = Meal.WithCarbAmount(null);
            }
            else
            {
                CanEditCarbs = false;
            }
        }

        private LogBookEntry GetMostRecentEntry()
        {
            // get the most recent time
            EntryTime mostRecentTime = _entryTimeRepository.GetLatestEntryTime();
            // No stored entry time means there is nothing to reuse, so Initialize keeps the new
            // entry.
            if (mostRecentTime == null)
            {
                return null;
            }

            // get the corresponding logbook entry
            return _logBookEntryRepository.GetEntry(mostRecentTime.GetEntryUUID());
        }

        private void DetermineIfHealthStatesCanBeUsed()
        {
            // An item counts only if its Effect is nonzero; with no items, both flags end up
            // false.
            ExercisesHaveEffect = ExerciseViewModel.ExerciseTypes.Any(typeViewModel => typeViewModel.Effect != 0);
            HealthEventsHaveEffect = HealthEventsViewModel.Items.Any(vm => vm.Effect != 0);
        }

        public void DisplayAnyWarningMessages()
        {
            // Checks run in priority order hypo, HI, LO, and the first match returns, so at most
            // one alert is shown per call.
            if (ShouldShowLastEntryWasHypoMessage())
            {
                ShowLastRecommendationWasHypoMessage();
                return;
            }
            if (ShouldShowLastEntryWasHIMessage())
            {
                ShowLastMeterReadingWasHIMessage();
                return;
            }
            if (ShouldShowLastEntryWasLOMessage())
            {
                ShowLastMeterReadingWasLOMessage();
                return;
            }
        }

        public bool ShouldShowLastEntryWasHypoMessage()
        {
            LogBookEntry previousMeterEntry = _logBookEntryRepository.GetMostRecentEntryFromMeter();

            // True only when all of these hold: there is a previous meter entry with no meter
            // flags, its BG value is below the hypo target compared in mg/dL, and the current
            // entry was not taken from the meter. Example: with a target of 70 mg/dL, a last
            // reading of 65 shows the alert and 70 does not.
            return previousMeterEntry != null
                && DoesNotHaveAnyMeterFlags(previousMeterEntry)
                && previousMeterEntry.BgValue.HasBgValue
                && previousMeterEntry.BgValue.DomainValue.ValueInMgdl() < _userSettings.BgTargetHypo.ValueInMgdl()
                && _currentEntry.FromMeter == false;
        }

        public bool ShouldShowLastEntryWasLOMessage()
        {
            LogBookEntry mostRecentEntryFromMeter = _logBookEntryRepository.GetMostRecentEntryFromMeter();

            // Unlike the hypo check, the LO and HI checks also require the meter entry to fall
            // within the advice time range from now.
            return mostRecentEntryFromMeter != null 
                && mostRecentEntryFromMeter.FromMeter
                && mostRecentEntryFromMeter.MeterReading.MeterFlagLO
                && IsEntryTimeWithinAdviceTimeRange(mostRecentEntryFromMeter);
        }

        public bool ShouldShowLastEntryWasHIMessage()
        {
            LogBookEntry mostRecentEntryFromMeter = _logBookEntryRepository.GetMostRecentEntryFromMeter();

            return mostRecentEntryFromMeter != null
                && mostRecentEntryFromMeter.FromMeter
                && mostRecentEntryFromMeter.MeterReading.MeterFlagHI
                && IsEntryTimeWithinAdviceTimeRange(mostRecentEntryFromMeter);
        }

        private bool IsEntryTimeWithinAdviceTimeRange(LogBookEntry entry)
        {
            // Both the entry time and the current time come from the helper, and the helper also
            // decides whether they are within range.
            EntryTime entryTime = _recommendationStatusHelper.GetEntryTime(entry);

            return _recommendationStatusHelper.IsEntryWithinAdviceTimeRange(entryTime, _recommendationStatusHelper.GetNowTime());
        }

        private static bool DoesNotHaveAnyMeterFlags(LogBookEntry previousMeterEntry)
        {
            // A missing MeterReading counts as having no flags, so entries without meter data
            // pass.
            if (previousMeterEntry.MeterReading == null)
            {
                return true;
            }
            if (previousMeterEntry.MeterReading.HasAnyFlags == false)
            {
                return true;
            }
            return false;
        }

        public void ShowLastRecommendationWasHypoMessage()
        {
            _dialogBuilder.ShowAlert(
                AppResources.LastRecommendationWasHypoTitle,
                AppResources.LastRecommendationWasHypoMessge,
                AppResources.OkButton
                );
        }

        public void ShowLastMeterReadingWasLOMessage()
        {
            _dialogBuilder.ShowAlert(
                AppResources.LoTitle,
                AppResources.LoMessage,
                AppResources.OkButton
                );
        }

        public void ShowLastMeterReadingWasHIMessage()
        {
            _dialogBuilder.ShowAlert(
                AppResources.HiTitle,
                AppResources.HiMessage,
                AppResources.OkButton
                );
        }

        private void Next()
        {
            // Fixed meal mode validates the meal choice; otherwise carbs are validated. A failed
            // check has already shown its alert, and Next stops.
            var validationPassed = _userSettings.UseFixedMealAdvisor ? ValidateFixedMeal() : ValidateCarbs();

            if (validationPassed)
            {
                // Extract the selected health impact events
                var selectedHealthEvents = (from healthEvent in HealthEventsViewModel.Items where healthEvent.Selected == true select healthEvent).ToList();

                StructuredTest currentActiveStructuredTest = _structuredTestRepository.GetActiveStructuredTest();

                // The test type is taken from the BG event selection first, so the association
                // step below clears or keeps the test link based on what the user picked.
                LogBookEntry.StructuredTestType = this.BgEventViewModel.StructuredTestTypeWhenIncluded;
                AssociateLogBookEntryWithStructuredTest(this.LogBookEntry, currentActiveStructuredTest);

                // Runs after the association, so the day id set above is part of what gets
                // validated.
                IEnumerable<string> validationErrors = LogBookEntry.ValidateStructuredTest(
                    LogBookEntry, currentActiveStructuredTest, _threeDayTestLogic, _tipTestLogic, true);

                if (validationErrors.Any())
                {
                    _dialogBuilder.ShowErrors(validationErrors);
                }
                else
                {
                    // With no exercise and no selected health event, advice is shown without any
                    // effect; any other mix goes through ProceedForwardWithImpactEffects.
                    if (ExerciseViewModel.IsNone && selectedHealthEvents.Count == 0)
                    {
                        _bolusNavigator.ShowAdviceRecommendation(new AdvisorInputs(this.LogBookEntry));
                    }
                    else
                    {
                        ProceedForwardWithImpactEffects(ExerciseViewModel, selectedHealthEvents);
                    }
                }
            }
        }

        private bool ValidateFixedMeal()
        {
            // A meal is required only when there is no BG reading; with a reading, NoMeal is
            // accepted.
            if (!HasBGReading && FixedMealViewModel.SelectedMeal == FixedMeal.NoMeal)
            {
                _dialogBuilder.ShowAlert(string.Empty, AppResources.PleaseSelectMealToGetARecommendation, AppResources.OkButton);
                return false;
            }

            return true;
        }

        private bool ValidateCarbs()
        {
            // A missing carb amount blocks advice only when carbs are editable and there is no BG
            // reading.
            if (CanEditCarbs && LogBookEntry.Meal.CarbAmount == null && !HasBGReading)
            {
                _dialogBuilder.ShowAlert(string.Empty, AppResources.PleaseEnterCarbsToGetARecommendation, AppResources.OkButton);
                return false;
            }
            // The range check also lets a null amount through when a BG reading exists, via the
            // override of AreCarbsWithinRange. The limits are shown converted to the user's carb
            // unit.
            if (CanEditCarbs && !AreCarbsWithinRange(LogBookEntry.Meal.CarbAmount))
            {
                _dialogBuilder.ShowAlert(string.Empty,
                    string.Format(ErrorResources.ErrorCarbsNotInRange,
                        CarbConverter.ConvertToDisplay(MinCarbAmount, _userSettings.CarbUnit),
                        CarbConverter.ConvertToDisplay(MaxCarbAmount, _userSettings.CarbUnit)),
                    AppResources.OkButton);
                return false;
            }
            return true;
        }

        private void AssociateLogBookEntryWithStructuredTest(LogBookEntry entry, StructuredTest structuredTest)
        {
            // None clears any day link. A test type with an existing DayId is left untouched, so
            // the day is worked out only once.
            if (entry.StructuredTestType == StructuredTestType.None)
            {
                // Not to perform a structured test.
                entry.DayId = null;
                entry.StructuredTestType = StructuredTestType.None;
            }
            else if (!entry.DayId.HasValue)
            {
                // Performing a structured test, find out what structured test day this is.
                var day = structuredTest.Type == StructuredTestType.ThreeDay
                    ? _threeDayTestLogic.GetDayForThreeDayEvent(entry,(ThreeDayTest) structuredTest)
                    : _tipTestLogic.GetDayForTipEvent(entry, (TipTest) structuredTest);

                // If no day is found, DayId stays null while StructuredTestType keeps the value
                // set in Next.
                if (day != null)
                {
                    entry.DayId = day.GetId();
                    entry.StructuredTestType = structuredTest.Type;
                }
            }
        }

        private void ProceedForwardWithImpactEffects(ExerciseViewModel exercise, List<HealthEventViewModel> selectedHealthEvents)
        {
            // Reached only with exercise or at least one selected health event. Exercise alone
            // passes the exercise effect, and one health event alone passes its own effect.
            // Exercise together with events, or two or more events, need a combined value typed by
            // the user.
            if (!exercise.IsNone && selectedHealthEvents.Count == 0)
            {
                _bolusNavigator.ShowAdviceRecommendation(new AdvisorInputs(this.LogBookEntry, HeEventType.Exercise, exercise.Type.Effect, new[] { exercise.Type.Text }));
            }
            else if (exercise.IsNone && selectedHealthEvents.Count == 1)
            {
                _bolusNavigator.ShowAdviceRecommendation(new AdvisorInputs(this.LogBookEntry, HeEventType.HealthEvent, selectedHealthEvents[0].Effect, new[] { selectedHealthEvents[0].Text }));
            }
            else
            {
                GetCombinedEffect(exercise, selectedHealthEvents);
            }
        }

        private void GetCombinedEffect(ExerciseViewModel exercise, List<HealthEventViewModel> selectedHealthEvents)
        {
            List<string> effectTextToShowUser = FormatEffectsForCombinedEffectDialog(exercise, selectedHealthEvents);
            // The dialog lists each effect and calls back with the typed text and whether the user
            // chose an increase.
            _dialogBuilder.ShowBolusAdviceCombinedEffectInput(effectTextToShowUser, (effectAmountText, isIncrease) =>
                HandleUserEnteredCombinedEffect(effectAmountText, isIncrease, exercise, selectedHealthEvents));
        }

        private void HandleUserEnteredCombinedEffect(string combinedEffectTest, bool isIncreaseEffect, ExerciseViewModel exercise, List<HealthEventViewModel> selectedHealthEvents)
        {
            int combinedEffect;
            // On success, the reason list holds the exercise text first, if there is one, then
            // each selected health event text in order.
            if (TryParseEffectAmount(combinedEffectTest, isIncreaseEffect, out combinedEffect))
            {
                var reasonTextForAdviceScreen = new List<string>();
                if (!exercise.IsNone)
                {
                    reasonTextForAdviceScreen.Add(exercise.Type.Text);
                }
                reasonTextForAdviceScreen.AddRange(selectedHealthEvents.Select(healthEvent => healthEvent.Text));

                _bolusNavigator.ShowAdviceRecommendation(new AdvisorInputs(this.LogBookEntry, HeEventType.Both, combinedEffect, reasonTextForAdviceScreen));
            }
            else
            {
                // An invalid amount shows the allowed range, and the alert's callback then reopens
                // the same combined effect dialog.
                _dialogBuilder.ShowAlert(string.Empty, string.Format(ErrorResources.ErrorImpactEffectNotOnRange ,
                    MinEffectAmount, MaxEffectAmount), AppResources.OkButton, () =>  GetCombinedEffect(exercise, selectedHealthEvents));
            }
        }

        private List<string> FormatEffectsForCombinedEffectDialog(ExerciseViewModel exercise, IEnumerable<HealthEventViewModel> selectedHealthEvents)
        {
            var formattedEffectStrings = new List<string>();

            if (!exercise.IsNone)
            {
                // Each line pairs an item's text with its own effect, so the user can see them
                // before typing a combined value.
                formattedEffectStrings.Add(string.Format(AppResources.ImpactEffectBulletedItem, exercise.Type.Text, exercise.Type.Effect));                
            }

            formattedEffectStrings.AddRange(
                selectedHealthEvents.Select(healthEvent =>
                    string.Format(AppResources.ImpactEffectBulletedItem, healthEvent.Text, healthEvent.Effect)));

            return formattedEffectStrings;
        }

        private bool TryParseEffectAmount(string effectTextInput, bool isIncreaseEffect, out int effectAmount)
        {
            // Non-numeric text fails here. For example, "15" as a decrease becomes -15 and passes,
            // while "-15" as a decrease becomes 15.
            if (int.TryParse(effectTextInput, out effectAmount))
            {
                if (!isIncreaseEffect) /* if isIncreaseEffect is FALSE, AND amount is positive, calc engine won't believe it's a DECREASE! */
                    effectAmount = -effectAmount;

                // The range check runs after negation, so the sign the user chose is what gets
                // tested.
                if (effectAmount >= MinEffectAmount 
                    && effectAmount <= MaxEffectAmount)
                {
                    return true;
                }
            }

            return false;
        }

        protected override bool AreCarbsWithinRange(Carb value)
        {
            // A missing carb amount is accepted when a BG reading exists; any other value goes to
            // the base range check.
            if (value == null && HasBGReading)
            {
                return true;
            }

            return base.AreCarbsWithinRange(value);
        }

        /// <summary>
        /// Conditional("DEBUG") removes calls to this method from builds without the DEBUG symbol
        /// defined.
        /// </summary>
        [Conditional("DEBUG")]
        private void CreateMockMeterEntry(ref LogBookEntry entry)
        {
            // Nothing happens unless dev features exist and a mock BG value is set.
            if (_userSettings.ReleaseFeatures?.DevFeatures != null)
            {
                if (_userSettings.ReleaseFeatures.DevFeatures.MockMeterBg.HasValue)
                {
                    // The mock entry uses the configured value in mg/dL, a HI flag defaulting to
                    // false, and the entry's own timestamp as its reading date.
                    LogBookEntry meterEntry = LogBookEntry.NewFromMeter(
                        new Bg(
                                _userSettings.ReleaseFeatures.DevFeatures.MockMeterBg.Value,
                                BloodGlucoseUnit.MilligramsPerDeciliter), _userSettings);
                    meterEntry.MeterReading = new MeterReading
                    {
                        LogBookEntryUuid = meterEntry.Uuid,
                        MeterFlagHI = _userSettings.ReleaseFeatures.DevFeatures.MockMeterBgHighFlag ?? false,
                        ReadingDate = meterEntry.Timestamp
                    };
                    // An EntryTime is saved with the mock entry's uuid and timestamp, then the
                    // caller's entry is replaced through ref.
                    _entryTimeRepository.Save(new EntryTime(meterEntry.Uuid, meterEntry.Timestamp.TimeInMillisSinceJan1970, 0));
                    entry = meterEntry;
                }
            }
        }
    }
}
