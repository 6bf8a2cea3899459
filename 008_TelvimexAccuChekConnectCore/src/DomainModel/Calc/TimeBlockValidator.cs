/*
 * Checks the six values of one time block of bolus advisor settings and returns the first problem
 * found, as a ValidationResult with a localized message. When every check passes it returns
 * ValidationResult.Valid. IsValid runs the checks in a fixed order: all fields present, the two
 * insulin doses, the lower target and the user's hypo threshold, the upper target, the two targets
 * against each other, the glucose and carb denominators, and finally the two ratios. Comparisons
 * are done in mg/dL and grams. Limits shown in messages are formatted in the user's own glucose
 * and carb units taken from IUserSettings.
 */
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Localization.DataTypes;
using Telvimex.AccuChekConnect.Localization.Errors;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Calc
{
    public class TimeBlockValidator : ITimeBlockValidator
    {
        /// <summary>
        /// Supplies the user's hypo threshold and display units. These are read at validation time,
        /// so a changed setting affects the next call.
        /// </summary>
        private readonly IUserSettings _userSettings;

        public TimeBlockValidator(IUserSettings userSettings)
        {
            _userSettings = userSettings;
        }

        public ValidationResult IsValid(
            Bg lower,
            Bg upper,
            decimal? carbRatioInsulin,
            Carb carbRatioCarb,
            decimal? insulinSensitivityInsulin,
            Bg insulinSensitivityBg)
        {
            // Formats glucose limits for error messages in the user's chosen unit.
            var bgConverter = new BgToStringConverter(_userSettings);

            // empty
            if (AreAnyFieldsEmpty(lower, upper, carbRatioInsulin, carbRatioCarb, insulinSensitivityInsulin, insulinSensitivityBg))
            {
                // Checking for missing values first means every later check can use the Bg and
                // Carb arguments and the nullable doses without meeting null. Without it, a lifted
                // comparison with a null dose would be false and let that dose pass the range
                // checks.
                return ValidationResult.Invalid(AppResources.FillInAllFields);
            }

            // range
            if (!IsCarbRatioInsulinInRange(carbRatioInsulin))
            {
                // Insulin limits are plain unit counts and are formatted without conversion,
                // unlike the glucose and carb limits below.
                return ValidationResult.Invalid(
                    string.Format(ErrorResources.ErrorCarbRatioInsulinDoseNotInRange,
                                    BolusAdvisorBoundaryValues.CarbRatio.MinInsulin,
                                    BolusAdvisorBoundaryValues.CarbRatio.MaxInsulin));
            }

            if (!IsInsulinSensitivityInsulinInRange(insulinSensitivityInsulin))
            {
                return ValidationResult.Invalid(
                    string.Format(ErrorResources.ErrorInsulinSensitivityDoseNotInRange,
                                    BolusAdvisorBoundaryValues.InsulinSensitivity.MinInsulin,
                                    BolusAdvisorBoundaryValues.InsulinSensitivity.MaxInsulin));
            }

            if (!IsBgLowerTargetInRange(lower))
            { 
                return ValidationResult.Invalid(
                    string.Format(
                        ErrorResources.ErrorBgNotInRange,
                        bgConverter.Convert(BolusAdvisorBoundaryValues.TimeBlockTargetRange.Lower.Min),
                        bgConverter.Convert(BolusAdvisorBoundaryValues.TimeBlockTargetRange.Lower.Max)));
            }

            // Rejects a lower target below the user's hypo threshold, compared in mg/dL. This runs
            // after the lower-target range check, so the value is already within 50–140 mg/dL.
            if (lower.ValueInMgdl() < _userSettings.BgTargetHypo.ValueInMgdl())
            {
                return ValidationResult.Invalid(ErrorResources.ErrorBgHypoGreaterThanBgLow);
            }

            if (!IsBgUpperTargetInRange(upper))
            {
                return ValidationResult.Invalid(
                    string.Format(
                        ErrorResources.ErrorBgNotInRange,
                        bgConverter.Convert(BolusAdvisorBoundaryValues.TimeBlockTargetRange.Upper.Min),
                        bgConverter.Convert(BolusAdvisorBoundaryValues.TimeBlockTargetRange.Upper.Max)));
            }

            // Equality is checked before ordering because IsLowerTargetUnderUpperTarget accepts
            // equal values. This way equal targets get their own message.
            if (AreBgTargetsEqual(lower, upper))
            {
                return ValidationResult.Invalid(AppResources.BgUpperRangeCannotBeEqualToLowerRange);
            }

            if (!IsLowerTargetUnderUpperTarget(lower, upper))
            {
                return ValidationResult.Invalid(AppResources.BgUpperRangeCannotBeLessThanLowerRange);
            }

            // The glucose and carb denominators are range-checked before the ratio checks, so the
            // divisors used there are at least 1 mg/dL and 1 g.
            if (!IsInsulinSensitivityBgInRange(insulinSensitivityBg))
            {
                return ValidationResult.Invalid(
                    string.Format(ErrorResources.ErrorInsulinSensNotInRange,
                        bgConverter.Convert(BolusAdvisorBoundaryValues.InsulinSensitivity.MinBg),
                        bgConverter.Convert(BolusAdvisorBoundaryValues.InsulinSensitivity.MaxBg)));
            }

            if (!IsCarbRatioCarbsInRange(carbRatioCarb))
            {
                return ValidationResult.Invalid(
                    string.Format(ErrorResources.ErrorCarbsNotInRange,
                        CarbConverter.ConvertToDisplay(BolusAdvisorBoundaryValues.CarbRatio.MinCarb, _userSettings.CarbUnit),
                        CarbConverter.ConvertToDisplay(BolusAdvisorBoundaryValues.CarbRatio.MaxCarb, _userSettings.CarbUnit)));
            }
            
            // The message builds the allowed ratios from the denominators rather than from the
            // computed ratio limits, shown in the user's carb unit.
            if (!IsCarbRatioInRange(carbRatioInsulin, carbRatioCarb))
            {
                return ValidationResult.Invalid(
                    string.Format(ErrorResources.ErrorCarbsRatioNotInRange,
                        string.Format("1{0}:{1}", AppResources.EntryInsulinUnits, CarbConverter.ConvertToDisplay(BolusAdvisorBoundaryValues.CarbRatio.MinDenominator, _userSettings.CarbUnit)),
                        string.Format("1{0}:{1}", AppResources.EntryInsulinUnits, CarbConverter.ConvertToDisplay(BolusAdvisorBoundaryValues.CarbRatio.MaxDenominator, _userSettings.CarbUnit))));
            }

            // The glucose denominators here are converted with ValueForUnit, not with the
            // BgToStringConverter used by the other glucose messages.
            if (!IsInsulinSensitivityInRange(insulinSensitivityInsulin, insulinSensitivityBg))
            {
                return ValidationResult.Invalid(
                    string.Format(ErrorResources.ErrorInsulinSensRatioNotInRange,
                        string.Format("1{0}:{1}", AppResources.EntryInsulinUnits, BolusAdvisorBoundaryValues.InsulinSensitivity.MinDenominator.ValueForUnit(_userSettings.BgUnit)),
                        string.Format("1{0}:{1}", AppResources.EntryInsulinUnits, BolusAdvisorBoundaryValues.InsulinSensitivity.MaxDenominator.ValueForUnit(_userSettings.BgUnit))));
            }

            return ValidationResult.Valid;
        }

        /// <summary>
        /// Returns true at the first null reference or dose without a value. A dose of zero counts
        /// as present here and is left to the range checks.
        /// </summary>
        private bool AreAnyFieldsEmpty(Bg lower, Bg upper, decimal? carbRatioInsulin, Carb carbRatioCarb, decimal? insulinSensitivityInsulin, Bg insulinSensitivityBg)
        {
            if (lower == null)
            {
                return true;
            }

            if (upper == null)
            {
                return true;
            }

            if (!carbRatioInsulin.HasValue)
            {
                return true;
            }

            if (carbRatioCarb == null)
            {
                return true;
            }

            if (!insulinSensitivityInsulin.HasValue)
            {
                return true;
            }

            if (insulinSensitivityBg == null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Divides the dose by the glucose value in mg/dL, so 2 units per 100 mg/dL gives 0.02 and
        /// passes. A dose that IsNullOrZero flags returns false before the division.
        /// </summary>
        private bool IsInsulinSensitivityInRange(decimal? insulin, Bg bg)
        {
            if (insulin.IsNullOrZero())
            {
                return false;
            }

            var ratio = insulin / bg.ValueInMgdl();
            return BolusAdvisorBoundaryValues.InsulinSensitivity.IsInRange(ratio.Value);
        }

        /// <summary>
        /// Works like IsInsulinSensitivityInRange but divides by grams. For example, 1 unit per 12
        /// g gives about 0.0833 and passes.
        /// </summary>
        private bool IsCarbRatioInRange(decimal? insulin, Carb carb)
        {
            if (insulin.IsNullOrZero())
            {
                return false;
            }

            var ratio = insulin / carb.ValueInGram();
            return BolusAdvisorBoundaryValues.CarbRatio.IsInRange(ratio.Value);
        }

        /// <summary>
        /// Accepts 1–240 g inclusive, with both sides converted to grams.
        /// </summary>
        private bool IsCarbRatioCarbsInRange(Carb carb)
        {
            if (carb.ValueInGram() < BolusAdvisorBoundaryValues.CarbRatio.MinCarb.ValueInGram())
            {
                return false;
            }

            if (carb.ValueInGram() > BolusAdvisorBoundaryValues.CarbRatio.MaxCarb.ValueInGram())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts 1–999 mg/dL inclusive.
        /// </summary>
        private bool IsInsulinSensitivityBgInRange(Bg bg)
        {
            if (bg.ValueInMgdl() < BolusAdvisorBoundaryValues.InsulinSensitivity.MinBg.ValueInMgdl())
            {
                return false;
            }

            if (bg.ValueInMgdl() > BolusAdvisorBoundaryValues.InsulinSensitivity.MaxBg.ValueInMgdl())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses &lt;= so equal targets pass here. IsValid relies on AreBgTargetsEqual running first
        /// to reject them.
        /// </summary>
        private bool IsLowerTargetUnderUpperTarget(Bg lower, Bg upper)
        {
            return lower.ValueInMgdl() <= upper.ValueInMgdl();
        }

        /// <summary>
        /// A null dose makes both lifted comparisons false and returns true, so callers must rule
        /// out null first, as IsValid does.
        /// </summary>
        private bool IsInsulinSensitivityInsulinInRange(decimal? insulin)
        {
            if (insulin < BolusAdvisorBoundaryValues.InsulinSensitivity.MinInsulin)
            {
                return false;
            }

            if (insulin > BolusAdvisorBoundaryValues.InsulinSensitivity.MaxInsulin)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares the two mg/dL values with the EqualTo extension instead of ==.
        /// </summary>
        private bool AreBgTargetsEqual(Bg lower, Bg upper)
        {
            return lower.ValueInMgdl().EqualTo(upper.ValueInMgdl());
        }

        /// <summary>
        /// Accepts 50–140 mg/dL inclusive.
        /// </summary>
        private bool IsBgLowerTargetInRange(Bg lower)
        {
            if (lower.ValueInMgdl() < BolusAdvisorBoundaryValues.TimeBlockTargetRange.Lower.Min.ValueInMgdl())
            {
                return false;
            }

            if (lower.ValueInMgdl() > BolusAdvisorBoundaryValues.TimeBlockTargetRange.Lower.Max.ValueInMgdl())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts 100–270 mg/dL inclusive.
        /// </summary>
        private bool IsBgUpperTargetInRange(Bg upper)
        {
            if (upper.ValueInMgdl() < BolusAdvisorBoundaryValues.TimeBlockTargetRange.Upper.Min.ValueInMgdl())
            {
                return false;
            }

            if (upper.ValueInMgdl() > BolusAdvisorBoundaryValues.TimeBlockTargetRange.Upper.Max.ValueInMgdl())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts 0.1–50.0 units inclusive. Like the insulin sensitivity check, it treats a null
        /// dose as in range.
        /// </summary>
        private bool IsCarbRatioInsulinInRange(decimal? insulin)
        {
            if (insulin < BolusAdvisorBoundaryValues.CarbRatio.MinInsulin)
            {
                return false;
            }

            if (insulin > BolusAdvisorBoundaryValues.CarbRatio.MaxInsulin)
            {
                return false;
            }

            return true;
        }
    }
}
