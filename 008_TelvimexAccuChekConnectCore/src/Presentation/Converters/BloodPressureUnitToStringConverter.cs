/*
 * Maps a blood pressure unit to its localized kPa or mmHg label from the unit resources; any other
 * value throws ArgumentOutOfRangeException, so a new unit needs a case here as well as in
 * BloodPressureConverter.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Localization.Units;

namespace Telvimex.AccuChekConnect.Core.Presentation.Converters
{
    public static class BloodPressureUnitToStringConverter
    {
        public static string Convert(BloodPressureUnit value)
        {
            switch (value)
            {
                case BloodPressureUnit.Kpa:
                    return UnitResources.BloodPressureUnits_kPa;
                case BloodPressureUnit.Mmhg:
                    return UnitResources.BloodPressureUnits_mmHg;
                default:
                    throw new ArgumentOutOfRangeException("Unknown unit: " + value);
            }
        }
    }
}
