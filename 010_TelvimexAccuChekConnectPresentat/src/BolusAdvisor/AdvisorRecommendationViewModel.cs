namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using Core;
    using Core.Application;
    using Core.Configuration;
    using Core.DomainModel;
    using Core.DomainModel.Calc;
    using Core.DomainModel.Time;
    using Core.DomainModel.Units;
    using Core.Extensions;
    using Core.Extensions.Strings;
    using Core.Messaging;
    using Core.Navigation;
    using Core.Navigation.Data;
    using Core.Persistence;
    using Core.Persistence.Model;
    using Core.Presentation.Converters;
    using Core.Utilities.Analytics;
    using Core.Web;

    using BolusCalculator;
    using BolusCalculator.Regression;

    using Localization.App;
    using Localization.Errors;

    using Logging;

    using LogBook;

    using Menu;

    using AddEntry.ViewModels;

    using TinyMessenger;

    /// <summary>
    /// Gets its inputs through SetData (IAcceptData&lt;AdvisorInputs&gt;); _dialogBuilder,
    /// _bolusNavigator, _recommendationStatusHelper and the carb limits used below come from the
    /// base class, which receives the navigator, dialog builder, status helper and dispatcher.
    /// </summary>
    public class AdvisorRecommendationViewModel : BaseRecommendationViewModel, IAdvisorRecommendationViewModel, IAcceptData<AdvisorInputs>
    {
        /// <summary>
        /// Log source for the Logger.Log(Tag, ...) calls.
        /// </summary>
        private static readonly Type Tag = typeof(AdvisorRecommendationViewModel);

        private readonly IDualBolusCalculator _dualBolusCalculator;
        private readonly ICalculatorRegressionTester _regressionTester;
        private readonly IAdvisorRecommendationUnitOfWork _unitOfWork;
        private readonly INowTimeProvider _nowTimeProvider;
        private readonly IUserSettings _userSettings;
        private readonly IEventTracker _eventTracker;
        private readonly ITinyMessengerHub _messenger;
        private readonly UserSettingsDefaults _defaults;
        private readonly IThreeDayTestLogic _threeDayTestLogic;
        private readonly ITipTestLogic _tipTestLogic;
        private readonly INetworkMonitor _networkMonitor;

        /// <summary>
        /// Raw settings from the unit of work, reloaded on each SetData; calculations and limits
        /// use _effectiveBolusSettings instead.
        /// </summary>
        private BolusSettings _bolusSettings;
        /// <summary>
        /// Sorted in SetUp before the calculator and the saved recommendation settings receive it.
        /// </summary>
        private List<TimeBlock> _timeBlocks;
        private AdvisorInputs _inputs;
        private RecommendationAction _recommendationAction;
        private BolusRecommendationHelper _bolusRecommendationHelper;
        private StructuredTest _currentStructuredTest;
        /// <summary>
        /// Reused when one is already stored for the entry's Uuid; otherwise created in
        /// RunCalculation, and _saveEntryTime marks it to be written once on save.
        /// </summary>
        private EntryTime _entryTime;
        private bool _saveEntryTime;
        /// <summary>
        /// Reset by SetUp and set by I_BOLUS_CALC_EXCEEDED, so a later I_MAX_BOLUS_HIGH does not
        /// replace the system warning; this works only when the exceeded event comes first.
        /// </summary>
        private bool _appMaxBolusWarningShown;
        /// <summary>
        /// Set only by the Save command; PrepareForBackTransition checks it to avoid saving a hypo
        /// recommendation a second time.
        /// </summary>
        private bool _didSave;

        /// <summary>
        /// Null until InitializeNowTime succeeds, and set back to null when the time source is
        /// invalid.
        /// </summary>
        private NowTime _nowTime;
        /// <summary>
        /// Settings adjusted for whether the meal is fixed; they drive the calculator, the
        /// maximum-dose checks, the insulin name and the saved recommendation settings.
        /// </summary>
        private BolusSettings _effectiveBolusSettings;
        /// <summary>
        /// Dose ranges for ValidateRecommendationAction: the half-unit pair applies when the
        /// insulin needs decimals. For example, 99.5 passes the half-unit range but fails the
        /// whole-unit range because it is above 99.
        /// </summary>
        private const float MinFullIns = 0f;
        private const float MaxFullIns = 99f;
        private const float MinHalfIns = 0f;
        private const float MaxHalfIns = 99.5f;
        /// <summary>
        /// Set by every calculator error event, by exception handling and by an invalid time
        /// source; reset at the start of GenerateRecommendation.
        /// </summary>
        private bool _errorEncountered;

        public override LogBookEntry LogBookEntry => _inputs.LogBookEntry;

        public bool ErrorEncountered
        {
            get { return _errorEncountered; }
            private set { RaiseAndSetIfChanged(ref _errorEncountered, value); }
        }

        public AsyncCommand SaveCommand { get; private set; }
        public AsyncCommand SaveWithDetailsCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        private readonly MenuViewModel _menuViewModel;
        public MenuViewModel MenuViewModel => _menuViewModel;

        private RecommendationAction.RecommendationType _recommendationType;

        public RecommendationAction.RecommendationType RecommendationType
        {
            get { return _recommendationType; }
            private set { RaiseAndSetIfChanged(ref _recommendationType, value); }
        }

        /// <summary>
        /// Read through _inputs, so these entry-backed properties are usable only after SetData.
        /// </summary>
        public Bg CurrentBg => _inputs.LogBookEntry.BgValue.DomainValue;

        public Carb CarbsTaken => _inputs.LogBookEntry.Meal.CarbAmount;

        private Carb _eatRecommendation;
        public Carb EatRecommendation
        {
            get { return _eatRecommendation; }
            private set { RaiseAndSetIfChanged(ref _eatRecommendation, value); }
        }

        private Carb _actualCarbsEaten;
        public Carb ActualCarbsEaten
        {
            get { return _actualCarbsEaten; }
            set { RaiseAndSetIfChanged(ref _actualCarbsEaten, value); }
        }

        public CarbUnit CarbDisplayUnit => _userSettings.CarbUnit;

        /// <summary>
        /// Any carb unit other than grams is treated as needing decimal input.
        /// </summary>
        public bool IsCarbDecimal => _userSettings.CarbUnit != CarbUnit.Grams;

        public BloodGlucoseUnit BgDisplayUnit => _userSettings.BgUnit;

        private readonly BgEventViewModel _bgEventViewModel;
        public BgEventViewModel BgEventViewModel => _bgEventViewModel;

        private float _totalInsulinRecommendation;
        public float TotalInsulinRecommendation
        {
            get { return _totalInsulinRecommendation; }
            private set { RaiseAndSetIfChanged(ref _totalInsulinRecommendation, value); }
        }

        private float _actualInsulinInjected;
        public float ActualInsulinInjected
        {
            get { return _actualInsulinInjected; }
            set { RaiseAndSetIfChanged(ref _actualInsulinInjected, value); }
        }

        private float _bGInsulinRecommendation;
        public float BGInsulinRecommendation
        {
            get { return _bGInsulinRecommendation; }
            private set { RaiseAndSetIfChanged(ref _bGInsulinRecommendation, value); }
        }

        private bool _hasBGInsulinRecommendation;
        public bool HasBGInsulinRecommendation
        {
            get { return _hasBGInsulinRecommendation; }
            private set { RaiseAndSetIfChanged(ref _hasBGInsulinRecommendation, value); }
        }

        private float _mealInsulinRecommendation;
        public float MealInsulinRecommendation
        {
            get { return _mealInsulinRecommendation; }
            private set { RaiseAndSetIfChanged(ref _mealInsulinRecommendation, value); }
        }

        private bool _hasMealInsulinRecommendation;
        public bool HasMealInsulinRecommendation
        {
            get { return _hasMealInsulinRecommendation; }
            private set { RaiseAndSetIfChanged(ref _hasMealInsulinRecommendation, value); }
        }

        private string _bolusWarningMessage;
        public string BolusWarningMessage
        {
            get { return _bolusWarningMessage; }
            private set { RaiseAndSetIfChanged(ref _bolusWarningMessage, value); }
        }

        public float ActiveInsulin { get; private set; }

        private string _activeInsulinMessage;
        public string ActiveInsulinMessage
        {
            get { return _activeInsulinMessage; }
            private set { RaiseAndSetIfChanged(ref _activeInsulinMessage, value); }
        }

        private string _impactEffectMessage;
        public string ImpactEffectMessage
        {
            get { return _impactEffectMessage; }
            private set { RaiseAndSetIfChanged(ref _impactEffectMessage, value); }
        }

        private string _insulinTypeName;
        public string InsulinTypeName
        {
            get { return _insulinTypeName; }
            private set { RaiseAndSetIfChanged(ref _insulinTypeName, value); }
        }

        /// <summary>
        /// False when the entry has no meter reading; both meter flags are passed to the calculator
        /// with the current record.
        /// </summary>
        public bool MeterFlagLO => _inputs.LogBookEntry.MeterReading != null && _inputs.LogBookEntry.MeterReading.MeterFlagLO;

        public bool MeterFlagHI => _inputs.LogBookEntry.MeterReading != null && _inputs.LogBookEntry.MeterReading.MeterFlagHI;

        /// <summary>
        /// When true, error dialogs close without navigating back.
        /// </summary>
        public bool DoNotGoBackOnError { get; set; }

        /// <summary>
        /// The entry has a meter reading; GetHeaderText uses this to pick the generic header.
        /// </summary>
        public bool IsAdviceForBg => _inputs.LogBookEntry.MeterReading != null;

        /// <summary>
        /// Nullable; when null, IsInsulinInjectedBelowUserMaxBolus compares against null and is
        /// false, so any INJECT dose asks for confirmation.
        /// </summary>
        public double? MaxInsulinDose => _effectiveBolusSettings.MaxInsulinDose;

        private bool _canIncludeInStructuredTest;
        public bool CanIncludeInStructuredTest
        {
            get { return _canIncludeInStructuredTest; }
            private set { RaiseAndSetIfChanged(ref _canIncludeInStructuredTest, value); }
        }

        private StructuredTestType _activeStructuredTestType;
        public StructuredTestType ActiveStructuredTestType
        {
            get { return _activeStructuredTestType; }
            private set { RaiseAndSetIfChanged(ref _activeStructuredTestType, value); }
        }

        /// <summary>
        /// Hides the hypo, BG-overflow and invalid-time dialogs; the reset and dual-calculator
        /// failure dialogs are shown regardless.
        /// </summary>
        public bool SuppressNonResettingErrorDialogs { get; set; }

        public bool IsFixedMeal => _inputs.LogBookEntry.Meal.IsFixedMeal;

        public AdvisorRecommendationViewModel(
            IDualBolusCalculator dualBolusCalculator,
            ICalculatorRegressionTester regressionTester,
            IAdvisorRecommendationUnitOfWork unitOfWork,
            BgEventViewModel bgEventViewModel,
            IRecommendationStatusHelper recommendationStatusHelper,
            INowTimeProvider nowTimeProvider,
            IUserSettings userSettings,
            IDialogBuilder dialogBuilder,
            IBolusNavigator bolusNavigator,
            IEventTracker eventTracker,
            ITinyMessengerHub messenger,
            IMenuViewModelFactory menuViewModelFactory,
            UserSettingsDefaults defaults,
            IThreeDayTestLogic threeDayTestLogic,
            ITipTestLogic tipTestLogic,
            IMainDispatcher dispatcher,
            INetworkMonitor networkMonitor)
            : base(bolusNavigator, dialogBuilder, recommendationStatusHelper, dispatcher)
        {
            _dualBolusCalculator = dualBolusCalculator;
            _regressionTester = regressionTester;
            _unitOfWork = unitOfWork;
            _userSettings = userSettings;
            _nowTimeProvider = nowTimeProvider;
            _eventTracker = eventTracker;
            _messenger = messenger;
            _bgEventViewModel = bgEventViewModel;
            _defaults = defaults;
            _threeDayTestLogic = threeDayTestLogic;
            _tipTestLogic = tipTestLogic;
            _networkMonitor = networkMonitor;

            // Errors the calculator reports through this event set ErrorEncountered, and
            // GenerateRecommendation reads that flag after RunCalculation returns.
            _dualBolusCalculator.ErrorMessage += BolusCalculator_ErrorMessage;

            _menuViewModel = menuViewModelFactory.Create(MenuItem.Instructions);

            SaveCommand = new AsyncCommand(Save);
            SaveWithDetailsCommand = new AsyncCommand(SaveWithDetails);
            CancelCommand = new DelegateCommand(Cancel);
        }

        /// <summary>
        /// Each call replaces the inputs and reloads settings and time blocks, so a new call starts
        /// a fresh advice context.
        /// </summary>
        public void SetData(AdvisorInputs data)
        {
            _inputs = data;
            _bolusSettings = _unitOfWork.GetBolusSettings();
            _timeBlocks = _unitOfWork.GetTimeBlocks().ToList();

            // When the fixed-meal advisor is on and the entry is for a recommendation but has no
            // fixed meal, breakfast becomes the default. This has to run before the effective
            // settings are chosen, because IsFixedMeal reads the meal.
            if (_recommendationStatusHelper.IsEntryForRecommendation(_inputs.LogBookEntry) &&
                _userSettings.UseFixedMealAdvisor && 
                ! _inputs.LogBookEntry.Meal.IsFixedMeal)
            {
                _inputs.LogBookEntry.Meal = Meal.WithFixedMeal(FixedMeal.Breakfast);
            }

            _effectiveBolusSettings = BolusSettingsHelper.GetEffectiveSettings(_bolusSettings, IsFixedMeal);

            // Hands the same entry to the BG event view model in recommendation-details mode, so
            // edits there change the entry that gets saved here.
            _bgEventViewModel.SetLogBookEntry(data.LogBookEntry, DataEntryMode.RecommendationAdditionalDetails);
        }

        public void SetActualInsulinInjectedAmount(string insulinInput)
        {
            // Blank input means zero units; unparsable text becomes NaN. NaN is rejected for
            // INJECT and ZERO in ValidateRecommendationAction, but it passes the maximum-bolus check.
            if (string.IsNullOrWhiteSpace(insulinInput))
            {
                ActualInsulinInjected = 0f;
                return;
            }

            float result;
            // float.TryParse uses the current culture, so "2,5" reads as 2.5 only under a
            // comma-decimal culture and is NaN otherwise.
            ActualInsulinInjected = float.TryParse(insulinInput, out result) ? result : float.NaN;
        }

        /// <summary>
        /// Blank or unparsable text clears the value to null; parsed numbers are taken in the
        /// user's display carb unit.
        /// </summary>
        public void SetActualCarbsEatenAmount(string carbInput)
        {
            if (string.IsNullOrWhiteSpace(carbInput))
            {
                ActualCarbsEaten = null;
                return;
            }

            decimal carbResult;
            if (decimal.TryParse(carbInput, out carbResult))
            {
                ActualCarbsEaten = new Carb(carbResult, CarbDisplayUnit);
            }
            else
            {
                ActualCarbsEaten = null;
            }
        }

        /// <summary>
        /// Returns false when the time source is missing or invalid, the regression test fails, the
        /// calculator throws, or any calculator error event fired during the run.
        /// </summary>
        public bool GenerateRecommendation()
        {
            // Cleared first so that errors from an earlier run do not fail this one.
            ErrorEncountered = false;

            if (_inputs == null)
            {
                throw new InvalidOperationException("Advice inputs not set before generating a recommendation");
            }

            // Checked before SetUp, so nothing is prepared or calculated without a valid time.
            if (!InitializeNowTime())
            {
                return false;
            }

            SetUp();

            // Failure has already reset stored history and shown the failure dialog inside
            // ExecuteRegressionTests; this only records the event.
            if (!ExecuteRegressionTests())
            {
                _eventTracker.TrackEvent("system", "errors", "applicationIntegrityFailedRegressionTests", 1);
                return false;
            }

            try
            {
                // General exceptions (failed calculator setters or compute calls) reset history
                // and show the reset dialog; corrupt-calculator exceptions show the
                // dual-calculator failure dialog.
                RunCalculation();
            }
            catch (BolusCalculatorGeneralException e)
            {
                Logger.Log(Tag, "Exception generating recommendation", e);
                _eventTracker.TrackEvent("system", "errors", "applicationIntegrityFailedCrc", 1);
                HandleAdvisorError();
            }
            catch (BolusCalculatorCorruptException e)
            {
                Logger.Log(Tag, "Exception generating recommendation", e);
                _eventTracker.TrackEvent("system", "errors", "applicationIntegrityFailedRegressionTests", 1);
                HandleDualCalcError();
            }

            return !ErrorEncountered;
        }

        /// <summary>
        /// Resets per-run state, loads the active structured test, chooses the insulin display name
        /// and copies impact data into a new RecommendationAction.
        /// </summary>
        private void SetUp()
        {
            _appMaxBolusWarningShown = false;
            // A fresh action per run; the calculator receives it with the current record, and
            // saving later fills in recommended and actual amounts.
            _recommendationAction = new RecommendationAction();
            _currentStructuredTest = _unitOfWork.GetActiveStructuredTest();
            CanIncludeInStructuredTest = _currentStructuredTest != null;
            ActiveStructuredTestType = _currentStructuredTest == null ? StructuredTestType.None : _currentStructuredTest.Type;
            // A configured bolus insulin id takes priority; otherwise the name of insulin slot 1
            // is shown.
            InsulinTypeName = _effectiveBolusSettings.HasBolusInsulinId ? InsulinConfiguration.ForId(_effectiveBolusSettings.BolusInsulinId).Name
                                                                        : _userSettings.InsulinSlot1.Name;

            // Impact titles are joined with " | ", so titles ["A","B"] give the label "A | B".
            if (_inputs.ImpactAmount != null)
            {
                _recommendationAction.Effect = _inputs.ImpactAmount.Value;
                _recommendationAction.EffectType = _inputs.ImpactType;
                _recommendationAction.EffectLabel = string.Join(" | ", _inputs.ImpactTitles);
            }

            _timeBlocks.Sort();

            // Built from the effective settings; INJECT validation later asks it whether doses
            // need decimals.
            _bolusRecommendationHelper = new BolusRecommendationHelper(_effectiveBolusSettings, _defaults);

            PopulateCurrentEntry();
        }

        /// <summary>
        /// A null time fails quietly with only a log line; an invalid time source also sets
        /// ErrorEncountered, shows the unavailable dialog and clears _nowTime.
        /// </summary>
        private bool InitializeNowTime()
        {
            _nowTime = _nowTimeProvider.NowTime;

            if (_nowTime == null)
            {
                Logger.Log<AdvisorRecommendationViewModel>("Now Time is Null!!!! How is this possible?!?!?!?");
                return false;
            }

            if (_nowTime.IsValidTimeSource)
            {
                Logger.Log<AdvisorRecommendationViewModel>("Time source is valid allowing advice.");
                return true;
            }
            
            Logger.Log<AdvisorRecommendationViewModel>("Time source is not valid, can not give advice.");

            ShowInvalidTimeSourceMessage();

            _nowTime = null;

            return false;
        }

        /// <summary>
        /// Meter entries keep their meter timestamp, while manual entries are stamped with the
        /// current time and time zone. Every entry is marked verified.
        /// </summary>
        private void PopulateCurrentEntry()
        {
            if (!_inputs.LogBookEntry.FromMeter)
            {
                var currentDateTime = DateTimeWrapper.Now;
                _inputs.LogBookEntry.Timestamp = currentDateTime;
                _inputs.LogBookEntry.TimeZone = currentDateTime.TimeZone;
            }
            
            _inputs.LogBookEntry.Verified = true;
        }

        /// <summary>
        /// On failure, marks the error, resets stored bolus history and shows the dual-calculator
        /// failure dialog before returning false.
        /// </summary>
        private bool ExecuteRegressionTests()
        {
            if (_regressionTester.RunRegressionTest())
            {
                return true;
            }

            HandleDualCalcError();
            return false;
        }

        /// <summary>
        /// Resets the calculator and then supplies units, advisor enable/disable times, hypo limit,
        /// settings and time blocks, the current time, history and the current record, in that
        /// order. Any setter that returns false throws BolusCalculatorGeneralException.
        /// </summary>
        private void RunCalculation()
        {
            _dualBolusCalculator.ResetCalculator();
            _dualBolusCalculator.SetUnits(_userSettings.BgUnit, _userSettings.CarbUnit);

            long? advisorLastEnabled = _userSettings.AdvisorLastEnabled?.TimeInMillisSinceJan1970;
            long? advisorLastDisabled = _userSettings.AdvisorLastDisabled?.TimeInMillisSinceJan1970;
            _dualBolusCalculator.SetAdvisorEnabledDisabledTimestamps(advisorLastEnabled, advisorLastDisabled);

            //convert target hypo to MG
            _dualBolusCalculator.SetHypoValue(_userSettings.BgTargetHypo.ValueInMgdl());

            _dualBolusCalculator.SetBolusSettings(_effectiveBolusSettings, _timeBlocks);
            _dualBolusCalculator.SetCurrentDateTime(DateTimeWrapper.Now.TimeInMillisSinceJan1970);

            // History is limited to the insulin acting time in milliseconds; for example, 240
            // minutes gives 14,400,000 ms before the current time.
            ushort actingTime = BolusSettingsHelper.GetActingTime(_effectiveBolusSettings);

            var history = _unitOfWork.GetValidBolusHistory(
                _nowTime.Now, (long)TimeSpan.FromMinutes(actingTime).TotalMilliseconds, _inputs.LogBookEntry.Uuid);

            // Removes at most one record whose Uuid matches the current entry (ignoring case), so
            // the entry being advised on is not counted as its own history.
            history = RemoveCurrentEntryFromHistory(history);

            Logger.Log(Tag, "Number of History Records " + history.Count);

            if (!_dualBolusCalculator.SetHistoryRecords(history))
            {
                Logger.Log(Tag, "setHistoryRecords returned error!");
                throw new BolusCalculatorGeneralException("setHistoryRecords returned error!");
            }

            // A stored entry time keeps its original time and phone delta when advice is run again
            // for the same entry.
            _entryTime = _unitOfWork.GetEntryTimeForLogBookEntry(_inputs.LogBookEntry.Uuid);

            if (_entryTime == null)
            {
                _saveEntryTime = true;
                _entryTime = new EntryTime(_inputs.LogBookEntry.Uuid, _nowTime.Now, _nowTime.PhoneDelta);
            }
            else
            {
                _saveEntryTime = false;
            }

            if (!_dualBolusCalculator.SetBolusAdviceCurrentRecord(
                _inputs.LogBookEntry,
                _recommendationAction,
                null,
                _entryTime,
                MeterFlagLO,
                MeterFlagHI))
            {
                Logger.Log(Tag, "setBolusAdviceCurrentRecord returned error!");
                throw new BolusCalculatorGeneralException("setBolusAdviceCurrentRecord returned error!");
            }

            var output = new BolusCalculatorAdviceOutput();
            var inputRecord = _dualBolusCalculator.GetCurrentRecord();

            // An ONLY_FOR_CARB record asks only for a carb suggestion; every other record asks for
            // a total bolus. Either exception is wrapped as a general calculator exception.
            if (inputRecord.TestFlagsAsEnum.HasFlag(TestFlags.ONLY_FOR_CARB))
            {
                try
                {
                    _dualBolusCalculator.ComputeCarbohydrateSuggestion(output);
                }
                catch (Exception e)
                {
                    Logger.Log(Tag, "computeCarbohydrateSuggestion threw an exception!");
                    throw new BolusCalculatorGeneralException("computeCarbohydrateSuggestion threw an exception!", e);
                }
            }
            else
            {
                try
                {
                    _dualBolusCalculator.ComputeRecommendedTotalBolus(output);
                }
                catch (Exception e)
                {
                    Logger.Log(Tag, "computeRecommendedTotalBolus threw an exception!");
                    throw new BolusCalculatorGeneralException("computeRecommendedTotalBolus threw an exception!", e);
                }
            }

            // Input and output are kept on the action so that saving can pass them back through
            // ApplyRecommendation.
            _recommendationAction.CalcInput = inputRecord;
            _recommendationAction.CalcOutput = output;

            CreateActiveInsulinMessage(_recommendationAction.CalcInput, _recommendationAction.CalcOutput);

            // Marked valid once the calculation completes, before the recommendation type is
            // chosen.
            _inputs.LogBookEntry.ValidForRecommendation = true;

            // BG outside auto mode gives EAT, with the carb suggestion in grams prefilled as
            // eaten. A positive total gives INJECT, and anything else gives DO_NOTHING. Both
            // insulin cases prefill the actual dose with the total, so a total of 0 leaves
            // ActualInsulinInjected at 0.
            if (output.RecordContentsAsEnum.HasFlag(OutRecordContents.BG_OUTSIDE_AUTO_MODE))
            {
                RecommendationType = RecommendationAction.RecommendationType.EAT;
                EatRecommendation = new Carb((decimal)output.CarbSuggestion, CarbUnit.Grams);
                ActualCarbsEaten = new Carb((decimal)output.CarbSuggestion, CarbUnit.Grams);
                ShowHypoRecommendationMessage(EatRecommendation);
            }
            else if (output.RecommendedTotalBolus > 0)
            {
                RecommendationType = RecommendationAction.RecommendationType.INJECT;
                TotalInsulinRecommendation = output.RecommendedTotalBolus;
                BGInsulinRecommendation = output.RecommendedCorrectionBolus;
                MealInsulinRecommendation = output.RecommendedMealBolus;
                ActualInsulinInjected = TotalInsulinRecommendation;
            }
            else
            {
                RecommendationType = RecommendationAction.RecommendationType.DO_NOTHING;
                TotalInsulinRecommendation = output.RecommendedTotalBolus;
                BGInsulinRecommendation = output.RecommendedCorrectionBolus;
                MealInsulinRecommendation = output.RecommendedMealBolus;
                ActualInsulinInjected = TotalInsulinRecommendation;
            }

            // The correction and meal parts are shown only when the output flags say they are
            // present.
            HasBGInsulinRecommendation = output.RecordContentsAsEnum.HasFlag(OutRecordContents.TUNING_IN_RECORD);
            HasMealInsulinRecommendation = output.RecordContentsAsEnum.HasFlag(OutRecordContents.CARB_IN_RECORD);
            ImpactEffectMessage = ImpactEffectStringBuilder.Build(_inputs.ImpactAmount, _inputs.ImpactTitles);
        }

        /// <summary>
        /// Uses the "zero" resource when the value is zero or not a real number; "#0.0" shows 2 as
        /// "2.0" and 0.04 as "0.0".
        /// </summary>
        private void CreateActiveInsulinMessage(BolusCalculatorAdviceInput currentRecord, BolusCalculatorAdviceOutput recommendation)
        {
            ActiveInsulin = _dualBolusCalculator.GetActiveInsulin(currentRecord, recommendation);
            Logger.Log(Tag, "Correction Delta bG: "     + recommendation.CorrectionDeltaBG);
            Logger.Log(Tag, "Insulin Sensitivty Insulin: " + currentRecord.InsulinSensitivityInsulin);
            Logger.Log(Tag, "Insulin Sensitivty bG: " + currentRecord.InsulinSensitivityBG);
            Logger.Log(Tag, "Active Insulin: " + ActiveInsulin);
            if (ActiveInsulin.IsRealNumber() && ! ActiveInsulin.IsZero())
            {
                ActiveInsulinMessage = string.Format(AppResources.RecGraphActiveInsulin, ActiveInsulin.ToString("#0.0"), AppResources.EntryInsulinUnits);
            }
            else
            {
                ActiveInsulinMessage = string.Format(AppResources.RecGraphActiveInsulinZero, ActiveInsulin.ToString("#0.0"), AppResources.EntryInsulinUnits);
            }
        }

        /// <summary>
        /// Every event sets ErrorEncountered before the switch, including codes that are only
        /// logged or not listed, so any of them fails GenerateRecommendation.
        /// </summary>
        private void BolusCalculator_ErrorMessage(object sender, ErrorMessageEventArgs e)
        {
            ErrorEncountered = true;

            switch (e.ErrorMessages)
            {
                case BolusCalculatorError.I_ALLOWED_BG_CALC_OVERFLOW:
                    ShowAllowedBgCalcOverflowMessage();
                    break;
                case BolusCalculatorError.I_BG_RECORD_EXPIRE_TIME:
                    Logger.Log<AdvisorRecommendationViewModel>("Bolus calculator indicated error: I_BG_RECORD_EXPIRE_TIME");
                    break;
                case BolusCalculatorError.I_BOLUS_CALC_EXCEEDED:
                    _appMaxBolusWarningShown = true;
                    BolusWarningMessage = string.Format(AppResources.MaxBolusExceededWarningSystem, _effectiveBolusSettings.MaxInsulinDose, AppResources.EntryInsulinUnits, 50, AppResources.EntryInsulinUnits);
                    break;
                case BolusCalculatorError.I_BOLUS_NO_BG:
                    Logger.Log<AdvisorRecommendationViewModel>("Bolus calculator indicated error: I_BOLUS_NO_BG");
                    break;
                case BolusCalculatorError.I_ERROR_CODE_RETURNED:
                    Logger.Log<AdvisorRecommendationViewModel>("Bolus calculator indicated error: I_ERROR_CODE_RETURNED");
                    break;
                case BolusCalculatorError.I_MAX_BOLUS_HIGH:
                    // Shows the user-maximum warning only when the system-exceeded warning has not
                    // already been set in this run.
                    if ( ! _appMaxBolusWarningShown )
                    {
                        BolusWarningMessage = string.Format(AppResources.MaxBolusExceededWarningUser, _effectiveBolusSettings.MaxInsulinDose, AppResources.EntryInsulinUnits);
                    }
                    break;
                // The reset dialog navigates back on close unless DoNotGoBackOnError is set.
                case BolusCalculatorError.W_BOLUS_ADVICE_DATA_RESET:
                    ShowBolusResetMessage();
                    break;
            }
        }
        
        /// <summary>
        /// The suggestion is stored in grams and converted to the user's carb unit for the dialog
        /// text.
        /// </summary>
        private void ShowHypoRecommendationMessage(Carb recommendationAmount)
        {
            if (!SuppressNonResettingErrorDialogs)
            {
                string carbString =
                    string.Format(
                        AppResources.BelowHypoWarningLimitMessage2,
                            CarbConverter.ConvertToDisplay(recommendationAmount, _userSettings.CarbUnit),
                        CarbDisplayUnitToStringConverter.Convert(_userSettings.CarbUnit));
                _dialogBuilder.ShowAdvisorHypoWarningLimit(carbString);
            }
        }

        /// <summary>
        /// Both error paths mark the error and clear stored bolus history through the unit of work;
        /// they differ only in the dialog shown.
        /// </summary>
        private void HandleAdvisorError()
        {
            ErrorEncountered = true;
            ResetCalculator();
            ShowBolusResetMessage();
        }

        private void HandleDualCalcError()
        {
            ErrorEncountered = true;
            ResetCalculator();
            ShowBolusCalcDualCalcFailureMessage();
        }

        /// <summary>
        /// Passes false for the callback, so closing this dialog leaves the user on the screen.
        /// </summary>
        private void ShowAllowedBgCalcOverflowMessage()
        {
            if( ! SuppressNonResettingErrorDialogs )
            {
                ShowCalculationErrorDialog(
                    AppResources.AllowedBgCalcOverflowTitle,
                    AppResources.AllowedBgCalcOverflowMessage,
                    AppResources.Close,
                    false);
            }
        }

        private void ShowBolusResetMessage()
        {
            ShowCalculationErrorDialog(
                AppResources.BolusCalcResetTitle,
                AppResources.BolusCalcResetMessage,
                AppResources.Close,
                true);
        }

        private void ShowBolusCalcDualCalcFailureMessage()
        {
            ShowCalculationErrorDialog(
                string.Empty,
                AppResources.BolusCalcDualCalcFailureMsg,
                AppResources.OkButton,
                true);
        }

        /// <summary>
        /// Public and virtual; it also sets ErrorEncountered, so an invalid time fails generation
        /// even when the dialog is suppressed.
        /// </summary>
        public virtual void ShowInvalidTimeSourceMessage()
        {
            ErrorEncountered = true;

            if (!SuppressNonResettingErrorDialogs)
            {
                ShowCalculationErrorDialog(
                    string.Empty,
                    AppResources.BolusAdviceUnavailable,
                    AppResources.Close,
                    true);
            }
        }


        /// <summary>
        /// When callDoneCallback is true, closing the alert runs ErrorDialogCallback, which
        /// navigates back unless DoNotGoBackOnError is set.
        /// </summary>
        private void ShowCalculationErrorDialog(
            string title, string message, string doneButtonText, bool callDoneCallback)
        {
            _dialogBuilder.ShowAlert(title, message, doneButtonText, () =>
            {
                if (callDoneCallback)
                {
                    ErrorDialogCallback();
                }
            });
        }

        private void ErrorDialogCallback()
        {
            if (DoNotGoBackOnError)
            {
                return;
            }

            _bolusNavigator.GoBack();
        }

        /// <summary>
        /// Clears persisted bolus history through the unit of work; the calculator itself is reset
        /// at the start of each RunCalculation.
        /// </summary>
        private void ResetCalculator()
        {
            _unitOfWork.ResetBolusHistory();
        }

        /// <summary>
        /// Changes and returns the same list instance.
        /// </summary>
        private List<LogBookEntryWithRecommendation> RemoveCurrentEntryFromHistory(List<LogBookEntryWithRecommendation> history)
        {
            LogBookEntryWithRecommendation targetEntry = null;

            foreach (var historyEntry in history)
            {
                if (_inputs.LogBookEntry.Uuid.EqualsIgnoreCase(historyEntry.LogBookEntry.Uuid))
                {
                    targetEntry = historyEntry;
                    break;
                }
            }

            if (targetEntry != null)
            {
                history.Remove(targetEntry);
            }

            return history;
        }

        /// <summary>
        /// When leaving an unsaved screen reached from a hypo warning, the recommendation is still
        /// recorded with the cancel flag. For EAT this stores the action with UserCanceled carbs
        /// and does not save the log-book entry.
        /// </summary>
        public void PrepareForBackTransition()
        {
            TrackNetworkStatusAnalytic();

            if (_inputs.FromHypoWarning && !_didSave)
            {
                SaveRecommendation(true);
            }
        }

        /// <summary>
        /// BG-based advice gets the generic header; otherwise the header depends on whether the
        /// meal is fixed or a carb amount.
        /// </summary>
        public string GetHeaderText()
        {
            if (IsAdviceForBg)
            {
                return AppResources.Recommendation;
            }
            return IsFixedMeal ? AppResources.RecommendationForMealOnly : AppResources.RecommendationForCarbsOnly;
        }

        /// <summary>
        /// Runs the back-transition bookkeeping before navigating, so a cancelled hypo advice is
        /// still recorded.
        /// </summary>
        private void Cancel()
        {
            PrepareForBackTransition();
            _bolusNavigator.GoBack();
        }

        /// <summary>
        /// Only this command sets _didSave; SaveWithDetails leaves it unchanged.
        /// </summary>
        private async Task Save()
        {
            _didSave = await TryPerformSave();
            if (_didSave)
            {
                _bolusNavigator.GoHome(true);
            }
        }

        private async Task SaveWithDetails()
        {
            if (await TryPerformSave())
            {
                _bolusNavigator.ShowLogAdditionalDetails(_inputs.LogBookEntry);
            }
        }

        /// <summary>
        /// Doses at or below the maximum save directly. Higher doses save only if the user confirms
        /// the reminder dialog, and a validation failure after confirming still returns false.
        /// </summary>
        private async Task<bool> TryPerformSave()
        {
            TrackNetworkStatusAnalytic();

            if (IsInsulinInjectedBelowUserMaxBolus())
            {
                return TrySaveEntryAndRecommendation();
            }

            var confirmSave = await ConfirmSaveForAboveMaxBolus();
            return confirmSave == ConfirmCancelDialogResult.Confirmed && TrySaveEntryAndRecommendation();
        }

        private void TrackNetworkStatusAnalytic()
        {
            var networkStatus = _networkMonitor.GetStatus();
            _eventTracker.TrackEvent("advisor", "analytics", networkStatus == NetworkStatus.None
                ? "offline" : "online",
                1);
        }

        private Task<ConfirmCancelDialogResult> ConfirmSaveForAboveMaxBolus()
        {
            return _dialogBuilder.ShowConfirmOrCancelDialog(
                AppResources.MaxBolusReminderTitle,
                string.Format(AppResources.MaxBolusReminderMessage, _effectiveBolusSettings.MaxInsulinDose),
                AppResources.SaveButton,
                AppResources.Cancel);
        }

        /// <summary>
        /// True for DO_NOTHING, for NaN and for doses within the maximum; for example, a maximum of
        /// 10 and an actual dose of 12 give false and the confirmation dialog.
        /// </summary>
        private bool IsInsulinInjectedBelowUserMaxBolus()
        {
            return RecommendationType == RecommendationAction.RecommendationType.DO_NOTHING ||
                   float.IsNaN(ActualInsulinInjected) ||
                   ActualInsulinInjected <= _effectiveBolusSettings.MaxInsulinDose;
        }

        //returns true if the save is success
        public bool TrySaveEntryAndRecommendation()
        {
            // Validation and the log-book save must both succeed before the recommendation is
            // saved. The two messages are published only after everything is persisted.
            if (!ValidateRecommendationAction())
            {
                return false;
            }

            if (!TrySaveLogBookEntry())
            {
                return false;
            }

            // false because this is a real save, not a hypo cancel, so an EAT entry is also
            // written.
            SaveRecommendation(false);
            _messenger.Publish(new LogbookEntrySavedMessage(_inputs.LogBookEntry, MethodOfEntry.BolusAdvisor));
            _messenger.Publish(new BolusRecommendationSavedMessage(this, _recommendationAction, _inputs.LogBookEntry));

            return true;
        }

        /// <summary>
        /// validates the input of RecommendationAction before saving into DB
        /// </summary>
        private bool ValidateRecommendationAction()
        {
            // Checks only the field that applies to the current type and shows one range error
            // through the dialog builder. EAT compares grams whatever the display unit.
            bool valResult = true;

            switch (RecommendationType)
            {
                case RecommendationAction.RecommendationType.DO_NOTHING:
                    {
                        if (float.IsNaN(ActualInsulinInjected))
                        {
                            valResult = false;
                            _dialogBuilder.ShowErrors(new[]
                            {
                                string.Format(ErrorResources.ErrorInsulinDoseNotInRange, MinFullIns, MaxHalfIns)
                            });
                        }
                        else if (ActualInsulinInjected.IsZero())
                        {
                            // A DO_NOTHING save with zero insulin marks the entry as eligible for
                            // the advisor.
                            _inputs.LogBookEntry.AdvisorEligible = true;
                        }
                    }
                    break;
                case RecommendationAction.RecommendationType.INJECT:
                    {
                        if (float.IsNaN(ActualInsulinInjected))
                        {
                            valResult = false;
                            _dialogBuilder.ShowErrors(new[]
                            {
                                string.Format(ErrorResources.ErrorInsulinDoseNotInRange, MinFullIns, MaxHalfIns)
                            });
                        }
                        else if (_bolusRecommendationHelper.DoesInsulinRequireDecimals())
                        {
                            // Doses that allow decimals use the 0–99.5 range; others use 0–99.
                            if (ActualInsulinInjected < MinHalfIns || ActualInsulinInjected > MaxHalfIns)
                            {
                                valResult = false;
                                _dialogBuilder.ShowErrors(new[]
                                {
                                    string.Format(ErrorResources.ErrorInsulinDoseNotInRange, MinHalfIns, MaxHalfIns)
                                });
                            }
                        }
                        else
                        {
                            if (ActualInsulinInjected < MinFullIns || ActualInsulinInjected > MaxFullIns)
                            {
                                valResult = false;
                                _dialogBuilder.ShowErrors(new[]
                                {
                                    string.Format(ErrorResources.ErrorInsulinDoseNotInRange, MinFullIns, MaxFullIns)
                                });
                            }
                        }
                    }
                    break;
                case RecommendationAction.RecommendationType.EAT:
                    {
                        // Compared in grams; the error text shows the limits converted to the
                        // user's carb unit.
                        if (ActualCarbsEaten.ValueInGram() < MinCarbAmount.ValueInGram() ||
                            ActualCarbsEaten.ValueInGram() > MaxCarbAmount.ValueInGram())
                        {
                            valResult = false;
                            _dialogBuilder.ShowErrors(new[]
                                {
                                    string.Format(
                                        ErrorResources.ErrorCarbsNotInRange,
                                            CarbConverter.ConvertToDisplay(MinCarbAmount, _userSettings.CarbUnit),
                                            CarbConverter.ConvertToDisplay(MaxCarbAmount, _userSettings.CarbUnit))
                                });
                        }
                    }
                    break;
            }

            return valResult;
        }

        private bool ValidateLogBookEntry()
        {
            return DisplayDialogIfErrors();
        }

        /// <summary>
        /// Combines the entry's own validation with structured-test validation and shows all
        /// messages in one dialog.
        /// </summary>
        private bool DisplayDialogIfErrors()
        {
            var errors = Enumerable.Empty<string>()
                .Concat(_inputs.LogBookEntry.Validate(true))
                .Concat(LogBookEntry.ValidateStructuredTest(
                    _inputs.LogBookEntry, _currentStructuredTest, _threeDayTestLogic, _tipTestLogic, false));

            if (errors.Any())
            {
                _dialogBuilder.ShowErrors(errors);

                return false;
            }
            return true;
        }

        /// <summary>
        /// Persists the entry, the entry time when it was newly created, and the user's
        /// has-added-an-entry setting; validation failure leaves all three untouched.
        /// </summary>
        private bool TrySaveLogBookEntry()
        {
            if (!ValidateRecommendationAction() || !ValidateLogBookEntry())
            {
                return false;
            }

            var meal = _inputs.LogBookEntry.Meal;
            // A carb meal of 0 grams is saved as having no carb amount.
            if (meal.IsCarb && meal.CarbAmount.ValueInGram() == decimal.Zero)
            {
                _inputs.LogBookEntry.Meal = Meal.WithCarbAmount(null);
            }

            _unitOfWork.SaveLogBookEntry(_inputs.LogBookEntry);

            if (_saveEntryTime)
            {
                _unitOfWork.SaveEntryTime(_entryTime);
            }

            _userSettings.HasAddedAnEntry = true;

            return true;
        }

        /// <summary>
        /// Saves a snapshot of the settings first so its Id can be stored on the action. It then
        /// writes any history records the calculator updated and finishes with the type-specific
        /// save.
        /// </summary>
        private void SaveRecommendation(bool fromHypoCancelPress)
        {
            var exerciseTypes = _unitOfWork.GetAllExercises().ToList();
            var healthEvents = _unitOfWork.GetAllHealthEvents().ToList();
            var recommendationSettings = new RecommendationSettings(
                DateTimeWrapper.Now,
                _inputs.LogBookEntry.Uuid,
                "rec-type",
                _effectiveBolusSettings,
                _timeBlocks,
                exerciseTypes,
                healthEvents);

            _unitOfWork.SaveRecommendationSettings(recommendationSettings);

            _recommendationAction.RecType = RecommendationType;
            // Formatted with the invariant culture so the stored id does not depend on the device
            // locale.
            _recommendationAction.RecommendationSettingsId = recommendationSettings.Id.ToString(CultureInfo.InvariantCulture);
            _recommendationAction.LogbookEntryUUID = _inputs.LogBookEntry.Uuid;
            if (_effectiveBolusSettings.HasBolusInsulinId)
            {
                _recommendationAction.FastActingInsulin = InsulinConfiguration.ForId(_effectiveBolusSettings.BolusInsulinId).Name;
            }
            else
            {
                _recommendationAction.FastActingInsulin = _userSettings.InsulinSlot1.Name;
            }

            // Update all history records
            var historyRecords = _dualBolusCalculator.GetUpdatedHistoryRecords();
            // The calculator may return null when no history records were updated.
            if (historyRecords != null)
            {
                foreach (var historyRecord in historyRecords)
                {
                    SaveUpdatedEntry(historyRecord);
                }
            }

            //Save the CalcInput, CalcOutput, and RecommendationAction
            if (RecommendationType == RecommendationAction.RecommendationType.DO_NOTHING ||
                    RecommendationType == RecommendationAction.RecommendationType.INJECT)
            {
                // Insulin-based types share one save path; EAT uses its own path, which honours
                // the hypo-cancel flag.
                SaveInjectRecommendation(_recommendationAction);
            }
            else if (RecommendationType == RecommendationAction.RecommendationType.EAT)
            {
                SaveEatRecommendation(_recommendationAction, fromHypoCancelPress);
            }
        }

        /// <summary>
        /// Stores recommended and actual doses on the action and applies the actual dose to the
        /// calculator. It then saves the entry again with the dose as insulin slot 1, and finally
        /// saves the action.
        /// </summary>
        private void SaveInjectRecommendation(RecommendationAction rec)
        {
            rec.RecTotalInject = TotalInsulinRecommendation;
            rec.RecBgInject = BGInsulinRecommendation;
            rec.RecCarbInject = MealInsulinRecommendation;
            rec.ActualInsulin = ActualInsulinInjected;

            _dualBolusCalculator.ApplyRecommendation(rec.CalcInput, rec.CalcOutput, ActualInsulinInjected, null);
        
            _inputs.LogBookEntry.Insulin = new InsulinDose(_userSettings.InsulinSlot1, (decimal)ActualInsulinInjected);
            _unitOfWork.SaveLogBookEntry(_inputs.LogBookEntry);
            
            _unitOfWork.SaveRecommendationAction(rec);
        }

        /// <summary>
        /// Stores the recommended and actual carbs in grams (0 when nothing was entered) and
        /// replaces the entry's meal with the actual carbs.
        /// </summary>
        private void SaveEatRecommendation(RecommendationAction rec, bool fromHypoCancelPress)
        {
            rec.RecCarbEat = (double)EatRecommendation.ValueInGram();

            _inputs.LogBookEntry.Meal = Meal.WithCarbAmount(ActualCarbsEaten);

            if (ActualCarbsEaten != null)
            {
                rec.ActualCarbs = (double)ActualCarbsEaten.ValueInGram();
            }
            else
            {
                rec.ActualCarbs = 0;
            }

            //If the user cancels the hypo, the entry is not saved.  But we must save the recommendation action for tracking/metrics
            if (fromHypoCancelPress)
            {
                rec.ActualCarbs = RecommendationAction.UserCanceled;
            }

            // Carbs are passed to the calculator as float with no insulin amount; on a cancel this
            // is the UserCanceled value.
            _dualBolusCalculator.ApplyRecommendation(rec.CalcInput, rec.CalcOutput, null, (float)rec.ActualCarbs.Value);

            // On a hypo cancel only the action is saved; the log-book entry is not.
            if (!fromHypoCancelPress)
            {
                _unitOfWork.SaveLogBookEntry(_inputs.LogBookEntry);
            }

            _unitOfWork.SaveRecommendationAction(rec);
        }

        /// <summary>
        /// Each non-null part of an updated history record is saved on its own, so a record may
        /// update just its entry, action or settings.
        /// </summary>
        private void SaveUpdatedEntry(LogBookEntryWithRecommendation entry)
        {
            if (entry.LogBookEntry != null)
            {
                Logger.Log<AdvisorRecommendationViewModel>("Recieved an updated LogBookEntry, Saving to the database.");
                _unitOfWork.SaveLogBookEntry(entry.LogBookEntry);
            }

            if (entry.RecommendationAction != null)
            {
                Logger.Log<AdvisorRecommendationViewModel>("Recieved an updated RecommendationActions, Saving to the database.");
                _unitOfWork.SaveRecommendationAction(entry.RecommendationAction);
            }

            if (entry.RecommendationSettings != null)
            {
                Logger.Log<AdvisorRecommendationViewModel>("Recieved an updated RecommendationSettings, Saving to the database.");
                _unitOfWork.SaveRecommendationSettings(entry.RecommendationSettings);
            }
        }
    }
}
