/*
 * Describes an exercise entry as a type, an optional duration and an intensity, and supplies
 * validators that pair each check with a lazily built error message. Only the three marked
 * properties are serialized. The empty state is type None, no duration and intensity NONE, which
 * HasValue reports as false.
 */
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core.DomainModel.Validation;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Localization.Errors;
namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    [JsonObject(MemberSerialization.OptIn)]
    public class Exercise
    {
        private const int MinExerciseDuration = 5;
        private const int MaxExerciseDuration = 360;

        public enum IntensityType
        {
            NONE,
            LOW,
            MEDIUM,
            HIGH
        }

        public static Exercise Default
        {
            get
            {
                return new Exercise {
                 Type = ExerciseType.None, Intensity = IntensityType.NONE, Duration = null
                };
            }
        }

        [JsonProperty]
        public ExerciseType Type { get; set; }
        [JsonProperty]
        public int? Duration { get; set; }
        [JsonProperty]
        public IntensityType Intensity { get; set; }

        public bool HasValue
        {
            // The type is compared by title because None builds a fresh instance on each access,
            // so a reference comparison would never match.
            get { return Type.Title != ExerciseType.None.Title || Duration != null || Intensity != IntensityType.NONE; }
        }

        /// <summary>
        /// Returns a copy instead of mutating, so the original exercise keeps its type.
        /// </summary>
        public Exercise WithType(ExerciseType newType)
        {
            return new Exercise
            {
                Duration = Duration,
                Intensity = Intensity,
                Type = newType
            };
        }

        public static ValidatorPair<Exercise>[] Validators
        {
            get { return new[]
            {
                new ValidatorPair<Exercise> (DurationRangeValid, () => string.Format(ErrorResources.ErrorExerciseDurationNotInRange, MinExerciseDuration, MaxExerciseDuration)),
                new ValidatorPair<Exercise> (ExerciseTypeSelected, () => ErrorResources.ErrorEntryNoExerciseType)
            }; }
        }

        /// <summary>
        /// A missing duration passes; otherwise it must be 5 through 360 inclusive, so 4 fails and
        /// 360 passes.
        /// </summary>
        private static bool DurationRangeValid(Exercise arg)
        {
            return !arg.Duration.HasValue || (arg.Duration >= MinExerciseDuration && arg.Duration <= MaxExerciseDuration);
        }

        /// <summary>
        /// Fails only when no type is chosen but a duration or intensity was entered; a wholly
        /// empty exercise passes.
        /// </summary>
        private static bool ExerciseTypeSelected(Exercise arg)
        {

            if (arg.Type.Title != ExerciseType.None.Title) return true;
            if (arg.Duration.HasValue) return false;
            if (arg.Intensity != IntensityType.NONE) return false;
            return true;
        }
    }
}
