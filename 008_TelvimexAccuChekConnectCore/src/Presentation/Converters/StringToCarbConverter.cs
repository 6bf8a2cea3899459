/*
 * Parses user text into a Carb, either in the carb unit from the injected display settings or in a
 * unit given by the caller.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;

namespace Telvimex.AccuChekConnect.Core.Presentation.Converters
{
    public class StringToCarbConverter
    {
        private readonly IDisplayUnits _displayUnits;

        public StringToCarbConverter(IDisplayUnits displayUnits)
        {
            _displayUnits = displayUnits;
        }

        public Carb Convert(string text)
        {
            return Convert(text, _displayUnits.CarbUnit);
        }

        public static Carb Convert(string text, CarbUnit unit)
        {
            decimal number;
            // TryParse reads the text with the current culture's number format; null, empty or
            // unparsable text yields null instead of an exception.
            return decimal.TryParse(text, out number) ? new Carb(number, unit) : null;
        }
    }
}
