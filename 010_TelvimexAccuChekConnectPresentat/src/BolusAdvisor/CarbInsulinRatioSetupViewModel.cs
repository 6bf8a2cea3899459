/*
 * Drives the bolus wizard step where the user enters a carb ratio, an insulin sensitivity and a
 * maximum bolus dose. The constructor loads saved values from the bolus settings repository and
 * fills gaps with defaults. It also builds range validators whose messages use the user's carb and
 * glucose units. Each IsValid method loads one or more Validatable instances, joins their messages
 * into the shared ValidationMessage and reports success when that text is empty, so whichever
 * check ran last owns the message. The wizard data must arrive through SetData or a state restore
 * before Finish, which copies the entered values into it and then either moves on or shows an
 * alert.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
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
using Telvimex.AccuChekConnect.Presentation.Extensions;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.Logging;
using Telvimex.PclSupport;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public class CarbInsulinRatioSetupViewModel : ScreenViewModel, IAcceptData<BolusWizardData>, ISerializeState
    {
        /// <summary>
        /// Built once when the type loads. The same range text serves both the low and the high
        /// check of the insulin-sensitivity insulin validator.
        /// </summary>
        private static readonly string InsulinSensitivityInsulinNotInRange =
            String.Format(ErrorResources.ErrorInsulinSensitivityDoseNotInRange,
                0.1m, 50.0m);

        private static readonly string CarbRatioInsulinNotInRange = String.Format(
            ErrorResources.ErrorCarbRatioInsulinDoseNotInRange,
            0.1m, 50.0m);

        private static readonly string MaxInsulinDoseNotInRange = String.Format(
            ErrorResources.ErrorMaxBolusInsulinDoseNotInRange,
            0.0m,
            50.0m);

        /// <summary>
        /// Produces a carb-amount validator for one unit. Both bounds are inclusive and share one
        /// message, so a value out of range on either side yields the same text. The initial 0 is
        /// overwritten before each Validate call.
        /// </summary>
        private static Validatable<decimal> CarbValidator(decimal low, decimal high)
        {
            return new Validatable<decimal>(0m,
                new ValidatorPair<decimal>(x => x >= low, () => String.Format(ErrorResources.ErrorCarbsNotInRange, low, high)),
                new ValidatorPair<decimal>(x => x <= high, () => String.Format(ErrorResources.ErrorCarbsNotInRange, low, high)));
        }

        private readonly IBolusNavigator _navigator;

        private BolusWizardData _wizardData;

        private readonly IDialogBuilder _dialogBuilder;
        private readonly IEventTracker _eventTracker;

        /// <summary>
        /// Insulin units of the sensitivity pair must lie between 0.1 and 50 inclusive. A null
        /// value makes both lifted comparisons false, but callers reject null before assigning it.
        /// </summary>
        private readonly Validatable<double?> _maxInsulinSensInsulinValidator = new Validatable<double?>(0,
            new ValidatorPair<double?>(x => x >= 0.1, () => InsulinSensitivityInsulinNotInRange),
            new ValidatorPair<double?>(x => x <= 50, () => InsulinSensitivityInsulinNotInRange));

        private readonly Validatable<double?> _maxCarbRatioInsulinUnitsValidator = new Validatable<double?>(0,
            new ValidatorPair<double?>(x => x >= 0.1, () => CarbRatioInsulinNotInRange),
            new ValidatorPair<double?>(x => x <= 50, () => CarbRatioInsulinNotInRange));

        /// <summary>
        /// Unlike the two ratio insulin validators, the lower bound here is 0, so a maximum bolus
        /// of 0 passes.
        /// </summary>
        private readonly Validatable<double?> _maxBolusInsulinValidator = new Validatable<double?>(0,
            new ValidatorPair<double?>(x => x >= 0, () => MaxInsulinDoseNotInRange),
            new ValidatorPair<double?>(x => x <= 50, () => MaxInsulinDoseNotInRange));

        // These validators are indexed by the active CarbUnit and used when the CarbRatio is done.
        private readonly Dictionary<CarbUnit, Validatable<decimal>> _maxCarbRatioCarbValidators = new Dictionary<CarbUnit, Validatable<decimal>>
        {
            { CarbUnit.Grams, CarbValidator(1, new decimal(240)) },
            { CarbUnit.BE, CarbValidator(0.1m, 20) },
            { CarbUnit.CB, CarbValidator(0.1m, 16) },
            { CarbUnit.CE_120, CarbValidator(0.1m, 12) },
            { CarbUnit.CE_112, CarbValidator(0.1m, 20) },
            { CarbUnit.CE_115, CarbValidator(0.1m, 16) },
            { CarbUnit.KE, CarbValidator(0.1m, 24) },
            { CarbUnit.BW, CarbValidator(0.1m, 24) },
            { CarbUnit.PTGL, CarbValidator(0.1m, 12) }
        };

        /// <summary>
        /// Checks insulin per gram of carbohydrate. Its bounds are set up in the constructor.
        /// </summary>
        private readonly Validatable<decimal> _maxCarbRatioValidator;

        /// <summary>
        /// Compares the glucose part of the sensitivity in mg/dL, whatever unit the user sees.
        /// </summary>
        private readonly Validatable<decimal> _maxInsulinSensBgValidator;

        /// <summary>
        /// Checks insulin per mg/dL, the quotient formed in IsValidInsulinRatio.
        /// </summary>
        private readonly Validatable<decimal> _maxInsulinSensRatioValidator;

        private double? _carbRatioInsulin;
        private Carb _carbRatioCarb;
        private double? _insulinRatioInsulin;
        private Bg _insulinRatioBg;
        private double? _maxInsulinDose;
        private string _insulinUnitName;
        private bool _isConfirmed;

        public double? CarbRatioInsulin
        {
            get { return _carbRatioInsulin; }
            set { RaiseAndSetIfChanged(ref _carbRatioInsulin, value); }
        }

        public Carb CarbRatioCarb
        {
            get { return _carbRatioCarb; }
            set
            {
                // IsCarbsSet becomes true on every assignment, including null. That is why the
                // constructor recomputes it after loading settings.
                IsCarbsSet = true;
                RaiseAndSetIfChanged(ref _carbRatioCarb, value);
                // Readiness depends on the carb amount, so bound views are told to reread
                // IsReadyToContinue.
                RaiseIsReadyToContinueChanged();
            }
        }

        public double? InsulinRatioInsulin
        {
            get { return _insulinRatioInsulin; }
            set { RaiseAndSetIfChanged(ref _insulinRatioInsulin, value); }
        }

        public Bg InsulinRatioBg
        {
            get { return _insulinRatioBg; }
            set
            {
                // Like IsCarbsSet, this flag turns true even when null is assigned.
                IsBgInsulinSet = true;
                RaiseAndSetIfChanged(ref _insulinRatioBg, value);
                RaiseIsReadyToContinueChanged();
            }
        }

        public double? MaxInsulinDose
        {
            get { return _maxInsulinDose; }
            set { RaiseAndSetIfChanged(ref _maxInsulinDose, value); }
        }

        public CarbUnit CarbUnit { get; }
        public string CarbUnitDisplay { get; }
        public BloodGlucoseUnit BgUnit { get; }
        public string BgUnitDisplay { get; }

        public string InsulinUnitName
        {
            get { return _insulinUnitName; }
            set { RaiseAndSetIfChanged(ref _insulinUnitName, value); }
        }

        public bool IsConfirmed
        {
            get { return _isConfirmed; }
            set
            {
                // Ticking the confirmation can flip readiness, so that change is raised as well.
                RaiseAndSetIfChanged(ref _isConfirmed, value);
                RaiseIsReadyToContinueChanged();
            }
        }

        public bool IsReadyToContinue
        {
            get
            {
                // The && chain stops at the first failing check, so ValidationMessage holds that
                // check's text. When all checks pass, HasConfirmedSettings keeps the empty text
                // left by the max bolus check. A null MaxInsulinDose goes to the string overload,
                // which sets FillInAllFields and returns false. Every read re-runs the validators
                // and rewrites ValidationMessage.
                return IsValidInsulinRatio(InsulinRatioInsulin, InsulinRatioBg) &&
                       IsValidCarbRatio(CarbRatioInsulin, CarbRatioCarb) &&
                       (MaxInsulinDose.HasValue ? IsValidMaxBolus(Convert.ToDecimal(MaxInsulinDose)) : IsValidMaxBolus(null)) &&
                       HasConfirmedSettings();
            }
        }

        public bool HasConfirmedSettings()
        {
            // Only sets the message when unconfirmed; otherwise the earlier message stays.
            if (!IsConfirmed)
            {
                ValidationMessage = AppResources.ConfirmYourSettings;
            }

            return IsConfirmed;
        }


        public bool IsCarbDecimal
        {
            get;
            private set;
        }

        public bool IsBloodGlucoseDecimal
        {
            get;
            private set;
        }

        public bool IsInsulinDecimal
        {
            get;
            private set;
        }

        public string ValidationMessage
        {
            get;
            private set;
        }

        public bool IsBgInsulinSet
        {
            get;
            private set;
        }

        public bool IsCarbsSet
        {
            get;
            private set;
        }

        public MenuViewModel MenuModel { get; private set; }
        public ICommand BackCommand { get; private set; }

        public CarbInsulinRatioSetupViewModel(IBolusNavigator navigator, IBolusSettingsRepository settingsRepo,
            IUserSettings userSettings, IDialogBuilder dialogBuilder, IMenuViewModelFactory mvmFactory, IEventTracker eventTracker)
        {
            _dialogBuilder = dialogBuilder;
            _eventTracker = eventTracker;

            _navigator = navigator;

            // Decimal entry follows the user's carb and glucose units, while insulin entry is set
            // to whole numbers.
            IsCarbDecimal = userSettings.CarbUnit.IsDecimal();
            IsBloodGlucoseDecimal = userSettings.BgUnit.IsDecimal();
            IsInsulinDecimal = false;
            InsulinUnitName = AppResources.InsulinDetailsBolusMeasurement;

            // The screen's menu offers push to web, pull from meter and instructions.
            MenuModel =
                mvmFactory.Create(new[] { MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Instructions });

            CarbUnit = userSettings.CarbUnit;
            CarbUnitDisplay = CarbDisplayUnitToStringConverter.Convert(CarbUnit);
            BgUnit = userSettings.BgUnit;
            BgUnitDisplay = BloodGlucoseUnitToStringConverter.Convert(BgUnit);

            // Going back hands the current wizard data to step 1, so whatever arrived through
            // SetData travels back with it.
            BackCommand = new DelegateCommand(() => _navigator.ShowBolusWizardStep1(_wizardData, true));
            // Loading goes through the public setters, which raise change notifications. Those
            // setters also mark IsCarbsSet and IsBgInsulinSet true even for null values. The next
            // two lines reset the flags to whether a value was really loaded.
            GetDataFromSettings(settingsRepo);
            IsCarbsSet = _carbRatioCarb != null;
            IsBgInsulinSet = (_insulinRatioBg != null);

            // Defaults are written straight to the fields, without change notification. They
            // replace null, NaN or negative values but keep 0. For example, no saved max dose
            // gives 25, and a saved -2 for carb-ratio insulin gives 1.
            SetDefaultValue(ref _carbRatioInsulin, 1);
            SetDefaultValue(ref _maxInsulinDose, 25);
            SetDefaultValue(ref _insulinRatioInsulin, 1);

            // The bounds in the message are shown in the user's unit. The checks below compare
            // mg/dL values, because IsValidInsulinRatio passes ValueInMgdl.
            var lowMmBg = BolusAdvisorBoundaryValues.InsulinSensitivity.MinBg.ValueForUnit(BgUnit);
            var highMmBg = BolusAdvisorBoundaryValues.InsulinSensitivity.MaxBg.ValueForUnit(BgUnit);
            var invalidInsulinSensBgValueMessage = string.Format(ErrorResources.ErrorInsulinSensNotInRange, lowMmBg, highMmBg);

            _maxInsulinSensBgValidator = new Validatable<decimal>(decimal.Zero,
                new ValidatorPair<decimal>(
                    x => x >= (BolusAdvisorBoundaryValues.InsulinSensitivity.MinBg.ValueInMgdl()),
                    () => invalidInsulinSensBgValueMessage),
                new ValidatorPair<decimal>(
                    x => x <= (BolusAdvisorBoundaryValues.InsulinSensitivity.MaxBg.ValueInMgdl()),
                    () => invalidInsulinSensBgValueMessage));

            // Sensitivity is checked as insulin per glucose. The largest denominator therefore
            // gives the smallest allowed ratio, and the smallest denominator gives the largest.
            // The message shows each bound as 1 unit to its denominator.
            var lowIsfMgDl = BolusAdvisorBoundaryValues.InsulinSensitivity.MinDenominator.ValueForUnit(BgUnit);
            var highIsfMgDl = BolusAdvisorBoundaryValues.InsulinSensitivity.MaxDenominator.ValueForUnit(BgUnit);
            var invalidInsulinSensRatioMessage =
                string.Format(ErrorResources.ErrorInsulinSensRatioNotInRange, "1" + AppResources.InsulinUnitRatio + lowIsfMgDl,
                    "1" + AppResources.InsulinUnitRatio + highIsfMgDl);

            // For example, 2 U for 40 mg/dL gives 0.05, which passes only if it lies between
            // 1/MaxDenominator and 1/MinDenominator in mg/dL.
            _maxInsulinSensRatioValidator = new Validatable<decimal>(decimal.Zero,
                new ValidatorPair<decimal>(
                    x => x >= (decimal.One/BolusAdvisorBoundaryValues.InsulinSensitivity.MaxDenominator.ValueInMgdl()),
                    () => invalidInsulinSensRatioMessage),
                new ValidatorPair<decimal>(
                    x => x <= (decimal.One/BolusAdvisorBoundaryValues.InsulinSensitivity.MinDenominator.ValueInMgdl()),
                    () => invalidInsulinSensRatioMessage));


            // The message converts the carb-ratio denominators to the user's display unit.
            var lowMmCarb = CarbConverter.ConvertToDisplay(BolusAdvisorBoundaryValues.CarbRatio.MinDenominator, CarbUnit);
            var highMmCarb = CarbConverter.ConvertToDisplay(BolusAdvisorBoundaryValues.CarbRatio.MaxDenominator, CarbUnit);
            var invalidCarbRangeMessage = string.Format(ErrorResources.ErrorCarbsRatioNotInRange, "1" + AppResources.InsulinUnitRatio + lowMmCarb, "1" + AppResources.InsulinUnitRatio + highMmCarb);

            // The check itself is on insulin per gram, from 1/150 (1 U for 150 g) up to 1 (1 U for
            // 1 g). For example, 1 U for 10 g gives 0.1 and passes, while 2 U for 1 g gives 2 and
            // fails.
            _maxCarbRatioValidator = new Validatable<decimal>(decimal.Zero,
                new ValidatorPair<decimal>(
                    x => x >= (decimal.One / 150m),
                    () => invalidCarbRangeMessage),
                new ValidatorPair<decimal>(
                    x => x <= (decimal.One),
                    () => invalidCarbRangeMessage));
        }

        private void GetDataFromSettings(IBolusSettingsRepository settingsRepo)
        {
            // A missing CarbRatio or InsulinSensitivity object leaves both of its parts null
            // through the ?. access.
            var settings = settingsRepo.GetBolusSettings();

            CarbRatioInsulin = settings.CarbRatio?.Insulin;
            CarbRatioCarb = settings.CarbRatio?.Carb;
            MaxInsulinDose = settings.MaxInsulinDose;
            InsulinRatioInsulin = settings.InsulinSensitivity?.Insulin;
            InsulinRatioBg = settings.InsulinSensitivity?.BloodGlucose;
        }

        /// <summary>
        /// Takes the field by ref, so the default lands without going through the property setter.
        /// </summary>
        private void SetDefaultValue(ref double? value, double? defaultValue)
        {
            if (!value.HasValue || Double.IsNaN(value.Value) || value.Value < 0)
            {
                value = defaultValue;
            }
        }

        /// <summary>
        /// Must run before Finish or a Back command, since both use this object and Finish writes
        /// into it.
        /// </summary>
        public void SetData(BolusWizardData data)
        {
            _wizardData = data;
        }

        string ISerializeState.GetSerializedState()
        {
            // Only the wizard data is serialized; the entered fields and the confirmation are not
            // part of the saved state.
            return JsonConvert.SerializeObject(_wizardData);
        }

        void ISerializeState.DeserializeStateFrom(string serializedState)
        {
            // Restores by handing the deserialized data to SetData through Maybe.
            JsonConvert.DeserializeObject<BolusWizardData>(serializedState).Maybe(SetData);
        }

        public void Finish()
        {
            // A ready state implies both insulin values are non-null, because the ratio checks
            // return false for null. The .Value reads below depend on that.
            if (IsReadyToContinue)
            {
                _wizardData.CarbRatio = new CarbRatio(CarbRatioCarb, CarbRatioInsulin.Value);
                _wizardData.InsulinSensitivity = new InsulinSensitivity(InsulinRatioBg, InsulinRatioInsulin.Value);
                _wizardData.MaxInsulinDose = MaxInsulinDose;

                // Success and failure are each counted with a value of 1 under the same category.
                _eventTracker.TrackEvent("metrics", "metrics", "wizardValidationSuccess", 1);

                _navigator.ShowBolusWizardStep3(_wizardData);
            }
            else
            {
                _eventTracker.TrackEvent("metrics", "metrics", "wizardValidationFail", 1);

                // The alert text depends only on whether all five fields are filled. Filled fields
                // give ConfirmYourSettings, and anything else gives FillInAllFields.
                _dialogBuilder.ShowAlert(string.Empty, AllFieldsHaveValues()
                    ? AppResources.ConfirmYourSettings
                    : AppResources.FillInAllFields, AppResources.OkButton);
            }
        }

        /// <summary>
        /// Shows whatever text the last validation call left, which may be empty.
        /// </summary>
        public void ShowValidationAlert(string title = null)
        {
            _dialogBuilder.ShowAlert(title, ValidationMessage, AppResources.OkButton);
        }

        /// <summary>
        /// Five fields must be set: both carb-ratio parts, both sensitivity parts and the max dose.
        /// </summary>
        private bool AllFieldsHaveValues()
        {
            return CarbRatioCarb != null && CarbRatioInsulin.HasValue
                && InsulinRatioInsulin.HasValue && InsulinRatioBg != null &&
                MaxInsulinDose.HasValue;
        }

        /// <summary>
        /// Blank input sets FillInAllFields. Otherwise the message is cleared and both strings are
        /// parsed with the current culture. If either string fails to parse, false is returned with
        /// an empty message. The glucose value is read in the user's unit.
        /// </summary>
        public bool IsValidInsulinRatio(string unit, string value)
        {
            if (string.IsNullOrWhiteSpace(unit) || string.IsNullOrWhiteSpace(value))
            {
                ValidationMessage = AppResources.FillInAllFields;
                return false;
            }
            else
            {
                ValidationMessage = string.Empty;
                double unitValue;
                decimal bgValue;

                if ((double.TryParse(unit, out unitValue)) && (decimal.TryParse(value, out bgValue)))
                {
                    return IsValidInsulinRatio(unitValue, new Bg(bgValue, BgUnit));
                }
            }
            
            return false;
        }

        /// <summary>
        /// Blank input sets FillInAllFields. Unparsable text returns false and leaves
        /// ValidationMessage as earlier calls set it.
        /// </summary>
        public bool IsValidMaxBolus(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                ValidationMessage = AppResources.FillInAllFields;
            }
            else
            {

                decimal maxBolusValue;
                //To allow for a non-number input
                if (decimal.TryParse(value, out maxBolusValue))
                {
                    return (IsValidMaxBolus(maxBolusValue));
                }
            }
            return false;
        }

        public bool IsValidMaxBolus(decimal maxBolusValue)
        {
            // The decimal is converted to double to fit the double? validator. The result is true
            // only when Validate produced no message.
            _maxBolusInsulinValidator.Value = Convert.ToDouble(maxBolusValue);

            var invalidInputs = _maxBolusInsulinValidator.Validate();
            ValidationMessage = string.Join(Environment.NewLine, invalidInputs.ToArray());

            return string.IsNullOrEmpty(ValidationMessage);
        }

        public bool IsValidInsulinRatio(double? unit, Bg bgValue)
        {
            // Range checks run first, with glucose messages listed before insulin messages. The
            // ratio is formed and checked only when both pass, so an out-of-range glucose never
            // reaches the division.
            if (unit != null && bgValue != null)
            {
                _maxInsulinSensInsulinValidator.Value = unit;
                _maxInsulinSensBgValidator.Value = bgValue.ValueInMgdl();
                var invalidInputs = _maxInsulinSensBgValidator.Validate().Concat(_maxInsulinSensInsulinValidator.Validate());
                ValidationMessage = string.Join(Environment.NewLine, invalidInputs.ToArray());

                if (String.IsNullOrWhiteSpace(ValidationMessage))
                {
                    // Units per mg/dL; for example, 1 U for 50 mg/dL gives 0.02.
                    var ratio = Convert.ToDecimal(unit) / bgValue.ValueInMgdl();

                    _maxInsulinSensRatioValidator.Value = ratio;

                    var invalidRatioInputs = _maxInsulinSensRatioValidator.Validate();
                    ValidationMessage = string.Join(Environment.NewLine, invalidRatioInputs.ToArray());

                    return String.IsNullOrWhiteSpace(ValidationMessage);
                }
            }
            else
            {
                ValidationMessage = AppResources.FillInAllFields;
            }

            return false;
        }

        /// <summary>
        /// Mirrors the string overload for insulin sensitivity. The carb amount is read in the
        /// user's carb unit, and parse failure returns false with an empty message.
        /// </summary>
        public bool IsValidCarbRatio(string unit, string value)
        {
            if (string.IsNullOrWhiteSpace(unit) || string.IsNullOrWhiteSpace(value))
            {
                ValidationMessage = AppResources.FillInAllFields;
                return false;
            }
            else
            {
                ValidationMessage = string.Empty;
                double unitValue;
                decimal carbValue;

                if((double.TryParse(unit, out unitValue)) && (decimal.TryParse(value, out carbValue)))
                {
                    return IsValidCarbRatio(unitValue, new Carb(carbValue, CarbUnit));
                }
            }

            return false;
        }

        public bool IsValidCarbRatio(double? unit, Carb carbValue)
        {
            if (unit != null && carbValue != null)
            {
                // The validator is picked from the table by the user's unit. A unit missing from
                // the table makes this lookup throw KeyNotFoundException.
                var carbValidator = _maxCarbRatioCarbValidators[CarbUnit];
                // The carb amount is range-checked in the user's unit, but the ratio below divides
                // by grams.
                carbValidator.Value = CarbConverter.ConvertToDecimal(carbValue, CarbUnit);
                _maxCarbRatioInsulinUnitsValidator.Value = unit;

                var invalidCarbCarbInputs = carbValidator.Validate();
                var invalidInsulinCarbInputs = _maxCarbRatioInsulinUnitsValidator.Validate();

                // Insulin messages come before carb messages here, the reverse of the sensitivity
                // check.
                ValidationMessage = string.Join(Environment.NewLine, invalidInsulinCarbInputs.Concat(invalidCarbCarbInputs).ToArray());

                if (String.IsNullOrWhiteSpace(ValidationMessage))
                {
                    // For example, 1 U with 12 g gives about 0.083. The range checks above run
                    // before this division.
                    var ratio = Convert.ToDecimal(unit)/carbValue.ValueInGram();

                    _maxCarbRatioValidator.Value = ratio;

                    var invalidRatioInputs = _maxCarbRatioValidator.Validate();
                    ValidationMessage = string.Join(Environment.NewLine, invalidRatioInputs.ToArray());

                    return String.IsNullOrWhiteSpace(ValidationMessage);
                }

                return false;
            }
            else
            {
                ValidationMessage = AppResources.FillInAllFields;
                return false;
            }
        }

        private void RaiseIsReadyToContinueChanged()
        {
            // The name comes from the property expression rather than a string literal, so it
            // follows IsReadyToContinue if that property is renamed.
            RaisePropertyChanged(ExpressionHelper.GetPropertyName((CarbInsulinRatioSetupViewModel vm) => vm.IsReadyToContinue));
        }
    }
}
