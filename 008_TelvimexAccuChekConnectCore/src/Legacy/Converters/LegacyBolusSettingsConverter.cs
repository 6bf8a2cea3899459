/*
 * Maps bolus settings between the typed domain model and a flat record of nullable primitives. On
 * the way out, blood glucose is stored in mg/dL, carbs in grams, the time stamp as milliseconds
 * since 1970, and the offset and acting times as ticks. The per-meal fixed doses become four
 * separate fields. On the way back, each value is rebuilt in the unit it was written in. A pair of
 * fields becomes a domain object only when both halves are present, so a record missing one half
 * loses that whole setting.
 */
using System;
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Legacy.DomainModel.Calc;

namespace Telvimex.AccuChekConnect.Core.Legacy.Converters
{
    /// <summary>
    /// Converts bolus settings to and from the flat layout kept in stored recommendations.
    /// </summary>
    public class LegacyBolusSettingsConverter
    {
        /// <summary>
        /// settings and its FixedMealInsulinDoses must not be null, because both are dereferenced.
        /// A missing target range, carb ratio or insulin sensitivity gives null in both of its
        /// fields.
        /// </summary>
        public LegacyBolusSettings ConvertToLegacyDomainModel(BolusSettings settings)
        {
            return new LegacyBolusSettings
            {
                Id = settings.Id,
                TargetRangeUpper = settings.TargetRange != null ? (double?)settings.TargetRange.Upper.ValueInMgdl() : null,
                TargetRangeLower = settings.TargetRange != null ? (double?)settings.TargetRange.Lower.ValueInMgdl() : null,
                MealRise = settings.MealRise,
                CarbRatioCarbs = (double?)settings.CarbRatio?.Carb.ValueInGram(),
                CarbRatioInsulin = settings.CarbRatio?.Insulin,
                InsulinSensitivityBg = (double?)settings.InsulinSensitivity?.BloodGlucose.ValueInMgdl(),
                InsulinSensitivityInsulin = settings.InsulinSensitivity?.Insulin,
                MaxInsulinDose = settings.MaxInsulinDose,
                TimeStamp = settings.TimeStamp?.TimeInMillisSinceJan1970,
                SnackSize = settings.SnackSize,
                BolusInsulinId = settings.BolusInsulinId,
                OffsetTime = settings.OffsetTime?.Ticks,
                ActingTime = settings.ActingTime?.Ticks,
                BolusIncrement = settings.BolusIncrement,
                CompletedBasicSetup = settings.CompletedBasicSetup,
                InsulinDoseBreakfast = GetDose(settings, FixedMeal.Breakfast),
                InsulinDoseLunch = GetDose(settings, FixedMeal.Lunch),
                InsulinDoseDinner = GetDose(settings, FixedMeal.Dinner),
                InsulinDoseSnack = GetDose(settings, FixedMeal.Snack)
            };
        }

        /// <summary>
        /// A null record gives null settings.
        /// </summary>
        public BolusSettings ConvertToDomainModel(LegacyBolusSettings legacy)
        {
            if (legacy == null)
            {
                return null;
            }
            // The durations return in the ticks they were stored in. For example, 90 minutes is
            // stored as 54,000,000,000 ticks and comes back as a 90-minute TimeSpan. The time
            // stamp is rebuilt from its milliseconds.
            return new BolusSettings
            {
                Id = legacy.Id,
                TargetRange = legacy.TargetRangeUpper != null && legacy.TargetRangeLower != null
                    ? new TargetRange(new Bg((decimal)legacy.TargetRangeUpper.Value, BloodGlucoseUnit.Mgdl), new Bg((decimal)legacy.TargetRangeLower.Value, BloodGlucoseUnit.Mgdl))
                    : null,
                MealRise = legacy.MealRise,
                CarbRatio = legacy.CarbRatioCarbs != null && legacy.CarbRatioInsulin != null
                    ? new CarbRatio(new Carb((decimal)legacy.CarbRatioCarbs.Value, CarbUnit.Grams), legacy.CarbRatioInsulin.Value)
                    : null,
                InsulinSensitivity = legacy.InsulinSensitivityBg != null && legacy.InsulinSensitivityInsulin != null
                    ? new InsulinSensitivity(new Bg((decimal)legacy.InsulinSensitivityBg.Value, BloodGlucoseUnit.Mgdl), legacy.InsulinSensitivityInsulin.Value)
                    : null,
                MaxInsulinDose = legacy.MaxInsulinDose,
                TimeStamp = legacy.TimeStamp != null ? new DateTimeWrapper(legacy.TimeStamp.Value) : null,
                SnackSize = legacy.SnackSize,
                BolusInsulinId = legacy.BolusInsulinId,
                OffsetTime = legacy.OffsetTime != null ? new TimeSpan(legacy.OffsetTime.Value) : (TimeSpan?)null,
                ActingTime = legacy.ActingTime != null ? new TimeSpan(legacy.ActingTime.Value) : (TimeSpan?)null,
                BolusIncrement = legacy.BolusIncrement,
                CompletedBasicSetup = legacy.CompletedBasicSetup,
                FixedMealInsulinDoses = new Dictionary<FixedMeal, double?>
                {
                    { FixedMeal.Breakfast, legacy.InsulinDoseBreakfast },
                    { FixedMeal.Lunch, legacy.InsulinDoseLunch },
                    { FixedMeal.Dinner, legacy.InsulinDoseDinner },
                    { FixedMeal.Snack, legacy.InsulinDoseSnack }
                }
            };
        }

        /// <summary>
        /// A meal with no key in the dictionary and a meal stored with a null dose both give null.
        /// So ConvertToDomainModel, which always adds all four meals, reproduces either case as a
        /// null entry.
        /// </summary>
        private static double? GetDose(BolusSettings settings, FixedMeal meal)
        {
            double? dose;
            return settings.FixedMealInsulinDoses.TryGetValue(meal, out dose) ? dose : null;
        }
    }
}
