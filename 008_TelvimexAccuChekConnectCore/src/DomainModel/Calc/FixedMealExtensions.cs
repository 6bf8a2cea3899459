using System.Collections.Generic;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Calc
{
    /// <summary>
    /// Extension methods for the FixedMeal enum class.
    /// </summary>
    public static class FixedMealExtensions
    {
        #region Private Static Member

        /// <summary>
        /// Only these five meals have a display string. DisplayString throws KeyNotFoundException
        /// for any other FixedMeal value.
        /// </summary>
        private static readonly Dictionary<FixedMeal, string> FixedMealDisplayStrings = new Dictionary<FixedMeal, string>
        {
            {FixedMeal.NoMeal, AppResources.MealSizeNone},
            {FixedMeal.Breakfast, AppResources.Breakfast},
            {FixedMeal.Lunch, AppResources.Lunch},
            {FixedMeal.Dinner, AppResources.Dinner},
            {FixedMeal.Snack, AppResources.Snack}
        };

        #endregion

        #region Public Extension Methods

        /// <summary>
        /// Returns the fixed meal as a display string.
        /// </summary>
        /// <param name="fixedMeal">Fixed meal instance.</param>
        /// <returns>Displays fixed meal as a string.</returns>
        public static string DisplayString(this FixedMeal fixedMeal)
        {
            return FixedMealDisplayStrings[fixedMeal];
        }

        /// <summary>
        /// Gets the fixed meal insulin dose as a string.
        /// </summary>
        /// <param name="value">Insulin dose value.</param>
        /// <param name="units">Insulin dose units. This is only used when a non-null value is specified.</param>
        /// <returns>Insulin dose formatted as a string.</returns>
        public static string DisplayDose(double? value, string units = null)
        {
            var doseString = string.Empty;
            if (value != null)
            {
                // One decimal place is always shown: 2 gives "2.0", and with units "U" it gives
                // "2.0 U".
                doseString = units == null ? $"{value:0.0}" : $"{value:0.0} {units}";
            }
            // A null dose gives an empty string, and the units are ignored.
            return doseString;
        }

        /// <summary>
        /// Gets the BG event related with the specified fixed meal.
        /// </summary>
        /// <param name="fixedMeal">Fixed meal instance.</param>
        /// <returns>BG event for the specified fixed meal.</returns>
        public static BgEvent CorrespondingBgEvent(this FixedMeal fixedMeal)
        {
            // NoMeal and any unlisted meal map to BgEvent.None.
            switch (fixedMeal)
            {
                case FixedMeal.Breakfast:
                    return BgEvent.BreakfastBefore;
                case FixedMeal.Lunch:
                    return BgEvent.LunchBefore;
                case FixedMeal.Dinner:
                    return BgEvent.DinnerBefore;
                case FixedMeal.Snack:
                    return BgEvent.SnackBefore;
                default:
                    return BgEvent.None;
            }
        }

        #endregion Public Extension Methods
    }
}
