/*
 * Maps an energy level, from None through Five, to its full localized name from the app resources.
 * Any value outside those six, such as a cast integer, throws ArgumentOutOfRangeException.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Core.Presentation.Converters
{
    public static class EnergyLevelToFullNameConverter
    {
        public static string Convert(EnergyLevelType energyLevel)
        {
            switch (energyLevel)
            {
                // None has its own resource text, so it shows as a named level rather than as an
                // empty string.
                case EnergyLevelType.None:
                    return AppResources.EnergyLevelType_None_FullName;
                case EnergyLevelType.One:
                    return AppResources.EnergyLevelType_One_FullName;
                case EnergyLevelType.Two:
                    return AppResources.EnergyLevelType_Two_FullName;
                case EnergyLevelType.Three:
                    return AppResources.EnergyLevelType_Three_FullName;
                case EnergyLevelType.Four:
                    return AppResources.EnergyLevelType_Four_FullName;
                case EnergyLevelType.Five:
                    return AppResources.EnergyLevelType_Five_FullName;
                default:
                    throw new ArgumentOutOfRangeException("Unknown energy level: " + energyLevel);
            }
        }
    }
}
