/*
 * Maps a meal size to localized text from the app resources. NotSpecified and None are separate
 * values with separate resources. Any other value throws ArgumentOutOfRangeException naming the
 * mealSize parameter.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Core.Presentation.Converters
{
    public static class MealSizeToStringConverter
    {
        public static string Convert(MealSize mealSize)
        {
            switch (mealSize)
            {
                case MealSize.NotSpecified:
                    return AppResources.MealSizeNotSpecified;
                case MealSize.None:
                    return AppResources.MealSizeNone;
                case MealSize.Small:
                    return AppResources.MealSizeSmall;
                case MealSize.Medium:
                    return AppResources.MealSizeMedium;
                case MealSize.Large:
                    return AppResources.MealSizeLarge;
                default:
                    throw new ArgumentOutOfRangeException("mealSize", "Unknown meal size: " + mealSize);
            }
        }
    }
}
