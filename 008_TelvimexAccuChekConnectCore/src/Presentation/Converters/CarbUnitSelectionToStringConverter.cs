/*
 * Maps each carb unit to its localized name for choosing a unit. Unlike the display-label mapping,
 * each CE variant has its own resource here, so the three appear as distinct entries. Any value
 * without a case throws ArgumentOutOfRangeException.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Localization.Units;

namespace Telvimex.AccuChekConnect.Core.Presentation.Converters
{
    public static class CarbUnitSelectionToStringConverter
    {
        public static string Convert(CarbUnit value)
        {
            // The nine cases match the nine units CarbConverter handles; a unit added to the enum
            // needs a case in both, or this throws.
            switch (value)
            {
                case CarbUnit.Grams:
                    return UnitResources.CarbUnits_Grams;
                case CarbUnit.BE:
                    return UnitResources.CarbUnits_BE;
                case CarbUnit.BW:
                    return UnitResources.CarbUnits_BW;
                case CarbUnit.CB:
                    return UnitResources.CarbUnits_CB;
                case CarbUnit.CE_112:
                    return UnitResources.CarbUnits_CE_112;
                case CarbUnit.CE_115:
                    return UnitResources.CarbUnits_CE_115;
                case CarbUnit.CE_120:
                    return UnitResources.CarbUnits_CE_120;
                case CarbUnit.KE:
                    return UnitResources.CarbUnits_KE;
                case CarbUnit.PTGL:
                    return UnitResources.CarbUnits_PTGL;
                default:
                    throw new ArgumentOutOfRangeException("Unknown carb unit: " + value);
            }
        }
    }
}
