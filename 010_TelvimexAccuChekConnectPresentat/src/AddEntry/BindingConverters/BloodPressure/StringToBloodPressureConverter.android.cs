using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;

namespace Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters.BloodPressure
{
    /// <summary>
    /// Converts the value of a Blood Pressure <see cref="IHasEditText.EditText"/>
    /// to a Blood Pressure object of a specified unit.
    /// </summary>
    public class StringToBloodPressureConverter
    {
        readonly IDisplayUnits _displayUnits;

        public StringToBloodPressureConverter(IDisplayUnits displayUnits)
        {
            _displayUnits = displayUnits;
        }

        /// <summary>
        /// Uses the unit the user has chosen for display at the time of the call.
        /// </summary>
        public Bp ConvertToBp(string value)
        {
            return ConvertToBp(value, _displayUnits.BloodPressureUnit);
        }

        /// <summary>
        /// Parses with the current thread culture, so the decimal separator follows the device
        /// locale; "120" gives a Bp of 120 in the given unit.
        /// </summary>
        public static Bp ConvertToBp(string value,
                                        BloodPressureUnit displayUnit)
        {
            decimal cleanValue;
            // Empty, null or non-numeric text fails TryParse, so callers get null rather than an
            // exception and must handle it.
            if (!decimal.TryParse(value, out cleanValue))
            {
                return null;
            }
            return new Bp(cleanValue, displayUnit);
        }
    }
}
