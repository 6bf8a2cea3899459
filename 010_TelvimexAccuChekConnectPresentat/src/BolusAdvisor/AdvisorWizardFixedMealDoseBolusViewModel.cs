/*
 * Drives a bolus-advisor wizard step that collects fixed per-meal insulin doses, an insulin
 * sensitivity ratio, a BG target range, a maximum single bolus and a confirmation flag. The
 * constructor loads saved bolus settings, fills defaults and builds validators. The view then
 * pushes text input through the Set and ValidateAndSet methods, which validate, store the value,
 * and show an alert with an analytics event when validation fails. The fixed-meal and
 * maximum-bolus limits depend on each other, so each validator is rebuilt when the other value
 * changes. Finish re-checks everything through IsReadyToContinue, copies the results into the
 * BolusWizardData received via SetData, and navigates to step 3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.DomainModel.Validation;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Localization.Errors;
using Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters.Bg;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    /// <summary>
    /// Receives the wizard's running data through IAcceptData.SetData and saves or restores it
    /// through the explicit ISerializeState methods, so the step can be rebuilt from a serialized
    /// string.
    /// </summary>
    public class AdvisorWizardFixedMealDoseBolusViewModel :
        ScreenViewModel,
        IAcceptData<BolusWizardData>,
        IHasFixedMealDoseBolusViewModel,
        ISerializeState
    {
        /// <summary>
        /// Only Finish fills this object, and Finish dereferences it, so SetData must run before
        /// Finish.
        /// </summary>
        private BolusWizardData _wizardData;
        private readonly IBolusNavigator _navigator;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly IEventTracker _eventTracker;
        private readonly IUserSettings _userSettings;
        /// <summary>
        /// Parses target-range text in the user's BG unit into Bg values for
        /// ValidateAndSetTargetRange.
        /// </summary>
        private readonly StringToBgConverter _textToBgConverter;
        public IUserSettings UserSettings
        {
            get { return _userSettings; }
        }

        /// <summary>
        /// Checks an insulin-sensitivity BG value already converted to mg/dL against the boundary
        /// range; its message quotes the limits in the user's unit.
        /// </summary>
        private readonly Validatable<decimal> _maxInsulinSensBgValidator;
        /// <summary>
        /// Checks the ratio of insulin units to mg/dL, which is computed only after the insulin and
        /// BG checks both pass.
        /// </summary>
        private readonly Validatable<decimal> _maxInsulinSensRatioValidator;

        /// <summary>
        /// The fixed order Breakfast, Lunch, Dinner, Snack is the order in which
        /// FirstInvalidFixedMealDoseBolus searches, so the first failing meal in this list is the
        /// one reported.
        /// </summary>
        private static readonly List<FixedMeal> _fixedMeals = new List<FixedMeal>
        {
            FixedMeal.Breakfast,
            FixedMeal.Lunch,
            FixedMeal.Dinner,
            FixedMeal.Snack
        };

        /// <summary>
        /// The insulin side of the sensitivity ratio must lie between 0.1 and 50 units; for example
        /// 0.05 fails the first pair and 60 fails the second, and both failures give the same
        /// message.
        /// </summary>
        private readonly Validatable<double?> _maxInsulinSensInsulinValidator =
            new Validatable<double?>(0, new ValidatorPair<double?>(x => (x >= 0.1),
                () => InsulinSensitivityInsulinNotInRange),
                new ValidatorPair<double?>(x => (x <= 50), () => InsulinSensitivityInsulinNotInRange));

        private static readonly string InsulinSensitivityInsulinNotInRange =
            string.Format(ErrorResources.ErrorInsulinSensitivityDoseNotInRange, 0.1m, 50.0m);

        /// <summary>
        /// Static and rebuilt by SetMaxInsulinDoseValidation, so it always quotes the minimum
        /// computed at the last rebuild; the validator lambdas read it only when they run.
        /// </summary>
        private static string MaxInsulinDoseNotInRange;
        private Validatable<double?> _maxInsulinDoseValidator;

        private static string FixedMealDoseNotInRange;
        /// <summary>
        /// Replaced rather than updated by SetFixedMealDoseBolusValidation, which is called from
        /// the constructor and from SetMaxBolus.
        /// </summary>
        private Validatable<double?> _fixedMealBolusValidator;

        private readonly BloodGlucoseUnit _bgUnit;
        private string _bgUnitName;

        private string _insulinUnitName;
        private double? _insulinRatioInsulin;
        private Bg _insulinRatioBg;
        private double? _maxInsulinDose;
        /// <summary>
        /// Defaults to 70 mg/dL in the constructor and is replaced only by a non-null MealRise from
        /// SetData.
        /// </summary>
        private Bg _mealRise;
        private bool _isConfirmed;

        public BgToStringConverter BgToTextConverter { get; private set; }

        public BolusSettings BolusSettings { get; private set; }

        public static List<FixedMeal> FixedMeals { get { return _fixedMeals; } }
        public BloodGlucoseUnit BgUnit { get { return _bgUnit; } }
        public string BgUnitName
        {
            get { return _bgUnitName; }
            set { RaiseAndSetIfChanged(ref _bgUnitName, value); }
        }

        public string InsulinUnitName
        {
            get { return _insulinUnitName; }
            set { RaiseAndSetIfChanged(ref _insulinUnitName, value); }
        }

        public double? InsulinRatioInsulin
        {
            get { return _insulinRatioInsulin; }
            set { RaiseAndSetIfChanged(ref _insulinRatioInsulin, value); }
        }

        /// <summary>
        /// Any assignment sets IsBgInsulinSet to true, even null. The constructor therefore
        /// recomputes IsBgInsulinSet after loading settings.
        /// </summary>
        public Bg InsulinRatioBg
        {
            get { return _insulinRatioBg; }
            set
            {
                IsBgInsulinSet = true;
                RaiseAndSetIfChanged(ref _insulinRatioBg, value);
                // IsReadyToContinue is computed, so it is raised by hand whenever one of its
                // inputs changes here or in IsConfirmed.
                RaisePropertyChanged("IsReadyToContinue");
            }
        }

        public double? MaxInsulinDose
        {
            get { return _maxInsulinDose; }
            set { RaiseAndSetIfChanged(ref _maxInsulinDose, value); }
        }

        public bool IsConfirmed
        {
            get { return _isConfirmed; }
            set
            {
                RaiseAndSetIfChanged(ref _isConfirmed, value);
                RaisePropertyChanged("IsReadyToContinue");
            }
        }

        public bool IsReadyToContinue
        {
            get
            {
                // Every check overwrites ValidationMessage. Because && stops at the first false,
                // the message left behind belongs to the first check that failed. A null
                // MaxInsulinDose goes through Convert.ToDecimal as a null object and becomes 0
                // before the range check.
                return IsValidInsulinRatio(InsulinRatioInsulin, InsulinRatioBg) &&
                       HasValidFixedMealDosages() && IsValidMaxBolus(Convert.ToDecimal(MaxInsulinDose)) &&
                       HasConfirmedSettings();
            }
        }

        /// <summary>
        /// Besides returning the flag, this sets the confirm-settings message when unconfirmed, so
        /// it acts as the last message source in IsReadyToContinue.
        /// </summary>
        public bool HasConfirmedSettings()
        {
            if (!IsConfirmed)
            {
                ValidationMessage = AppResources.ConfirmYourSettings;
            }
            return IsConfirmed;
        }

        public String ValidationMessage { get; private set; }

        public bool IsBgInsulinSet { get; private set; }
        /// <summary>
        /// Raised only by Finish, after the user dismisses the fill-in-all-fields alert, so the
        /// view can react to the incomplete fields.
        /// </summary>
        public event EventHandler DidAttemptValidationWithIncompleteFields;
        public bool IsBloodGlucoseDecimal { get; private set; }
        public bool IsInsulinDecimal { get; private set; }
        public ICommand FinishCommand { get; private set; }

        public string AssignMealValuesTitle
        {
            get { return AppResources.AdvisorCarbRatioTitle; }
        }

        public string InsulinSensitivityTitle
        {
            get { return AppResources.AdvisorCarbRatio_InsulinSensitivity; }
        }

        public string TargetRangeTitle
        {
            get { return AppResources.BgTargetRangeTitle; }
        }

        public string MaxBolusTitle
        {
            get { return AppResources.InsulinDetailsMaxBolus; }
        }

        public string SettingsConfirmationTitle
        {
            get { return AppResources.ConfirmationOfRatioSettings; }
        }

        public AdvisorWizardFixedMealDoseBolusViewModel(IBolusNavigator navigator, IDialogBuilder dialogBuilder,
            IEventTracker eventTracker, IBolusSettingsRepository settingsRepo, IUserSettings userSettings)
        {
            _navigator = navigator;
            _dialogBuilder = dialogBuilder;
            _eventTracker = eventTracker;
            _userSettings = userSettings;

            // The starting target range is 110 mg/dL upper and 70 mg/dL lower, with the upper
            // value passed first. ValidateAndSetTargetRange replaces it.
            BolusSettings = new BolusSettings
            {
                TargetRange =
                    new TargetRange(new Bg(110, BloodGlucoseUnit.MilligramsPerDeciliter),
                        new Bg(70, BloodGlucoseUnit.MilligramsPerDeciliter))
            };

            _bgUnit = userSettings.BgUnit;
            BgUnitName = BloodGlucoseUnitToStringConverter.Convert(userSettings.BgUnit);

            // Must run before the defaults and validators below. It loads the per-meal doses that
            // SetMaxInsulinDoseValidation takes its minimum from, and the stored values that
            // SetDefaultValue then checks.
            GetDataFromSettings(settingsRepo);

            // BG input takes decimals for any unit other than mg/dL; insulin input is treated as
            // whole-number entry here.
            IsBloodGlucoseDecimal = userSettings.BgUnit != BloodGlucoseUnit.MilligramsPerDeciliter;
            IsInsulinDecimal = false;

            // Recomputed because the InsulinRatioBg setter, called inside GetDataFromSettings,
            // always sets the flag to true.
            IsBgInsulinSet = _insulinRatioBg != null;

            BgToTextConverter = new BgToStringConverter(userSettings);
            _textToBgConverter = new StringToBgConverter(userSettings);

            InsulinUnitName = AppResources.InsulinDetailsBolusMeasurement;

            ValidationMessage = string.Empty;

            // Writes the fields directly, so no change notification is raised. For example, a
            // stored null or -3 insulin value becomes 1 and a stored NaN max dose becomes 25.
            SetDefaultValue(ref _insulinRatioInsulin, 1);
            SetDefaultValue(ref _maxInsulinDose, 25);

            // The max-dose validator is built first because its lower limit comes from the largest
            // loaded meal dose. The meal validator then reads MaxInsulinDose live.
            SetMaxInsulinDoseValidation();
            SetFixedMealDoseBolusValidation();

            var minBgDecimal = BolusAdvisorBoundaryValues.InsulinSensitivity.MinBg.ValueForUnit(_bgUnit);
            var maxBgDecimal = BolusAdvisorBoundaryValues.InsulinSensitivity.MaxBg.ValueForUnit(_bgUnit);
            // The message quotes the limits in the user's unit, while the checks below compare
            // mg/dL values.
            var invalidInsulinSensBgValueMessage =
                string.Format(ErrorResources.ErrorInsulinSensNotInRange, minBgDecimal, maxBgDecimal);
            _maxInsulinSensBgValidator =
                new Validatable<decimal>(
                    0, new ValidatorPair<decimal>(
                        x => (x >= BolusAdvisorBoundaryValues.InsulinSensitivity.MinBg.ValueInMgdl()),
                        () => invalidInsulinSensBgValueMessage),
                    new ValidatorPair<decimal>(
                        x => (x <= BolusAdvisorBoundaryValues.InsulinSensitivity.MaxBg.ValueInMgdl()),
                        () => invalidInsulinSensBgValueMessage));

            // Builds the texts for the limits of the form 1 unit per N, using the denominators in
            // the user's unit for display only.
            var minRatio = "1" + AppResources.InsulinUnitRatio +
                           BolusAdvisorBoundaryValues.InsulinSensitivity.MinDenominator.ValueForUnit(_bgUnit).ToString();
            var maxRatio = "1" + AppResources.InsulinUnitRatio +
                           BolusAdvisorBoundaryValues.InsulinSensitivity.MaxDenominator.ValueForUnit(_bgUnit).ToString();
            var invalidInsulinSensRatioMessage =
                string.Format(ErrorResources.ErrorInsulinSensRatioNotInRange, minRatio, maxRatio);
            // The ratio limits are reciprocals of the mg/dL denominators, so the larger
            // denominator gives the lower limit. For example, a 1:50 ratio gives 1/50 = 0.02 units
            // per mg/dL, which must lie between 1/MaxDenominator and 1/MinDenominator.
            _maxInsulinSensRatioValidator =
                new Validatable<decimal>(0,
                    new ValidatorPair<decimal>(
                        x =>
                            x >= 1 / BolusAdvisorBoundaryValues.InsulinSensitivity.MaxDenominator.ValueInMgdl(),
                        () => invalidInsulinSensRatioMessage),
                    new ValidatorPair<decimal>(
                        x =>
                            x <= 1 / BolusAdvisorBoundaryValues.InsulinSensitivity.MinDenominator.ValueInMgdl(),
                        () => invalidInsulinSensRatioMessage));

            _mealRise = new Bg(70, BloodGlucoseUnit.MilligramsPerDeciliter);

            FinishCommand = new DelegateCommand(() => Finish());
        }

        /// <summary>
        /// Parses both strings, builds the Bg in the user's unit, and stores both values only if
        /// the pair validates as a whole. On failure nothing is stored, and an alert is shown only
        /// when showValidationError is true.
        /// </summary>
        public bool ValidateAndSetInsulinRatio(string insulinRatioInsulin, string insulinRatioBg,
            bool showValidationError = false)
        {
            var insulin = insulinRatioInsulin.ToDoubleOrDefault();
            var bgValue = insulinRatioBg.ToDoubleOrDefault();
            // When the BG text parses to null, bg stays null and IsValidInsulinRatio reports the
            // fill-in-all-fields message.
            var bg = bgValue != null ? new Bg((decimal)bgValue, BgUnit) : null;

            if (IsValidInsulinRatio(insulin, bg))
            {
                InsulinRatioInsulin = insulin;
                InsulinRatioBg = bg;
                return true;
            }
            if (showValidationError)
            {
                ShowAlertAndTrackFailure(ValidationMessage);
            }
            return false;
        }

        /// <summary>
        /// The text arguments arrive upper first but are handed to IsValidTargetRange lower first,
        /// matching its parameter order. TargetRange is then built upper first, as in the
        /// constructor.
        /// </summary>
        public bool ValidateAndSetTargetRange(string targetRangeUpper, string targetRangeLower)
        {
            if (IsValidTargetRange(targetRangeLower, targetRangeUpper))
            {
                BolusSettings.TargetRange = new TargetRange(_textToBgConverter.Convert(targetRangeUpper),
                    _textToBgConverter.Convert(targetRangeLower));
                return true;
            }
            return false;
        }

        private void GetDataFromSettings(IBolusSettingsRepository settingsRepo)
        {
            var currentSettings = settingsRepo.GetBolusSettings();

            // Copied into a new dictionary so that later edits here do not change the dictionary
            // held by the loaded settings object.
            BolusSettings.FixedMealInsulinDoses =
                new Dictionary<FixedMeal, double?>(currentSettings.FixedMealInsulinDoses);
            MaxInsulinDose = currentSettings.MaxInsulinDose;
            InsulinRatioInsulin = currentSettings.InsulinSensitivity?.Insulin;
            InsulinRatioBg = currentSettings.InsulinSensitivity?.BloodGlucose;
        }

        /// <summary>
        /// Treats null, NaN and negative values alike as missing and replaces them with
        /// defaultValue; zero and positive values are kept.
        /// </summary>
        private static void SetDefaultValue(ref double? value, double? defaultValue)
        {
            if (value == null || double.IsNaN((double)value) || value < 0)
            {
                value = defaultValue;
            }
        }

        /// <summary>
        /// Keeps the current meal rise when the incoming data has none, so a 70 mg/dL default
        /// survives a null MealRise.
        /// </summary>
        public void SetData(BolusWizardData data)
        {
            _wizardData = data;
            if (_wizardData.MealRise != null)
            {
                _mealRise = _wizardData.MealRise;
            }
        }

        /// <summary>
        /// Only the wizard data is serialized. Values entered on this step reach that data only in
        /// Finish, so they are not part of this state before then.
        /// </summary>
        string ISerializeState.GetSerializedState()
        {
            return JsonConvert.SerializeObject(_wizardData);
        }

        void ISerializeState.DeserializeStateFrom(string serializedState)
        {
            JsonConvert.DeserializeObject<BolusWizardData>(serializedState).Maybe(data => SetData(data));
        }

        /// <summary>
        /// On success it writes every collected value into the shared wizard data and moves to step
        /// 3. On failure the alert text depends on whether any field is empty.
        /// </summary>
        public void Finish()
        {
            if (IsReadyToContinue)
            {
                _wizardData.TargetRange = BolusSettings.TargetRange;
                _wizardData.MealRise = _mealRise;
                // The carb ratio is written as a constant of 10 grams per 1 unit rather than taken
                // from user input.
                _wizardData.CarbRatio = new CarbRatio(new Carb(10, CarbUnit.Grams), 1);
                _wizardData.InsulinSensitivity = new InsulinSensitivity(InsulinRatioBg,
                    InsulinRatioInsulin.Value);
                _wizardData.MaxInsulinDose = _maxInsulinDose;
                _wizardData.FixedMealInsulinDoses = BolusSettings.FixedMealInsulinDoses;

                _wizardData.BolusIncrement = DetermineBolusIncrement();

                _navigator.ShowBolusWizardStep3(_wizardData);
            }
            else
            {
                // When every field has a value but a check still failed, the confirm-settings
                // message is shown instead of the fill-in-all-fields message.
                if (!AllFieldsHaveValues())
                {
                    ShowAlertAndTrackFailure(AppResources.FillInAllFields,
                        () => DidAttemptValidationWithIncompleteFields.Raise(this));
                }
                else
                {
                    ShowAlertAndTrackFailure(AppResources.ConfirmYourSettings);
                }
            }
        }

        //a bolus increment of 1 should only be returned if the dose is entirely integer.
        //if it contains one or more half values, a bolus increment of 0.5 should be returned.
        //in case either of these does not exist, the default value of 1 should be returned.
        private double DetermineBolusIncrement()
        {
            // The whole-versus-half decision is made by
            // BolusSettings.ContainsFixedMealInsulinDoseInHalfIncrement: 0.5 when it reports a
            // half-unit dose, otherwise 1.
            return BolusSettings.ContainsFixedMealInsulinDoseInHalfIncrement() ? 0.5d : 1d;
        }

        private bool AllFieldsHaveValues()
        {
            // Fixed-meal doses are validated in full here, range and half-unit step included,
            // while the other fields are checked only for presence.
            return
                HasValidFixedMealDosages() &&
                InsulinRatioInsulin.HasValue && InsulinRatioBg != null &&
                MaxInsulinDose.HasValue;
        }

        /// <summary>
        /// A stored dose can raise the lower limit for the maximum bolus, so the max-dose validator
        /// is rebuilt after every successful store. For example, doses 4, 6.5 and 3 make the
        /// allowed maximum bolus range 6.5 to 50.
        /// </summary>
        public bool SetFixedMealDosage(FixedMeal fixedMealEvent, string value)
        {
            if (IsValidMealDosage(value))
            {
                BolusSettings.FixedMealInsulinDoses[fixedMealEvent] = Double.Parse(value);
                SetMaxInsulinDoseValidation();
                return true;
            }
            // The string passed second binds to the title parameter of the overload that takes a
            // title before a callback.
            ShowAlertAndTrackFailure(ValidationMessage, ErrorResources.ErrorInvalidInsulinAmount);
            return false;
        }

        public bool IsValidMealDosage(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                ValidationMessage = AppResources.FillInAllFields;
                return false;
            }
            decimal maxBolusInput;
            // Parsing uses Decimal.TryParse with the current culture. Unparseable text returns
            // false and leaves ValidationMessage as it was before the call.
            return Decimal.TryParse(value, out maxBolusInput) && IsValidMealDosage(maxBolusInput);
        }

        public bool IsValidMealDosage(decimal maxBolusValue)
        {
            // The dose must be between 0 and the current MaxInsulinDose and a multiple of 0.5. For
            // example, with a maximum of 25, 2.5 passes, 2.3 fails the step rule and 30 fails the
            // range rule.
            _fixedMealBolusValidator.Value = Convert.ToDouble(maxBolusValue);
            var validations = _fixedMealBolusValidator.Validate();
            ValidationMessage = String.Join(Environment.NewLine, validations.ToArray());
            return String.IsNullOrEmpty(ValidationMessage);
        }

        public bool HasValidFixedMealDosages()
        {
            // Snack is excluded from this check. A null dose turns into an empty string through
            // Nullable.ToString and fails with the fill-in-all-fields message.
            return BolusSettings.FixedMealInsulinDoses.Keys.Where(p => p != FixedMeal.Snack)
                .All(key => IsValidMealDosage((BolusSettings.FixedMealInsulinDoses[key]).ToString()));
        }

        public FixedMeal? FirstInvalidFixedMealDoseBolus()
        {
            FixedMeal? result = null;
            foreach (var fixedMealEvent in _fixedMeals)
            {
                // The dictionary indexer throws if any of the four meals is missing from
                // FixedMealInsulinDoses, so all four keys must be present.
                if (!IsValidMealDosage(BolusSettings.FixedMealInsulinDoses[fixedMealEvent].ToString()))
                {
                    result = fixedMealEvent;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Runs in two stages: it checks the insulin range and the BG range in mg/dL together and
        /// joins their messages, and only if both pass does it check the units-per-mg/dL ratio. If
        /// either argument is null, it reports fill-in-all-fields.
        /// </summary>
        public bool IsValidInsulinRatio(double? unit, Bg bgValue)
        {
            if ((unit != null) && (bgValue != null))
            {
                _maxInsulinSensInsulinValidator.Value = unit;
                _maxInsulinSensBgValidator.Value = bgValue.ValueInMgdl();
                IEnumerable<string> validations =
                    _maxInsulinSensBgValidator.Validate()
                        .Concat(_maxInsulinSensInsulinValidator.Validate());
                ValidationMessage = String.Join(Environment.NewLine, validations);
                if (string.IsNullOrWhiteSpace(ValidationMessage))
                {
                    var ratio = Convert.ToDecimal(unit) / bgValue.ValueInMgdl();
                    _maxInsulinSensRatioValidator.Value = ratio;
                    validations = _maxInsulinSensRatioValidator.Validate();
                    ValidationMessage = String.Join(Environment.NewLine, validations);
                    return string.IsNullOrWhiteSpace(ValidationMessage);
                }
            }
            else
            {
                ValidationMessage = AppResources.FillInAllFields;
            }
            return false;
        }

        /// <summary>
        /// Clears ValidationMessage before parsing. Text that double.TryParse rejects returns false
        /// without an alert or message.
        /// </summary>
        public bool IsValidTargetRange(string lower, string upper)
        {
            if (string.IsNullOrWhiteSpace(lower) || string.IsNullOrWhiteSpace(upper))
            {
                ValidationMessage = AppResources.FillInAllFields;
                return false;
            }
            ValidationMessage = string.Empty;
            double lowerValue;
            double upperValue;
            return double.TryParse(lower, out lowerValue) && double.TryParse(upper, out upperValue) &&
                   IsValidTargetRange(lowerValue, upperValue);
        }

        /// <summary>
        /// Unlike the other validators, each failure here shows its own alert directly. The checks
        /// run in this order: equal bounds, upper below lower, hypo target above the lower bound,
        /// then the lower and upper boundary ranges. All comparisons use mg/dL values, for example
        /// 70 and 70 gives the equal-bounds alert.
        /// </summary>
        private bool IsValidTargetRange(double? lower, double? upper)
        {
            // Formats the boundary values in the user's unit for the out-of-range messages.
            var converter = new BgToStringConverter(_userSettings);

            if (lower != null && upper != null)
            {
                var lowerRangeBg = new Bg(Convert.ToDecimal(lower), _bgUnit);
                var upperRangeBg = new Bg(Convert.ToDecimal(upper), _bgUnit);

                if (upperRangeBg.ValueInMgdl() == lowerRangeBg.ValueInMgdl())
                {
                    ShowAlertAndTrackFailure(AppResources.BgUpperRangeCannotBeEqualToLowerRange);
                    return false;
                }
                if (upperRangeBg.ValueInMgdl() < lowerRangeBg.ValueInMgdl())
                {
                    ShowAlertAndTrackFailure(AppResources.BgUpperRangeCannotBeLessThanLowerRange);
                    return false;
                }
                // The user's hypo threshold must not exceed the lower bound. For example, a hypo
                // of 80 mg/dL with a lower bound of 70 fails.
                if (_userSettings.BgTargetHypo.ValueInMgdl() > lowerRangeBg.ValueInMgdl())
                {
                    ShowAlertAndTrackFailure(ErrorResources.ErrorBgHypoGreaterThanBgLow);
                    return false;
                }
                if (lowerRangeBg.ValueInMgdl() < BolusAdvisorBoundaryValues.TimeBlockTargetRange.Lower.Min.ValueInMgdl() ||
                    lowerRangeBg.ValueInMgdl() > BolusAdvisorBoundaryValues.TimeBlockTargetRange.Lower.Max.ValueInMgdl())
                {
                    var lowerRangeBgMessage =
                        string.Format(ErrorResources.ErrorBgNotInRange,
                            converter.Convert(BolusAdvisorBoundaryValues.TimeBlockTargetRange.Lower.Min),
                            converter.Convert(BolusAdvisorBoundaryValues.TimeBlockTargetRange.Lower.Max));
                    ShowAlertAndTrackFailure(lowerRangeBgMessage);
                    return false;
                }
                if (upperRangeBg.ValueInMgdl() < BolusAdvisorBoundaryValues.TimeBlockTargetRange.Upper.Min.ValueInMgdl() ||
                    upperRangeBg.ValueInMgdl() > BolusAdvisorBoundaryValues.TimeBlockTargetRange.Upper.Max.ValueInMgdl())
                {
                    var upperRangeBgMessage = string.Format(ErrorResources.ErrorBgNotInRange,
                        converter.Convert(BolusAdvisorBoundaryValues.TimeBlockTargetRange.Upper.Min),
                        converter.Convert(BolusAdvisorBoundaryValues.TimeBlockTargetRange.Upper.Max));
                    ShowAlertAndTrackFailure(upperRangeBgMessage);
                    return false;
                }
            }
            else
            {
                // A null bound sets the fill-in-all-fields message but still falls through to
                // return true; the public overload only calls this with parsed values.
                ValidationMessage = AppResources.FillInAllFields;
            }
            return true;
        }

        /// <summary>
        /// A valid value is stored and the meal-dose validator is rebuilt, which refreshes the dose
        /// message quoting the new maximum.
        /// </summary>
        public bool SetMaxBolus(string value)
        {
            if (IsValidMaxBolus(value))
            {
                MaxInsulinDose = Double.Parse(value);
                SetFixedMealDoseBolusValidation();
                return true;
            }
            ShowAlertAndTrackFailure(ValidationMessage, AppResources.MaxSingleDoseTitle);
            return false;
        }

        private void SetFixedMealDoseBolusValidation()
        {
            // The upper-limit pair reads MaxInsulinDose when it runs, not when it is built, so it
            // always compares against the current maximum. A null MaxInsulinDose makes the lifted
            // comparison false.
            _fixedMealBolusValidator = new Validatable<double?>(0,
                new ValidatorPair<double?>(x => (x >= 0),
                    () => FixedMealDoseNotInRange),
                new ValidatorPair<double?>(x => (x <= MaxInsulinDose),
                    () => FixedMealDoseNotInRange),
                new ValidatorPair<double?>(
                    x => (x % 0.5) == 0,
                    () => ErrorResources.ErrorFixedMealDoseBolusInvalidInsulinAmount));

            // The message is assigned after the validator is built, which works because the
            // lambdas read the static field lazily. Literal backslash-n sequences from the
            // resource become real line breaks.
            FixedMealDoseNotInRange = (string.Format(ErrorResources.ErrorFixedMealDoseBolusTooHigh,
                MaxInsulinDose)).Replace("\\n", Environment.NewLine);
        }

        public bool IsValidMaxBolus(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                ValidationMessage = AppResources.FillInAllFields;
                return false;
            }
            decimal maxBolusInput;
            return Decimal.TryParse(value, out maxBolusInput) && IsValidMaxBolus(maxBolusInput);
        }

        /// <summary>
        /// The maximum bolus must lie between the largest fixed-meal dose, or 0 when all doses are
        /// null, and 50 units.
        /// </summary>
        public bool IsValidMaxBolus(decimal maxBolusValue)
        {
            _maxInsulinDoseValidator.Value = Convert.ToDouble(maxBolusValue);
            var validations = _maxInsulinDoseValidator.Validate();
            ValidationMessage = String.Join(Environment.NewLine, validations.ToArray());
            return String.IsNullOrEmpty(ValidationMessage);
        }

        private void SetMaxInsulinDoseValidation()
        {
            // GetValueOrDefault turns the all-null case into 0, so any maximum from 0 to 50 passes
            // until a meal dose is set.
            var minimumMaxBolusAmount = MaxFixedMealBolus().GetValueOrDefault();
            _maxInsulinDoseValidator = new Validatable<double?>(0,
                new ValidatorPair<double?>(x => (x >= minimumMaxBolusAmount),
                    () => MaxInsulinDoseNotInRange),
                new ValidatorPair<double?>(x => (x <= 50), () => MaxInsulinDoseNotInRange));

            MaxInsulinDoseNotInRange =
                (string.Format(ErrorResources.ErrorMaxBolusInsulinDoseNotInRange, minimumMaxBolusAmount,
                    50.0m));
        }

        /// <summary>
        /// Scans every meal key, including Snack, skipping nulls, and returns the largest dose or
        /// null when none is set. For example, values null, 3 and 5.5 give 5.5.
        /// </summary>
        private double? MaxFixedMealBolus()
        {
            double? result = null;
            foreach (var fixedMealEvent in BolusSettings.FixedMealInsulinDoses.Keys)
            {
                var value = BolusSettings.FixedMealInsulinDoses[fixedMealEvent];
                if (value != null)
                {
                    if (result != null)
                    {
                        result = (value > result) && (value != null) ? value : result;
                    }
                    else
                    {
                        result = value;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Each call records one wizardValidationFail analytics event before the alert is shown, so
        /// every failure reported to the user is counted. A missing title becomes an empty string.
        /// </summary>
        private void ShowAlertAndTrackFailure(string message, Action callback, string title = null)
        {
            _eventTracker.TrackEvent("metrics", "metrics", "wizardValidationFail", 1);

            if (callback == null)
            {
                _dialogBuilder.ShowAlert(title ?? string.Empty, message, AppResources.OkButton);
                return;
            }

            _dialogBuilder.ShowAlert(title ?? string.Empty, message, AppResources.OkButton, callback);
        }

        private void ShowAlertAndTrackFailure(string message, string title = null, Action callback = null)
        {
            ShowAlertAndTrackFailure(message, callback, title);
        }

        /// <summary>
        /// Shows whatever message the last validation left in ValidationMessage, so the view should
        /// call this right after a failed check.
        /// </summary>
        public void ShowAlert(string title = null, Action callback = null)
        {
            ShowAlertAndTrackFailure(ValidationMessage, title, callback);
        }
    }
}
