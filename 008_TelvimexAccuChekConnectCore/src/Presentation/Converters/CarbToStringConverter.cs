/*
 * Formats a Carb as text in the carb unit currently held by the injected display settings,
 * delegating to CarbConverter.ConvertToDisplay, so a null Carb yields null.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Core.Presentation.Converters
{
    public class CarbToStringConverter
    {
        private readonly IDisplayUnits _displayUnits;

        public CarbToStringConverter(IDisplayUnits displayUnits)
        {
            _displayUnits = displayUnits;
        }

        public string Convert(Carb value)
        {
            return CarbConverter.ConvertToDisplay(value, _displayUnits.CarbUnit);
        }
    }
}
