/*
 * Maps a blood glucose unit to its localized label from the unit resources; any value without a
 * case, such as an integer cast to the enum, throws ArgumentOutOfRangeException, so a unit added
 * to the enum needs a matching case here.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Localization.Units;

namespace Telvimex.AccuChekConnect.Core.Presentation.Converters
{
    public static class BloodGlucoseUnitToStringConverter
    {
        public static string Convert(BloodGlucoseUnit value)
        {
            switch (value)
            {
                case BloodGlucoseUnit.Mgdl:
                    return UnitResources.BgUnits_Mgdl;
                case BloodGlucoseUnit.Mmoll:
                    return UnitResources.BgUnits_Mmoll;
                default:
                    throw new ArgumentOutOfRangeException("Unknown unit: " + value);
            }
        }
    }
}
