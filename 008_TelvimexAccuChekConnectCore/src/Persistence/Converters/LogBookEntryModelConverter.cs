/*
 * Maps log book entries in both directions between the domain LogBookEntry and the flat
 * LogBookEntryDbItem row. On write, each measured value is stored in one fixed unit: mg/dL for
 * glucose, grams for carbs, kPa for blood pressure and kg for weight. Enums are written as their
 * names, and "nothing" values become null. On read, those names are parsed back with Enum.Parse,
 * the numbers are wrapped again in the same fixed units, and private helpers rebuild the meal,
 * exercise and insulin parts. The insulin catalogue and display units from the constructor are
 * used only on the read path.
 */
namespace Telvimex.AccuChekConnect.Core.Persistence.Converters
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using DomainModel;
    using DomainModel.Calc;
    using DomainModel.Units;

    using PclSupport;

    using Model;

    /// <summary>
    ///  Provides methods for transferring data between log book entries and their database representation.
    /// </summary>
    public class LogBookEntryModelConverter
    {
        /// <summary>
        /// Used only by ConvertToInsulinDomainModel to turn a stored insulin id back into an
        /// InsulinType.
        /// </summary>
        private readonly Insulins _insulins;
        /// <summary>
        /// Handed to every LogBookEntry built on read. The stored glucose is mg/dL whatever this
        /// setting is, because the write side always takes RawValueInMgdl.
        /// </summary>
        private readonly IDisplayUnits _displayUnits;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogBookEntryModelConverter" /> class. 
        /// </summary>
        /// <param name="insulins">Insulin information</param>
        /// <param name="displayUnits">Glucose display unit</param>
        public LogBookEntryModelConverter(Insulins insulins, IDisplayUnits displayUnits)
        {
            _insulins = insulins;
            _displayUnits = displayUnits;
        }

        /// <summary>
        /// Converts the given domain model object to an equivalent database representation
        /// </summary>
        /// <param name="item">Domain model object</param>
        /// <returns>Equivalent model for persistence layer</returns>
        [SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2101:MethodMustNotContainMoreLinesThan", Justification = "No time for refactoring")]
        public LogBookEntryDbItem ConvertToPersistenceModel(LogBookEntry item)
        {
            // Every optional value gets a null column when absent, so the read side can tell
            // "none" from a value. The three insulin columns are filled together or left null
            // together, keyed on Dose.HasValue. For example, an entry with no dose stores null id,
            // slot and dose, and on read it comes back as InsulinDose.Empty. Only the exercise
            // title is stored, not its Created time. Enum columns hold ToString names so that
            // Enum.Parse can reverse them.
            return new LogBookEntryDbItem
                       {
                           Id = item.Id,

                           // ONLY STORE VALUES IN MGDL!!!
                           BloodGlucose = item.BgValue.HasBgValue ? item.BgValue.DomainValue.RawValueInMgdl() : (decimal?)null,
                           BloodGlucoseEvent = item.BgEventValue.ToString(),

                           Timestamp = item.Timestamp.TimeInMillisSinceJan1970,
                           TimeZoneId = item.TimeZone.Id,

                           MealInfo = item.Meal.Info.ToString(),
                           MealSize = ConvertMealSizeToPersistenceModel(item.Meal),
                           FixedMealType = ConvertFixedMealTypeToPersistenceModel(item.Meal),

                           // ONLY STORE VALUES IN GRAM!!!
                           CarbAmount = item.Meal.IsCarb && item.Meal.CarbAmount != null ? item.Meal.CarbAmount.ValueInGram() : (decimal?)null,
                           CalorieAmount = item.Meal.IsCalorie && item.Meal.CalorieAmount != null ? item.Meal.CalorieAmount.Value() : (decimal?)null,

                           // ONLY STORE VALUES IN kPa!!!
                           Systolic = item.BloodPressure.Systolic != null ? item.BloodPressure.Systolic.ValueInKpa() : (decimal?)null,
                           Diastolic = item.BloodPressure.Diastolic != null ? item.BloodPressure.Diastolic.ValueInKpa() : (decimal?)null,

                           // ONLY STORE VALUES IN kG!!!
                           Weight = item.Weight != null ? item.Weight.ValueInKg() : (decimal?)null,

                           EnergyLevel = item.EnergyLevelType == EnergyLevelType.None ? null : item.EnergyLevelType.ToString(),

                           ExerciseType = item.Exercise.Type.Title == ExerciseType.None.Title ? null : item.Exercise.Type.Title,
                           ExerciseDuration = item.Exercise.Duration,
                           ExerciseIntensity = item.Exercise.Intensity == Exercise.IntensityType.NONE ? null : item.Exercise.Intensity.ToString(),

                           InsulinId = item.Insulin.Dose.HasValue ? item.Insulin.Type.Id : (int?)null,
                           InsulinSlotId = item.Insulin.Dose.HasValue ? item.Insulin.SlotId.ToString() : null,
                           InsulinDose = item.Insulin.Dose.HasValue ? item.Insulin.Dose : (decimal?)null,

                           Uuid = item.Uuid,

                           ValidForRecommendation = item.ValidForRecommendation,
                           Verified = item.Verified,
                           AdvisorEligible = item.AdvisorEligible,
                           DayId = item.DayId,

                           StructuredTestType = item.StructuredTestType.ToString()
                       };
        }

        /// <summary>
        /// Converts a given model representing a log book entry as defined by the persistence layer into its equivalent
        /// domain model representation.
        /// </summary>
        /// <param name="dbItem">Database representation of a log book entry</param>
        /// <returns>Domain model representation of the log book entry.</returns>
        public LogBookEntry ConvertToDomainModel(LogBookEntryDbItem dbItem)
        {
            // A null row yields a null entry instead of an exception, so callers reading a missing
            // row must check for null.
            if (dbItem == null)
            {
                return null;
            }

            // BloodGlucoseEvent, MealInfo and StructuredTestType go through Enum.Parse, which
            // throws if the column is null or holds a name that is not a member. These columns
            // must therefore hold names written by ConvertToPersistenceModel. A null EnergyLevel
            // maps back to None. BgValue has no new, so its nested initializer sets DomainValue on
            // the instance the LogBookEntry constructor already created rather than replacing it.
            return new LogBookEntry(_displayUnits)
                       {
                           Id = dbItem.Id,

                           BgEventValue = (BgEvent)Enum.Parse(typeof(BgEvent), dbItem.BloodGlucoseEvent),

                           Timestamp = new DateTimeWrapper(dbItem.Timestamp),
                           TimeZone = new TimeZoneId(dbItem.TimeZoneId),

                           Meal = ConvertMealToDomainModel(dbItem),

                           BloodPressure = new BloodPressure
                                               {
                                                   Systolic = dbItem.Systolic.HasValue ? new Bp(dbItem.Systolic.Value, BloodPressureUnit.Kpa) : null,
                                                   Diastolic = dbItem.Diastolic.HasValue ? new Bp(dbItem.Diastolic.Value, BloodPressureUnit.Kpa) : null
                                               },

                           EnergyLevelType = dbItem.EnergyLevel == null ? EnergyLevelType.None : (EnergyLevelType)Enum.Parse(typeof(EnergyLevelType), dbItem.EnergyLevel),

                           Exercise = ConvertExerciseToDomainModel(dbItem),

                           Insulin = ConvertToInsulinDomainModel(dbItem),

                           Uuid = dbItem.Uuid,

                           ValidForRecommendation = dbItem.ValidForRecommendation,
                           Verified = dbItem.Verified,
                           AdvisorEligible = dbItem.AdvisorEligible,
                           DayId = dbItem.DayId,

                           StructuredTestType = (DomainModel.StructuredTestType)Enum.Parse(typeof(DomainModel.StructuredTestType), dbItem.StructuredTestType),

                           Weight = dbItem.Weight.HasValue ? new Weight(dbItem.Weight.Value, WeightUnit.Kg) : null,

                           BgValue =
                               {
                                   DomainValue =
                                       dbItem.BloodGlucose.HasValue
                                           ? new Bg(dbItem.BloodGlucose.Value, BloodGlucoseUnit.Mgdl)
                                           : null
                               }
                       };
        }

        /// <summary>
        /// A null ExerciseType column is how the write side records ExerciseType.None. In that case
        /// Exercise.Default is returned and the duration and intensity columns are ignored. Because
        /// Created was never stored, the rebuilt type gets LocalEpoch and only its title carries
        /// over.
        /// </summary>
        private Exercise ConvertExerciseToDomainModel(LogBookEntryDbItem dbItem)
        {
            if (dbItem.ExerciseType == null)
            {
                return Exercise.Default;
            }
            return new Exercise
                       {
                           Type = new ExerciseType { Title = dbItem.ExerciseType, Created = DateTimeWrapper.LocalEpoch },
                           Intensity = dbItem.ExerciseIntensity == null ? Exercise.IntensityType.NONE : (Exercise.IntensityType)Enum.Parse(typeof(Exercise.IntensityType), dbItem.ExerciseIntensity),
                           Duration = dbItem.ExerciseDuration
                       };
        }

        /// <summary>
        /// The dose column alone decides whether insulin is present. When it has a value, InsulinId
        /// is read with .Value, so the row must also carry an id, as rows from
        /// ConvertToPersistenceModel do. An empty or null slot column gives a null slot type.
        /// </summary>
        private InsulinDose ConvertToInsulinDomainModel(LogBookEntryDbItem dbItem)
        {
            if (!dbItem.InsulinDose.HasValue)
            {
                return InsulinDose.Empty;
            }

            InsulinType insulinType = _insulins.ForId(dbItem.InsulinId.Value);

            InsulinSlotType? insulinSlotType = (!string.IsNullOrEmpty(dbItem.InsulinSlotId))
                                                    ? (InsulinSlotType?)Enum.Parse(typeof(InsulinSlotType), dbItem.InsulinSlotId)
                                                    : null;

            return new InsulinDose(insulinType, dbItem.InsulinDose, insulinSlotType);
        }

        private Meal ConvertMealToDomainModel(LogBookEntryDbItem dbItem)
        {
            // The stored meal kind picks which columns are read. Size and fixed-meal names go
            // through ParseEnumString, so a missing name falls back to a default. Calorie and carb
            // amounts are passed on as null when their column is empty.
            switch ((MealInfo)Enum.Parse(typeof(MealInfo), dbItem.MealInfo))
            {
                case MealInfo.MealSize:
                    {
                        // The write side stores null for NotSpecified, so the fallback restores
                        // exactly that value.
                        return Meal.WithSize(ParseEnumString(dbItem.MealSize, MealSize.NotSpecified));
                    }
                case MealInfo.Calories:
                    {
                        return
                            Meal.WithCalorieAmount(dbItem.CalorieAmount.HasValue
                                                       ? new Calorie(
                                                             dbItem.CalorieAmount
                                                                 .Value)
                                                       : null);
                    }
                case MealInfo.Carbs:
                    {
                        return
                            Meal.WithCarbAmount(dbItem.CarbAmount.HasValue
                                                    ? new Carb(dbItem.CarbAmount.Value,
                                                               CarbUnit.Grams)
                                                    : null);
                    }
                case MealInfo.FixedMeal:
                    {
                        return Meal.WithFixedMeal(ParseEnumString(dbItem.FixedMealType, FixedMeal.NoMeal));
                    }
                // Any MealInfo member not listed above yields a null Meal rather than an
                // exception.
                default:
                    {
                        return null;
                    }
            }
        }

        /// <summary>
        /// Both a meal that is not size-based and a NotSpecified size become null.
        /// ConvertMealToDomainModel maps either case back to NotSpecified.
        /// </summary>
        private static string ConvertMealSizeToPersistenceModel(Meal meal)
        {
            if (meal.IsSize && meal.Size != MealSize.NotSpecified)
            {
                return meal.Size.ToString();
            }
            return null;
        }

        /// <summary>
        /// The fixed meal type is written for every fixed meal, and for no other kind of meal.
        /// </summary>
        private static string ConvertFixedMealTypeToPersistenceModel(Meal meal)
        {
            return meal.IsFixedMeal ? meal.FixedMealType.ToString() : null;
        }

        /// <summary>
        /// Replaces null with the empty string and returns the default whenever Enum.TryParse
        /// fails. For example, ParseEnumString(null, MealSize.NotSpecified) returns NotSpecified
        /// instead of throwing as Enum.Parse would.
        /// </summary>
        private static T ParseEnumString<T>(string enumString, T defaultValue) where T : struct
        {
            T result;
            return Enum.TryParse(enumString ?? string.Empty, out result) ? result : defaultValue;
        }
    }
}
