/*
 * Builds localized error texts for values that fall outside their allowed range, and for blood
 * pressure pairs that are incomplete or inverted. Each GetInvalidRangeString fills one resource
 * message with the minimum and maximum, after the converter for that kind of value renders each
 * limit in the given unit. The limits are passed as typed values, not numbers, so the same pair
 * reads correctly whichever unit the user has chosen.
 */
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Localization.Errors;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Validation
{
    /// <summary>
    /// Range error texts: the message takes the minimum as {0} and the maximum as {1}, both shown
    /// in the user's unit.
    /// </summary>
    public static class BgRangeValidationError
    {
        /// <summary>
        /// The same Bg limits give different text for Mgdl and Mmoll, because only the display
        /// conversion depends on the unit.
        /// </summary>
        public static string GetInvalidRangeString(BloodGlucoseUnit unit, Bg min, Bg max)
        {
            return string.Format(ErrorResources.ErrorBgNotInRange,
                BgToStringConverter.ConvertToDisplay(min, unit), BgToStringConverter.ConvertToDisplay(max, unit));
        }
    }

    public static class CarbValidationError
    {
        /// <summary>
        /// The limits are shown in the carb unit passed in, which may be an exchange unit rather
        /// than grams.
        /// </summary>
        public static string GetInvalidRangeString(CarbUnit unit, Carb min, Carb max)
        {
            return string.Format(ErrorResources.ErrorCarbsNotInRange,
                CarbConverter.ConvertToDisplay(min, unit), CarbConverter.ConvertToDisplay(max, unit));
        }
    }

    public static class CalorieValidationErrror
    {
        public static string GetInvalidRangeString(CalorieUnit unit, Calorie min, Calorie max)
        {
            return string.Format(ErrorResources.ErrorCaloriesNotInRange,
                CalorieConverter.ConvertToDisplay(min, unit), CalorieConverter.ConvertToDisplay(max, unit));
        }
    }

    public static class WeightValidationError
    {
        public static string GetInvalidRangeString(WeightUnit unit, Weight min, Weight max)
        {
            return string.Format(ErrorResources.ErrorWeightNotInRange,
                WeightConverter.ConvertToDisplay(min, unit), WeightConverter.ConvertToDisplay(max, unit));
        }
    }

    public static class BloodPressureValidationError
    {
        /// <summary>
        /// Both limits are rendered by BloodPressureConverter in the given unit, Mmhg or Kpa.
        /// </summary>
        public static string GetInvalidRangeString(BloodPressureUnit unit, Bp min, Bp max)
        {
            return string.Format(ErrorResources.ErrorBpNotInRange,
                BloodPressureConverter.ConvertToDisplay(min, unit), BloodPressureConverter.ConvertToDisplay(max, unit));
        }

        /// <summary>
        /// No unit is needed, because the text contains no numbers to format.
        /// </summary>
        public static string GetBothBpValuesMustBePresentString()
        {
            return ErrorResources.ErrorBpRequireBoth;
        }

        /// <summary>
        /// This is also a fixed resource text with no numbers to format.
        /// </summary>
        public static string GetSystolicMustBeHigherThanDiastolicString()
        {
            return ErrorResources.ErrorSystolicGreaterThanDiastolic;
        }
    }
}
