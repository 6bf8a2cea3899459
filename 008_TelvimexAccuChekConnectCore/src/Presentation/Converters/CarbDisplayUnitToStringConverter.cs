/*
 * Maps each carb unit to the short localized label shown beside an amount. The three CE variants
 * share one resource, so the label alone cannot tell them apart, while
 * CarbUnitSelectionToStringConverter gives each its own name. Any value without a case throws
 * ArgumentOutOfRangeException.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Localization.Units;

namespace Telvimex.AccuChekConnect.Core.Presentation.Converters
{
    public static class CarbDisplayUnitToStringConverter
    {
        public static string Convert(CarbUnit value)
        {
            switch (value)
            {
                case CarbUnit.BE:
                    return UnitResources.CarbDisplayUnits_BE;
                case CarbUnit.BW:
                    return UnitResources.CarbDisplayUnits_BW;
                case CarbUnit.CB:
                    return UnitResources.CarbDisplayUnits_CB;
                // CE_112, CE_115 and CE_120 all return the same resource, so editing that text
                // changes the label for all three at once.
                case CarbUnit.CE_112:
                    return UnitResources.CarbDisplayUnits_CE;
                case CarbUnit.CE_115:
                    return UnitResources.CarbDisplayUnits_CE;
                case CarbUnit.CE_120:
                    return UnitResources.CarbDisplayUnits_CE;
                case CarbUnit.Grams:
                    return UnitResources.CarbDisplayUnits_Grams;
                case CarbUnit.KE:
                    return UnitResources.CarbDisplayUnits_KE;
                case CarbUnit.PTGL:
                    return UnitResources.CarbDisplayUnits_PTGL;
                default:
                    throw new ArgumentOutOfRangeException("Unknown unit: " + value);
            }
        }
    }
}
