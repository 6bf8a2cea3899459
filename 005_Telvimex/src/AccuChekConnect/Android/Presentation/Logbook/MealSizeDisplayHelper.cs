/*
 * Maps a meal size to its logbook drawable: Large, Medium and Small get the icons ending 4, 3 and
 * 1, and every other value falls through to the icon ending 0.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Android.Presentation.Logbook
{
	public static class MealSizeDisplayHelper
	{

		public static int GetMealSizeImageId(MealSize mealSize)
		{
			switch (mealSize)
			{
				case MealSize.Large:
					return Resource.Drawable.ic_logbook_meal_size_4;
				case MealSize.Medium:
					return Resource.Drawable.ic_logbook_meal_size_3;
				case MealSize.Small:
					return Resource.Drawable.ic_logbook_meal_size_1;
				case MealSize.NotSpecified:
				// NotSpecified and any value without a case get the size-0 icon.
				default:
					return Resource.Drawable.ic_logbook_meal_size_0;
			}
		}
	}
}
