/*
 * Maps a calorie unit to its localized label, Cal or Kcal, from the unit resources; any other
 * value throws ArgumentOutOfRangeException, so a new unit needs a case here.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Localization.Units;

namespace Telvimex.AccuChekConnect.Core.Presentation.Converters
{
    public static class CalorieUnitToStringConverter
    {
        public static string Convert(CalorieUnit value)
        {
            switch (value)
            {
                case CalorieUnit.Calorie:
                    return UnitResources.CalorieUnits_Cal;
                case CalorieUnit.Kcal:
                    return UnitResources.CalorieUnits_Kcal;
                default:
                    throw new ArgumentOutOfRangeException("Unknown unit: " + value);
            }
        }
    }
}
