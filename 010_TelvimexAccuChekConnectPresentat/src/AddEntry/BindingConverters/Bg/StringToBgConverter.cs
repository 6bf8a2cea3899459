/*
 * Parses text into a blood glucose reading. The static overload takes the unit from the caller,
 * and the instance overload uses the current display bG unit.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters.Bg
{
    public class StringToBgConverter
    {
        private readonly IDisplayUnits _displayUnits;
       
        public StringToBgConverter(IDisplayUnits userSettings)
        {
            _displayUnits = userSettings;
        }

        public static Core.DomainModel.Bg Convert(string text, BloodGlucoseUnit unit)
        {
            // Null, empty or a lone decimal separator give null and so no reading. Other
            // non-numeric text makes ToDecimal throw rather than return null.
            var decimalValue = StringToNullableTypeConverter.ToDecimal(text);

            return decimalValue == null ? null : new Core.DomainModel.Bg(decimalValue.Value, unit);
        }

        public Core.DomainModel.Bg Convert(string text)
        {
            return Convert(text, _displayUnits.BgUnit);
        }
    }
}
