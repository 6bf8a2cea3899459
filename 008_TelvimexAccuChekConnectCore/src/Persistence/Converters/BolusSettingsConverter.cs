/*
 * Maps bolus calculator settings between the domain model and a flat database row, in both
 * directions. Time spans are stored as tick counts, the timestamp as milliseconds since 1970,
 * blood glucose in mg/dL and carbs in grams, all in nullable columns, so an unset domain value
 * becomes a null column. Compound values such as carb ratio, insulin sensitivity and target range
 * are split into two columns each and rebuilt only when both columns are present. The per-meal
 * dose dictionary is spread into four fixed columns and read back into a dictionary holding all
 * four meals.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Persistence.Model;
using System.Collections.Generic;

namespace Telvimex.AccuChekConnect.Core.Persistence.Converters
{
    public class BolusSettingsConverter
    {
        public BolusSettingsDbItem ConvertToPersistenceModel(BolusSettings domainModel)
        {
            // Id is always 1, so every conversion maps to the same row. Ticks keep time spans
            // exact, so a 4 hour acting time is stored as 144,000,000,000. Carbs are written in
            // grams and glucose in mg/dL, with the decimal values cast to double. Each meal dose
            // goes through GetValueOrDefault, so a meal absent from the dictionary becomes a null
            // column.
            var result = new BolusSettingsDbItem
            {
                Id = 1,
                ActingTime = domainModel.ActingTime?.Ticks,
                BolusIncrement = domainModel.BolusIncrement,
                BolusInsulinId = domainModel.BolusInsulinId,
                CarbRatioValueDefault = (double?)domainModel.CarbRatio?.Carb.ValueInGram(),
                CarbRatioUnitDefault = domainModel.CarbRatio?.Insulin,
                CompletedBasicSetup = domainModel.CompletedBasicSetup,
                InsulinSensitivityUnitsDefault = domainModel.InsulinSensitivity?.Insulin,
                InsulinSensitivityValueDefault = (double?)domainModel.InsulinSensitivity?.BloodGlucose.ValueInMgdl(),
                MaxInsulinDose = domainModel.MaxInsulinDose,
                MealRise = domainModel.MealRise,
                OffsetTime = domainModel.OffsetTime?.Ticks,
                SnackSize = domainModel.SnackSize,
                TargetRangeLowerDefault = domainModel.TargetRange != null ? (double?)domainModel.TargetRange.Lower.ValueInMgdl() : null,
                TargetRangeUpperDefault = domainModel.TargetRange != null ? (double?)domainModel.TargetRange.Upper.ValueInMgdl() : null,
                TimeStamp = domainModel.TimeStamp?.TimeInMillisSinceJan1970,
                InsulinDoseBreakfast = GetValueOrDefault(domainModel, FixedMeal.Breakfast),
                InsulinDoseLunch = GetValueOrDefault(domainModel, FixedMeal.Lunch),
                InsulinDoseDinner = GetValueOrDefault(domainModel, FixedMeal.Dinner),
                InsulinDoseSnack = GetValueOrDefault(domainModel, FixedMeal.Snack)
            };
            return result;
        }

        public BolusSettings ConvertToDomainModel(BolusSettingsDbItem databaseItem)
        {
            // Tick columns become TimeSpans and the millisecond stamp becomes a DateTimeWrapper,
            // each left null when its column is null. A compound value is rebuilt only when both
            // of its columns are set, and always in grams or mg/dL. For example, a carb value
            // column of 10.0 plus a non-null insulin column gives a CarbRatio of 10 g. If only one
            // of the two columns is set, the property comes back null. The meal dictionary always
            // gets all four keys, with null values where a column was null.
            var result = new BolusSettings
            {
                ActingTime = databaseItem.ActingTime != null ? new System.TimeSpan(databaseItem.ActingTime.Value) : (System.TimeSpan?)null,
                BolusIncrement = databaseItem.BolusIncrement,
                BolusInsulinId = databaseItem.BolusInsulinId,
                CarbRatio = databaseItem.CarbRatioValueDefault != null && databaseItem.CarbRatioUnitDefault != null ? new CarbRatio(new Carb(System.Convert.ToDecimal(databaseItem.CarbRatioValueDefault.Value), DomainModel.Units.CarbUnit.Grams), databaseItem.CarbRatioUnitDefault.Value) : null,
                CompletedBasicSetup = databaseItem.CompletedBasicSetup,
                InsulinSensitivity = databaseItem.InsulinSensitivityUnitsDefault != null && databaseItem.InsulinSensitivityValueDefault != null ? new InsulinSensitivity(new Bg(System.Convert.ToDecimal(databaseItem.InsulinSensitivityValueDefault.Value), DomainModel.Units.BloodGlucoseUnit.Mgdl), databaseItem.InsulinSensitivityUnitsDefault.Value) : null,
                MaxInsulinDose = databaseItem.MaxInsulinDose,
                MealRise = databaseItem.MealRise,
                OffsetTime = databaseItem.OffsetTime != null ? new System.TimeSpan(databaseItem.OffsetTime.Value) : (System.TimeSpan?)null,
                SnackSize = databaseItem.SnackSize,
                TargetRange = databaseItem.TargetRangeLowerDefault != null && databaseItem.TargetRangeUpperDefault != null ? new DomainModel.Calc.TargetRange(new Bg((decimal)databaseItem.TargetRangeUpperDefault.Value, DomainModel.Units.BloodGlucoseUnit.Mgdl), new Bg((decimal)databaseItem.TargetRangeLowerDefault.Value, DomainModel.Units.BloodGlucoseUnit.Mgdl)) : null,
                TimeStamp = databaseItem.TimeStamp != null ? new DateTimeWrapper(databaseItem.TimeStamp.Value) : null,
                FixedMealInsulinDoses = new Dictionary<FixedMeal, double?>
                {
                    { FixedMeal.Breakfast, databaseItem.InsulinDoseBreakfast },
                    { FixedMeal.Lunch, databaseItem.InsulinDoseLunch },
                    { FixedMeal.Dinner, databaseItem.InsulinDoseDinner },
                    { FixedMeal.Snack, databaseItem.InsulinDoseSnack }
                }
            };
            return result;
        }

        /// <summary>
        /// Returns the dose for one meal, or null when the dictionary has no entry for it; the
        /// ContainsKey check keeps the indexer from throwing KeyNotFoundException.
        /// </summary>
        private static double? GetValueOrDefault(BolusSettings settings, FixedMeal fixedMealType)
        {
            return !settings.FixedMealInsulinDoses.ContainsKey(fixedMealType) ? null : settings.FixedMealInsulinDoses[fixedMealType];
        }
    }
}
