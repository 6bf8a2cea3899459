/*
 * Represents a meal as one of four kinds (size, carbs, calories or a fixed meal), recorded in Info
 * alongside the value that kind uses. Instances come only from the static factories, because the
 * constructor and every property setter are private. Equality and hashing cover all five stored
 * values. GetValidations supplies carb and calorie range checks, and each check applies only when
 * Info names its kind.
 */
using System;
using System.Collections.Generic;
using Autofac.Core;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.DomainModel.Validation;
using IPropertyValidator = Telvimex.AccuChekConnect.Core.DomainModel.Validation.IPropertyValidator;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    public class Meal : PropertyChangedBase, IEquatable<Meal>
    {
        public static Meal Default
        {
            // Each access builds a new instance with size NotSpecified, for which HasValue is
            // false.
            get { return WithSize(MealSize.NotSpecified); }
        }

        public static Meal WithSize(MealSize size)
        {
            return new Meal
            {
                Size = size,
                Info = MealInfo.MealSize
            };
        }

        public static Meal WithCarbAmount(Carb value)
        {
            return new Meal
            {
                CarbAmount = value,
                Info = MealInfo.Carbs
            };
        }

        public static Meal WithCalorieAmount(Calorie value)
        {
            return new Meal
            {
                CalorieAmount = value,
                Info = MealInfo.Calories
            };
        }

        /// <summary>
        /// Creates a meal with a predefined carb value based on the fixed meal selection.
        /// </summary>
        /// <remarks>
        /// This type of meal is not editable in the UI and is actually never stored. It is only reported to the
        /// Recommendation Engine (RE) directly.
        /// Note that I am adding some carbs so that the RE will still return a recommendation for the fixed meals.
        /// </remarks>
        /// <param name="value">The fixed meal selection.</param>
        /// <returns>A meal which can be passed to the RE.</returns>
        public static Meal WithFixedMeal(FixedMeal value)
        {
            // Info is FixedMeal, so IsCarb is false and ValidateCarb skips this carb amount. For
            // example, NoMeal carries 0 g and any other choice carries 10 g.
            int carbValue = GetFixedMealCarbProxyValue(value);
            return new Meal
            {
                FixedMealType = value,
                Info = MealInfo.FixedMeal,
                CarbAmount = new Carb(carbValue, CarbUnit.Grams)
            };
        }

        private static int GetFixedMealCarbProxyValue(FixedMeal value)
        {
            return value == FixedMeal.NoMeal ? 0 : 10;
        }

        private Meal()
        {
        }

        /// <summary>
        /// Sets only Info and leaves the amounts null, so IsCarb and IsCalorie are false for
        /// Create(Carbs) or Create(Calories).
        /// </summary>
        public static Meal Create(MealInfo info)
        {
            return new Meal
            {
                Info = info
            };
        }

        #region Meal fields and types
        
        public bool IsSize
        {
            get { return Info == MealInfo.MealSize; }
        }

        public bool IsCalorie
        {
            // Requires both the kind and a non-null amount, so ValidateCalorie reads CalorieAmount
            // only when it is non-null.
            get { return Info == MealInfo.Calories && CalorieAmount != null; }
        }

        public bool IsCarb
        {
            get { return Info == MealInfo.Carbs && CarbAmount != null; }
        }
        public bool IsFixedMeal
        {
            get { return Info == MealInfo.FixedMeal; }
        }

        public MealInfo Info
        {
            get { return _info; }
            private set { RaiseAndSetIfChanged(ref _info, value); }
        }

        public MealSize Size
        {
            get { return _size; }
            private set { RaiseAndSetIfChanged(ref _size, value); }
        }

        public Carb CarbAmount
        {
            get { return _carbAmount; }
            private set { RaiseAndSetIfChanged(ref _carbAmount, value); }
        }

        public Calorie CalorieAmount
        {
            get
            {
                return _calorieAmount;
            }
            private set
            {
                RaiseAndSetIfChanged(ref _calorieAmount, value);
            }
        }

        public FixedMeal FixedMealType
        {
            get { return _fixedMeal; }
            private set { RaiseAndSetIfChanged(ref _fixedMeal, value); }
        }

        private MealInfo _info;
        private MealSize _size;
        private Carb _carbAmount;
        private Calorie _calorieAmount;
        private FixedMeal _fixedMeal;

        #endregion
        
        #region IEquatable implementation

        public bool Equals(Meal other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Carb and calorie amounts are compared with their own Equals; null on both sides
            // counts as equal.
            return Info == other.Info && Size == other.Size &&
                   Equals(CarbAmount, other.CarbAmount) && Equals(CalorieAmount, other.CalorieAmount) && FixedMealType == other.FixedMealType;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // An exact type match is required, so an instance of a derived type never equals a
            // plain Meal.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((Meal) obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-xor wrap on overflow. Each of the five fields
            // compared in Equals is folded in with the factor 397, so equal meals get equal
            // hashes.
            unchecked
            {
                var hashCode = (int) Info;
                hashCode = (hashCode*397) ^ (int) Size;
                hashCode = (hashCode*397) ^ (CarbAmount != null ? CarbAmount.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (CalorieAmount != null ? CalorieAmount.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ FixedMealType.GetHashCode();
                return hashCode;
            }
        }

        #endregion

        public static IEnumerable<ValidatorPair<Meal>> GetValidations(IDisplayUnits displayUnits, bool isForRecommendation)
        {
            // New validators are built on each call and capture isForRecommendation and the
            // display units; the message lambdas run only when a message is needed.
            yield return new ValidatorPair<Meal>(meal => ValidateCarb(meal, isForRecommendation), () => CarbValidationError.GetInvalidRangeString(displayUnits.CarbUnit, Carb.Min, Carb.Max));
            yield return new ValidatorPair<Meal>(ValidateCalorie, () => CalorieValidationErrror.GetInvalidRangeString(displayUnits.CalorieUnit, Calorie.Min, Calorie.Max));
        }

        public bool HasValue()
        {
            // A fixed meal counts as having a value even for NoMeal, and any size other than
            // NotSpecified counts regardless of Info.
            return this.CarbAmount != null || this.CalorieAmount != null || Size != MealSize.NotSpecified || IsFixedMeal;
        }

        private static bool ValidateCarb(Meal meal, bool isForRecommendation)
        {
            if (meal == null)
            {
                return true;
            }

            // Only carb meals are checked; every other kind passes. Values are compared in grams,
            // so the stored unit does not matter. With isForRecommendation true, the bolus-advice
            // bounds replace Carb.Min and Carb.Max.
            if (meal.IsCarb && meal.CarbAmount != null)
            {
                var min = isForRecommendation ? Carb.BolusAdviceRecommendationMin : Carb.Min;
                var max = isForRecommendation ? Carb.BolusAdviceRecommendationMax : Carb.Max;

                return min.ValueInGram() <= meal.CarbAmount.ValueInGram() && meal.CarbAmount.ValueInGram() <= max.ValueInGram();
            }

            return true;
        }

        private static bool ValidateCalorie(Meal meal)
        {
            if (meal == null)
            {
                return true;
            }

            // Non-calorie meals pass; calorie meals must lie between Calorie.Min and Calorie.Max
            // inclusive.
            return !meal.IsCalorie || (
                Calorie.Min.Value() <= meal.CalorieAmount.Value() &&
                meal.CalorieAmount.Value() <= Calorie.Max.Value()
            );
        }
    }
}
