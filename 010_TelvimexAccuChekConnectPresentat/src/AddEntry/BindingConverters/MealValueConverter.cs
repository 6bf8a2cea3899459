/*
 * Produces the display text for a meal according to the kind of information it records. It gives a
 * size label from a lookup built once from picker items, a carb or calorie amount formatted in the
 * current display unit, or the fixed meal type's display string.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using System.Collections.Generic;
using System.Linq;

namespace Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters
{
    public class MealValueConverter
    {
        private readonly Dictionary<MealSize,string> _sizeValues;
        private readonly IDisplayUnits _displayUnits;

        public MealValueConverter(IDisplayUnits displayUnits, List<PickerItem<MealSize>> sizeValues)
        {
            _displayUnits = displayUnits;
            // ToDictionary throws if two picker items share a MealSize, so each size must appear
            // once.
            _sizeValues = sizeValues.ToDictionary(x => x.Value, x => x.Display);
        }

        public string Convert(Meal source)
        {
            if (source.Info == MealInfo.MealSize)
            {
                // Throws KeyNotFoundException when the meal's size was not among the picker items.
                return _sizeValues[source.Size];
            }
            if (source.Info == MealInfo.Carbs)
            {
                return CarbConverter.ConvertToDisplay(source.CarbAmount, _displayUnits.CarbUnit);
            }
            if (source.Info == MealInfo.Calories)
            {
                return CalorieConverter.ConvertToDisplay(source.CalorieAmount, _displayUnits.CalorieUnit);
            }
            if (source.Info == MealInfo.FixedMeal)
            {
                return source.FixedMealType.DisplayString();
            }

            // Any other info kind gives null.
            return null;
        }
    }
}
