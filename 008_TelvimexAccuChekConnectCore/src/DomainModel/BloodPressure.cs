/*
 * Holds a systolic and diastolic pair with change notification and supplies three validators, each
 * paired with a message factory. Validation compares values in kPa. A half-filled pair fails only
 * the both-present check, because the range and ordering checks pass whenever the pair is
 * incomplete.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel.Validation;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    public class BloodPressure : PropertyChangedBase
    {
        Bp _systolic;
        Bp _diastolic;

        /// <summary>
        /// True only when both readings are set.
        /// </summary>
        public bool HasValue
        {
            get { return (_systolic != null && _diastolic != null); }
        }

        public Bp Systolic
        {
            get { return _systolic; }
            set
            {
                RaiseAndSetIfChanged(ref _systolic, value);
            }
        }   

        public Bp Diastolic
        {
            get { return _diastolic; }
            set
            {
                RaiseAndSetIfChanged(ref _diastolic, value);
            }
        }   

        /// <summary>
        /// Yields the validators in order: range, then presence, then ordering. The messages are
        /// lambdas, so the display unit is read only when a message is requested.
        /// </summary>
        public static IEnumerable<ValidatorPair<BloodPressure>> GetValidations(IDisplayUnits displayUnits)
        {
            yield return new ValidatorPair<BloodPressure>(ValidateRange, 
                () => BloodPressureValidationError.GetInvalidRangeString(displayUnits.BloodPressureUnit, Bp.Min, Bp.Max));

            yield return new ValidatorPair<BloodPressure>(ValidateBothPresent, 
                () => BloodPressureValidationError.GetBothBpValuesMustBePresentString());

            yield return new ValidatorPair<BloodPressure>(ValidateCorrectRelativeValues, 
                () => BloodPressureValidationError.GetSystolicMustBeHigherThanDiastolicString());
        }

        static bool ValidateCorrectRelativeValues(BloodPressure bp)
        {
            if (bp == null || !bp.HasValue)
            {
                return true;
            }

            // The comparison is strict, so equal values such as 120 over 120 fail.
            return bp.Systolic.ValueInKpa() > bp.Diastolic.ValueInKpa();
        }

        static bool ValidateBothPresent(BloodPressure bp)
        {
            if (bp == null)
            {
                return true;
            }

            // Passes when both are null or both are set.
            return (bp.Diastolic == null) == (bp.Systolic == null);
        }

        static bool ValidateRange(BloodPressure bp)
        {
            if (bp == null || !bp.HasValue)
            {
                return true;
            }

            // Both readings must lie inclusively within 6 to 40 kPa, which is about 45 to 300
            // mmHg.
            return Bp.Min.ValueInKpa() <= bp.Diastolic.ValueInKpa() && bp.Diastolic.ValueInKpa() <= Bp.Max.ValueInKpa() &&
                   Bp.Min.ValueInKpa() <= bp.Systolic.ValueInKpa() && bp.Systolic.ValueInKpa() <= Bp.Max.ValueInKpa();
        }
    }
}
