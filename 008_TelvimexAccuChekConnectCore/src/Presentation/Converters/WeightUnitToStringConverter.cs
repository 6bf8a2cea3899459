/*
 * Maps a weight unit to its localized label; Lbs uses the pounds resource. Any other value throws
 * ArgumentOutOfRangeException, so a new unit needs a case here.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Localization.Units;

namespace Telvimex.AccuChekConnect.Core.Presentation.Converters
{
    public static class WeightUnitToStringConverter
    {
        public static string Convert(WeightUnit value)
        {
            switch (value)
            {
                case WeightUnit.Kg:
                    return UnitResources.WeightUnits_Kg;

                case WeightUnit.Lbs:
                    return UnitResources.WeightUnits_Pounds;

                default:
                    throw new ArgumentOutOfRangeException("Unknown weight unit: " + value);
            }
        }
    }
}
