/*
 * Formats a blood glucose value as text in a chosen unit, using the current culture's number
 * format. The instance Convert reads the unit from the injected display settings on every call, so
 * a changed setting applies to the next conversion; the static ConvertToDisplay takes the unit
 * explicitly.
 */
using System;
using System.Globalization;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;

namespace Telvimex.AccuChekConnect.Core.Presentation.Converters
{
    public class BgToStringConverter
    {
        private readonly IDisplayUnits _displayUnits;

        public BgToStringConverter(IDisplayUnits displayUnits)
        {
            _displayUnits = displayUnits;
        }

        public string Convert(Bg value)
        {
            return ConvertToDisplay(value, _displayUnits.BgUnit);
        }

        public static string ConvertToDisplay(Bg value, BloodGlucoseUnit displayUnit)
        {
            // A null value yields an empty string rather than null, so callers can bind the result
            // directly.
            if (value == null)
            {
                return string.Empty;
            }

            switch (displayUnit)
            {
                case BloodGlucoseUnit.Mgdl:
                    return value.ValueInMgdl().ToString(CultureInfo.CurrentCulture);
                case BloodGlucoseUnit.Mmoll:
                    return value.ValueInMmoll().ToString(CultureInfo.CurrentCulture);
                default:
                    throw new Exception("Unrecognized bG unit in use: " + displayUnit);
            }
        }
    }
}
