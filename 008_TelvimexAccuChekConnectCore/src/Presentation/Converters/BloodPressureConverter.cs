/*
 * Turns a blood pressure value into a rounded decimal or string in kPa or mmHg. The instance
 * methods take the unit from the injected display settings and delegate to the static overloads,
 * which do the work. ConvertToDisplay rounds first through ConvertToDecimal, then formats with the
 * current UI culture.
 */
using System;
using System.Globalization;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;

namespace Telvimex.AccuChekConnect.Core.Presentation.Converters
{
    public class BloodPressureConverter
    {
        /// <summary>
        /// kPa keeps one decimal place and mmHg none, with midpoints rounded away from zero, so
        /// 12.25 kPa shows as 12.3 and 120.5 mmHg as 121.
        /// </summary>
        private const int KpaDigits = 1;
        private const int MmHgDigits = 0;
        private readonly IDisplayUnits _units;

        public BloodPressureConverter(IDisplayUnits units)
        {
            _units = units;
        }

        public string ConvertToDisplay(Bp bp)
        {
            return ConvertToDisplay(bp, _units.BloodPressureUnit);
        }

        public static string ConvertToDisplay(Bp bp, BloodPressureUnit displayUnit)
        {
            if (bp == null)
            {
                // A null reading gives null here, not an empty string as in the glucose converter.
                return null;
            }

            var decimalValue = ConvertToDecimal(bp, displayUnit);
            return decimalValue.ToString(CultureInfo.CurrentUICulture);
        }

        public decimal ConvertToDecimal(Bp bp)
        {
            return ConvertToDecimal(bp, _units.BloodPressureUnit);
        }

        /// <summary>
        /// bp must not be null here; only ConvertToDisplay guards against null. Any unit without a
        /// case throws with the parameter name and value attached.
        /// </summary>
        public static decimal ConvertToDecimal(Bp bp, BloodPressureUnit currentUnit)
        {
            switch (currentUnit)
            {
                case BloodPressureUnit.Kpa:
                    return System.Math.Round(bp.ValueInKpa(), KpaDigits, MidpointRounding.AwayFromZero);
                case BloodPressureUnit.Mmhg:
                    return System.Math.Round(bp.ValueInMmHg(), MmHgDigits, MidpointRounding.AwayFromZero);
                default:
                    throw new ArgumentOutOfRangeException("currentUnit", currentUnit, "The BloodPressureUnit is invalid");
            }
        }
    }
}
