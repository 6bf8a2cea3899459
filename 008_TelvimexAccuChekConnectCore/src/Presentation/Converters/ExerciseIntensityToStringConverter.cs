/*
 * Maps an exercise intensity, NONE through HIGH, to localized text from the app resources.
 * IntensityType is nested in Exercise and is reached through the using static directive. Any other
 * value throws ArgumentOutOfRangeException.
 */
using System;
using static Telvimex.AccuChekConnect.Core.DomainModel.Exercise;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Core.Presentation.Converters
{
    public static class ExerciseIntensityToStringConverter
    {
        public static string Convert(IntensityType value)
        {
            switch (value)
            {
                case IntensityType.NONE:
                    return AppResources.ExerciseIntensity_NONE;
                case IntensityType.LOW:
                    return AppResources.ExerciseIntensity_LOW;
                case IntensityType.MEDIUM:
                    return AppResources.ExerciseIntensity_MEDIUM;
                case IntensityType.HIGH:
                    return AppResources.ExerciseIntensity_HIGH;
                default:
                    throw new ArgumentOutOfRangeException("Unknown intensity: " + value);
            }
        }
    }
}
