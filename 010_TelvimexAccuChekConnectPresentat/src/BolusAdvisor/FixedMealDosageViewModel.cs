/*
 * Validates fixed insulin doses per meal and stores them in a BolusSettings object. Each dose must
 * be present, parse as a number, not exceed the maximum insulin dose and be a multiple of 0.5.
 * SetBolusSettings must run first, because it captures the maximum dose and the starting bolus
 * increment and builds the validator. Each accepted dose may lower the bolus increment to 0.5 when
 * a half-unit dose exists, or restore the starting increment. Failures show an alert and send a
 * tracking event, and ValidationMessage holds the text from the latest check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Validation;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Localization.Errors;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public class FixedMealDosageViewModel : ViewModelBase, IHasFixedMealDoseBolusViewModel
    {
        private readonly IDialogBuilder _dialogBuilder;
        private readonly IEventTracker _eventTracker;
        /// <summary>
        /// Static, and read by the validator only when validation runs, so it can be filled in
        /// after the validator is built.
        /// </summary>
        private static string fixedMealDoseNotInRange;
        private Validatable<double?> _fixedMealBolusValidator;
        private double? _maxInsulinDose;
        /// <summary>
        /// The increment as loaded, kept so UpdateBolusIncrementIfRequired can return to it once no
        /// half-unit doses remain.
        /// </summary>
        private double? _initialBolusIncrement;
        
        public string ValidationMessage { get; private set; }

        public BolusSettings BolusSettings { get; private set; }

        public string MealDosageTitle { get { return AppResources.MealDosageTitle; } }

        public string InsulinUnitName { get { return AppResources.InsulinDetailsBolusMeasurement; } }

        public string AssignMealValuesTitle { get { return AppResources.AdvisorCarbRatioTitle; } }

        /// <summary>
        /// The meals that FirstInvalidFixedMealDoseBolus walks, in list order.
        /// </summary>
        private readonly List<FixedMeal> _fixedMeals = AdvisorWizardFixedMealDoseBolusViewModel.FixedMeals;

        public FixedMealDosageViewModel(IDialogBuilder dialogBuilder, IEventTracker eventTracker)
        {
            _dialogBuilder = dialogBuilder;
            _eventTracker = eventTracker;
        }

        public void SetBolusSettings(BolusSettings bolusSettings)
        {
            _maxInsulinDose = bolusSettings.MaxInsulinDose;
            _initialBolusIncrement = bolusSettings.BolusIncrement;
            BolusSettings = bolusSettings;

            SetFixedMealDoseBolusValidation();
        }

        public bool SetFixedMealDosage(FixedMeal fixedMealEvent, string value)
        {
            double valueAsNumber;
            if (IsValidMealDosage(value, out valueAsNumber)) {
                // Only a valid value is written; an invalid one leaves the stored dose unchanged.
                BolusSettings.FixedMealInsulinDoses[fixedMealEvent] = valueAsNumber;
                UpdateBolusIncrementIfRequired();
                return true;
            }
            // The failed check has already set ValidationMessage, so the alert shows its reason.
            ShowAlertAndTrackFailure(ValidationMessage, ErrorResources.ErrorInvalidInsulinAmount);
            return false;
        }

        public FixedMeal? FirstInvalidFixedMealDoseBolus()
        {
            FixedMeal? firstInvalidFixedMeal = null;

            foreach (var selectedFixedMeal in _fixedMeals) {
                // Indexing throws KeyNotFoundException if a listed meal has no entry in the
                // dictionary.
                if (!IsValidMealDosage(BolusSettings.FixedMealInsulinDoses[selectedFixedMeal])) {
                    firstInvalidFixedMeal = selectedFixedMeal;
                    break;
                }
            }

            return firstInvalidFixedMeal;
        }
 
        public bool HasValidFixedMealDosages() {
            // Snack is skipped. All stops at the first invalid dose, so ValidationMessage then
            // describes that dose. With no non-snack entries, the result is true.
            bool isValid = BolusSettings.FixedMealInsulinDoses.Keys
                .Where(p => p != FixedMeal.Snack)
                .All(key => IsValidMealDosage(BolusSettings.FixedMealInsulinDoses[key]));

            if (isValid == false)
                ShowAlertAndTrackFailure(ValidationMessage);

            return isValid;
        }

        private bool IsValidMealDosage(string value, out double valueAsNumber)
        {
            // Parsing uses the current culture; text that is empty or cannot be parsed gets the
            // fill-in-all-fields message.
            if (!double.TryParse(value, out valueAsNumber)) {
                ValidationMessage = AppResources.FillInAllFields;
                return false;
            }
            return IsValidMealDosage(valueAsNumber);
        }

        private bool IsValidMealDosage(double? mealDosageValue)
        {
            // A missing dose counts as unfilled, not as zero.
            if (!mealDosageValue.HasValue) {
                ValidationMessage = AppResources.FillInAllFields;
                return false;
            }

            _fixedMealBolusValidator.Value = mealDosageValue;
            var errors = _fixedMealBolusValidator.Validate();
            // Errors are joined one per line; an empty result means the dose is valid.
            ValidationMessage = (String.Join(Environment.NewLine, errors.ToArray()));
            return string.IsNullOrEmpty(ValidationMessage);
        }

        private void UpdateBolusIncrementIfRequired()
        {
            var newMaxBolusIncrement = DetermineMaxBolusIncrement();

            // Example: with a starting increment of 1, a new dose of 2.5 gives 0.5, which is
            // lower, so 0.5 is used. Once every dose is whole again, the new value is 1, which is
            // not lower than 1, so 1 is restored. With no starting increment, the new value is
            // used as it is.
            if (!_initialBolusIncrement.HasValue) {
                BolusSettings.BolusIncrement = newMaxBolusIncrement;
            }
            else if (newMaxBolusIncrement < _initialBolusIncrement.Value) {
                BolusSettings.BolusIncrement = newMaxBolusIncrement;
            }
            else {
                BolusSettings.BolusIncrement = _initialBolusIncrement;
            }
        }

        private double DetermineMaxBolusIncrement()
        {
            // 1 unless the settings report a fixed meal dose in half units, in which case 0.5.
            return BolusSettings.ContainsFixedMealInsulinDoseInHalfIncrement() == false ? 1d : 0.5;
        }

        private void SetFixedMealDoseBolusValidation()
        {
            // If the maximum dose is null, the lifted <= comparison is false, so every value fails
            // the range check. For the step check, 2.5 passes and 2.3 fails.
            _fixedMealBolusValidator =
                new Validatable<double?>(0, new ValidatorPair<double?>(x => x <= _maxInsulinDose, () => fixedMealDoseNotInRange),
                new ValidatorPair<double?>(value => value % 0.5 == 0, () => ErrorResources.ErrorFixedMealDoseBolusInvalidInsulinAmount));

            // Literal backslash-n sequences in the resource text are turned into real line breaks.
            fixedMealDoseNotInRange = String.Format(ErrorResources.ErrorFixedMealDoseBolusTooHigh,
                _maxInsulinDose)
                .Replace(@"\n", Environment.NewLine);
        }

        private void ShowAlertAndTrackFailure(string message, string title = null){
            // A missing title becomes an empty string for the alert.
            if (title == null)
                title = string.Empty;
            
            _eventTracker.TrackEvent("metrics", "metrics", "wizardValidationFail", 1);
            _dialogBuilder.ShowAlert(title, message, AppResources.OkButton);
        }
    }
}
