/*
 * Turns one domain logbook entry into the web portal's LogBookEntryWebItem. Convert is the entry
 * point: for entries read from a meter it asks the registered-meter repository for the meter's
 * model and serial number, then hands everything to ConvertToWebEntry. ConvertToWebEntry builds
 * each portal section (BG, meal, exercise, blood pressure, insulin, weight, health states,
 * medications, notes, advice) and leaves a section null when the entry has no data for it. The
 * public static helpers each map one domain enum or sub-object to its web counterpart and keep no
 * state, so they can also be called on their own. The repository is the only stored state, and
 * only Convert uses it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Core.Web.LogbookEntry;
using Telvimex.AccuChekConnect.Core.Web.Model;
using Telvimex.AccuChekConnect.Localization.App;
using Exercise = Telvimex.AccuChekConnect.Core.Web.LogbookEntry.Exercise;
using Weight = Telvimex.AccuChekConnect.Core.Web.LogbookEntry.Weight;

namespace Telvimex.AccuChekConnect.Core.Web.Converters
{
    /// <summary>
    /// Converter for converting a domain model entry object to its corresponding Portal Web entry object
    /// </summary>
    public class LogBookEntryWebModelConverter
    {
        /// <summary>
        /// Repository for getting the registered meter info
        /// </summary>
        private readonly IRegisteredMeterRepository _registeredMeterRepository;

        /// <summary>
        /// The max length of the notes
        /// </summary>
        private const int MaxNotesLength = 300;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="registeredMeterRepository"></param>
        public LogBookEntryWebModelConverter(IRegisteredMeterRepository registeredMeterRepository)
        {
            // The repository is used only for entries whose FromMeter flag is set, so manually
            // entered entries never reach it.
            _registeredMeterRepository = registeredMeterRepository;
        }

        /// <summary>
        /// Convert the domain model to web model
        /// </summary>
        /// <param name="entry">the domain model object</param>
        /// <returns>the web portal model object</returns>
        public LogBookEntryWebItem Convert(DomainModel.LogBookEntry entry)
        {
            // A null entry gives a null result rather than an exception, so callers converting a
            // batch can pass entries straight through.
            if (entry == null) return null;

            // These stay null for manual entries, and the portal item then carries no meter
            // identity.
            string meterModelNumber = null;
            string meterSerialNumber = null;
            if (entry.FromMeter)
            {
                // The returned meter is dereferenced at once, so the repository is expected to
                // find a meter for every entry flagged as coming from a meter.
                var meter = _registeredMeterRepository.GetRegisteredMeter(entry);
                meterModelNumber = meter.ModelNumber;
                meterSerialNumber = meter.SerialNumber;
            }

            // The recommendation and meter reading are taken from the entry here and passed
            // separately, so ConvertToWebEntry reads them from its parameters and not from the
            // entry.
            var webModelEntry = ConvertToWebEntry(entry, meterModelNumber, meterSerialNumber,
                entry.RecommendationAction, entry.MeterReading);
            return webModelEntry;
        }

        /// <summary>
        /// Convert entry domain model object to LogBookEntryWebItem
        /// </summary>
        /// <param name="entry">the domain model object</param>
        /// <param name="meterModelNumber">the meter model number</param>
        /// <param name="meterSerialNumber">the meter serial number</param>
        /// <param name="adviceAction">the advice information</param>
        /// <param name="meterReading">the meter reading</param>
        /// <returns>the assembled web entry</returns>
        private static LogBookEntryWebItem ConvertToWebEntry(DomainModel.LogBookEntry entry,
            string meterModelNumber, string meterSerialNumber, RecommendationAction adviceAction,
            MeterReading meterReading)
        {
            // When the meter flags a reading as out of range, the stored value is replaced by one
            // of these two values.
            const int tooHighValue = 999;
            const int tooLowValue = 1;

            // The HI/LO flag is computed first because it can override the BG value below and is
            // also passed to the web item as its own field.
            EIndicator indicator = ConvertHiLoIndicator(meterReading);

            // The domain value is converted to mg/dL here, whatever unit it was stored in, so the
            // web item always receives mg/dL.
            decimal? mgDlBgVal = entry.BgValue.HasBgValue ? entry.BgValue.DomainValue.ValueInMgdl() : (decimal?)null;
            // This override also applies when the entry has no BG value. For example, with a
            // reading flagged HI and no stored value, mgDlBgVal becomes 999, so a full BG item is
            // still produced.
            if (indicator == EIndicator.Hi)
            {
                mgDlBgVal = tooHighValue;
            }
            else if (indicator == EIndicator.Lo)
            {
                mgDlBgVal = tooLowValue;
            }

            // A BG item is built in priority order: a value gives a full item; otherwise a set
            // energy level gives an item with only energy and control data; otherwise notes give
            // an item with only the control indicator; otherwise there is no BG item.
            BG webBg = null;
            EControlIndicator controlIndicator = ConvertControlIndicator(meterReading);
            if (mgDlBgVal != null)
            {
                // The energy level is still passed here, so it becomes null when the entry has no
                // energy level set.
                webBg = new BG(ConvertBgEvent(entry.BgEventValue), mgDlBgVal, null,
                    ConvertEnergyLevel(entry), controlIndicator);
            }
            else if (entry.EnergyLevelType != EnergyLevelType.NotSet)
            {
                webBg = new BG(null, null, null, ConvertEnergyLevel(entry), controlIndicator);
            }
            else if (entry.Notes.Any())
            {
                // A BG item is created even with no value or energy level when notes exist, so the
                // control indicator travels with the notes.
                webBg = new BG(null, null, null, null, controlIndicator);
            }

            // ConvertMealType returns null for missing, incomplete or fixed-meal data, so
            // mealWebItem may be null.
            MealWebItem mealWebItem = ConvertMealType(entry);

            Exercise webExercise = null;
            if (entry.Exercise != null)
            {
                // Exercise types are compared by Title, not by reference, so any type whose title
                // equals the None title counts as no exercise.
                if (entry.Exercise.Type.Title != ExerciseType.None.Title)
                {
                    Exercise.EExercise exercise = ConvertExercise(entry);
                    // The custom text is filled in only when ConvertExercise has classified the
                    // title as Custom.
                    webExercise = new Exercise(exercise, GetCustomExercise(exercise, entry),
                        entry.Exercise.Duration, ConvertExerciseIntensity(entry));
                }
                else if (entry.Exercise.Duration.HasValue || entry.Exercise.Intensity != DomainModel.Exercise.IntensityType.NONE)
                {
                    // An entry with no exercise type but with a duration or intensity is still
                    // sent, as exercise None, so those values are kept.
                    webExercise = new Exercise(Exercise.EExercise.None, null, entry.Exercise.Duration,
                        ConvertExerciseIntensity(entry));
                }
            }

            BloodPressureWebItem webBloodPress = null;
            // Both pressures are converted to kPa before upload, whatever unit they were entered
            // in.
            if (entry.BloodPressure.HasValue)
            {
                webBloodPress = new BloodPressureWebItem(entry.BloodPressure.Systolic.ValueInKpa(),
                    entry.BloodPressure.Diastolic.ValueInKpa());
            }

            InsulinWebItem webInsulin = null;
            // Insulin is sent only when both a dose and a real insulin type are present; a dose
            // without a type is dropped.
            if (entry.Insulin.Dose != null && !entry.Insulin.Type.IsNone)
            {
                // The name goes through TrimToCharCount with a limit of 30 before it is placed on
                // the web item.
                string insulinName = entry.Insulin.Type.Name.TrimToCharCount(30);
                webInsulin = new InsulinWebItem(entry.Insulin.Dose.Value, entry.Insulin.Type.Id,
                    ConvertInsulinSlot(entry), WebUtilities.ConvertInsulinType(entry), insulinName);
            }

            // Weight is converted to kilograms.
            var webWeight = entry.Weight != null ? new Weight(entry.Weight.ValueInKg()) : null;

            List<HealthState> healthStates = null;
            // The list stays null rather than empty when there are no health events; each event is
            // sent only by its title.
            if (entry.HealthEvents.Any())
            {
                healthStates = new List<HealthState>();
                foreach (var healthState in entry.HealthEvents)
                {
                    healthStates.Add(new HealthState(healthState.Title));
                }
            }

            List<MedicationWebItem> medications = null;
            // As with health states, no medications gives a null list. Each medication is reduced
            // to its text.
            if (entry.Medications.Any())
            {
                medications = new List<MedicationWebItem>();
                foreach (var medication in entry.Medications)
                {
                    medications.Add(new MedicationWebItem(medication.Text));
                }
            }

            NotesWebItem notes = null;
            if (entry.Notes.Any())
            {
                // The notes collection is joined into one display string, which is then cut at
                // MaxNotesLength. For example, a 350-character string keeps only its first 300
                // characters.
                string noteString = NotesHelper.GetNotesDisplayString(entry.Notes);
                if (noteString.Length > MaxNotesLength)
                {
                    noteString = noteString.Substring(0, MaxNotesLength);
                }
                notes = new NotesWebItem(noteString);
            }

            // Any entry not read from a meter is marked as a software test in the web item.
            bool isSoftwareTest = !entry.FromMeter;

            // Advice information is null when there is no recommendation or no recommendation
            // type.
            AdviceInformation advInfo = ConvertAdviceInfo(entry, adviceAction);

            // The stored timestamp is shifted into the entry's own time zone, and that converted
            // value's TimeZone is passed on as well so both fields agree.
            var ts = DateTimeUtilities.ConvertToDesiredTimeZone(entry.Timestamp, entry.TimeZone);

            // The entry has no temperature, heart rate or A1c, so those positional arguments are
            // passed as null.
            var webEntry = new LogBookEntryWebItem(ts, webBg, mealWebItem, webWeight, webExercise,
                webBloodPress, webInsulin, medications, ts.TimeZone, entry.Uuid, advInfo,
                null, null, //temperature, heartrate
                null, //a1c
                isSoftwareTest, healthStates, notes, meterModelNumber, meterSerialNumber, indicator);
            return webEntry;
        }

        /// <summary>
        /// Get the exercise string if it is a custom exercise
        /// </summary>
        /// <param name="type">the exercise type</param>
        /// <param name="entry">the entry domain model object</param>
        /// <returns>the exercise string</returns>
        private static string GetCustomExercise(Exercise.EExercise type, DomainModel.LogBookEntry entry)
        {
            // Only the Custom category needs the raw title, because the fixed categories are fully
            // described by the enum value.
            if (type == Exercise.EExercise.Custom)
            {
                return entry.Exercise.Type.Title;
            }
            return null;
        }

        /// <summary>
        /// Convert hi lo indicator
        /// </summary>
        /// <param name="meterReading">the meter reading</param>
        /// <returns>the hi low indicator</returns>
        public static EIndicator ConvertHiLoIndicator(MeterReading meterReading)
        {
            // HI takes precedence: if a reading carried both flags, it would be reported as Hi. A
            // null reading gives None.
            var hiLoIndicator = EIndicator.None;
            if (meterReading != null)
            {
                if (meterReading.MeterFlagHI)
                {
                    hiLoIndicator = EIndicator.Hi;
                }
                else if (meterReading.MeterFlagLO)
                {
                    hiLoIndicator = EIndicator.Lo;
                }
            }
            return hiLoIndicator;
        }

        /// <summary>
        /// Convert meter control indicator
        /// </summary>
        /// <param name="meterReading">the meter reading</param>
        /// <returns>the meter control indicator</returns>
        public static EControlIndicator ConvertControlIndicator(MeterReading meterReading)
        {
            var controlIndicator = EControlIndicator.None;

            // A null reading, as for manual entries, gives None.
            if (meterReading != null && meterReading.MeterControl)
            {
                controlIndicator = EControlIndicator.Control;
            }

            return controlIndicator;
        }

        /// <summary>
        /// Convert a domain model BgEvent to Web BG event type
        /// </summary>
        /// <param name="bgEvent">the domain model BgEvent</param>
        /// <returns>the BG event type</returns>
        public static e_ResultQualifier? ConvertBgEvent(BgEvent bgEvent)
        {
            // Timing qualifiers exist only for meal, bedtime, fasting and other events. Exercise,
            // high/low and insulin events have no qualifier and map to null, so they give a BG
            // item without a timing.
            switch (bgEvent)
            {
                case BgEvent.None:
                case BgEvent.ExerciseBefore:
                case BgEvent.ExerciseAfter:
                case BgEvent.HighBg:
                case BgEvent.HighBgAfter:
                case BgEvent.LowBg:
                case BgEvent.LowBgAfter:
                case BgEvent.InsulinBefore:
                case BgEvent.InsulinAfter:
                    return null;
                case BgEvent.BreakfastBefore:
                    return e_ResultQualifier.cdfresqtimingbreakfastbefore;
                case BgEvent.BreakfastAfter:
                    return e_ResultQualifier.cdfresqtimingbreakfastafter;
                case BgEvent.LunchBefore:
                    return e_ResultQualifier.cdfresqtiminglunchbefore;
                case BgEvent.LunchAfter:
                    return e_ResultQualifier.cdfresqtiminglunchafter;
                case BgEvent.DinnerBefore:
                    return e_ResultQualifier.cdfresqtimingdinnerbefore;
                case BgEvent.DinnerAfter:
                    return e_ResultQualifier.cdfresqtimingdinnerafter;
                case BgEvent.SnackBefore:
                    return e_ResultQualifier.cdfresqtimingsnackbefore;
                case BgEvent.SnackAfter:
                    return e_ResultQualifier.cdfresqtimingsnackafter;
                case BgEvent.Bedtime:
                    return e_ResultQualifier.cdfresqtimingbedtime;
                case BgEvent.Fasting:
                    return e_ResultQualifier.cdfresqtimingfasting;
                case BgEvent.Other:
                    return e_ResultQualifier.cdfresqtimingother;
                default:
                    // Enum values not listed above throw, so a new BgEvent member needs a case
                    // here.
                    throw new ArgumentOutOfRangeException("Unknown bg event: " + bgEvent);
            }
        }

        /// <summary>
        /// Convert meal energy level
        /// </summary>
        /// <param name="entry">the entry domain model object</param>
        /// <returns>the meal energy level qualifier</returns>
        public static e_ResultQualifier? ConvertEnergyLevel(DomainModel.LogBookEntry entry)
        {
            // Energy levels One to Five map in order from low to high; NotSet and any other value
            // give null.
            switch (entry.EnergyLevelType)
            {
                case EnergyLevelType.One:
                    return e_ResultQualifier.cdfresqstateenergylow;
                case EnergyLevelType.Two:
                    return e_ResultQualifier.cdfresqstateenergymediumlow;
                case EnergyLevelType.Three:
                    return e_ResultQualifier.cdfresqstateenergymedium;
                case EnergyLevelType.Four:
                    return e_ResultQualifier.cdfresqstateenergymediumhigh;
                case EnergyLevelType.Five:
                    return e_ResultQualifier.cdfresqstateenergyhigh;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Convert the meal info
        /// </summary>
        /// <param name="entry">the entry domain model object</param>
        /// <returns>the meal info</returns>
        public static MealWebItem ConvertMealType(DomainModel.LogBookEntry entry)
        {
            // A meal whose chosen measure has no amount gives no meal item at all, rather than an
            // item with an empty amount.
            if (entry.Meal == null) return null;

            if (entry.Meal.Info == MealInfo.Carbs && entry.Meal.CarbAmount == null)
            {
                return null;
            }

            if (entry.Meal.Info == MealInfo.Calories && entry.Meal.CalorieAmount == null)
            {
                return null;
            }

            switch (entry.Meal.Info)
            {
                case MealInfo.MealSize:
                    return new MealWebItem(ConvertMealSize(entry.Meal.Size));
                case MealInfo.Calories:
                    // Calories are uploaded as a plain number; carbs are converted to grams before
                    // upload.
                    return new MealWebItem(MealWebItem.EMealMeasureType.CALORIES, entry.Meal.CalorieAmount.Value());
                case MealInfo.Carbs:
                    return new MealWebItem(MealWebItem.EMealMeasureType.CARBS, entry.Meal.CarbAmount.ValueInGram());
                case MealInfo.FixedMeal:
                    return null; //Portal does not have FMB in the history, so do not upload Meal Size
                default:
                    throw new ArgumentOutOfRangeException("Unknown meal type: " + entry.Meal.Info);
            }
        }

        /// <summary>
        /// Convert the meal size
        /// </summary>
        /// <param name="mealSize">the meal size</param>
        /// <returns>the meal size</returns>
        public static MealWebItem.EMealSize ConvertMealSize(DomainModel.MealSize mealSize)
        {
            // NotSpecified maps to null, unlike None, which has its own web value.
            switch (mealSize)
            {
                case DomainModel.MealSize.None:
                    return MealWebItem.EMealSize.None;
                case DomainModel.MealSize.Small:
                    return MealWebItem.EMealSize.Small;
                case DomainModel.MealSize.Medium:
                    return MealWebItem.EMealSize.Medium;
                case DomainModel.MealSize.Large:
                    return MealWebItem.EMealSize.Large;
                case DomainModel.MealSize.NotSpecified:
                    return null;
                default:
                    // Unlisted sizes throw, so new MealSize members need a case here.
                    throw new ArgumentOutOfRangeException("Unknown meal size: " + mealSize);
            }
        }

        /// <summary>
        /// Convert the exercises
        /// </summary>
        /// <param name="entry">the entry domain model</param>
        /// <returns>the converted exercise</returns>
        public static Exercise.EExercise ConvertExercise(DomainModel.LogBookEntry entry)
        {
            Exercise.EExercise exercise;
            // Titles are compared with the localized AppResources strings, so matching depends on
            // those strings. Any title matching none of them, for example a title of "Yoga",
            // becomes Custom, and GetCustomExercise then returns "Yoga".
            if (entry.Exercise.Type.Title == ExerciseType.None.Title)
            {
                exercise = Exercise.EExercise.None;
            }
            else if (entry.Exercise.Type.Title == AppResources.Exercise_Walking)
            {
                exercise = Exercise.EExercise.Walking;
            }
            else if (entry.Exercise.Type.Title == AppResources.Exercise_Running)
            {
                exercise = Exercise.EExercise.Running;
            }
            else if (entry.Exercise.Type.Title == AppResources.Exercise_Swimming)
            {
                exercise = Exercise.EExercise.Swimming;
            }
            else if (entry.Exercise.Type.Title == AppResources.Exercise_Bicycling)
            {
                exercise = Exercise.EExercise.Bicycling;
            }
            else if (entry.Exercise.Type.Title == AppResources.Exercise_Weight_Lifting)
            {
                exercise = Exercise.EExercise.WeightLifting;
            }
            else
            {
                exercise = Exercise.EExercise.Custom;
            }

            return exercise;
        }

        /// <summary>
        /// Convert the exercise intensity
        /// </summary>
        /// <param name="entry">the entry domain model object</param>
        /// <returns>the exercise intensity</returns>
        public static LogBookEntryWebItem.EIntensity ConvertExerciseIntensity(DomainModel.LogBookEntry entry)
        {
            // Each domain intensity maps to the web intensity of the same name. Only these four
            // values are matched, and any other value returns the initial null.
            LogBookEntryWebItem.EIntensity intensity = null;
            if (entry.Exercise.Intensity == DomainModel.Exercise.IntensityType.NONE)
            {
                intensity = LogBookEntryWebItem.EIntensity.None;
            }
            else if (entry.Exercise.Intensity == DomainModel.Exercise.IntensityType.LOW)
            {
                intensity = LogBookEntryWebItem.EIntensity.Low;
            }
            else if (entry.Exercise.Intensity == DomainModel.Exercise.IntensityType.MEDIUM)
            {
                intensity = LogBookEntryWebItem.EIntensity.Medium;
            }
            else if (entry.Exercise.Intensity == DomainModel.Exercise.IntensityType.HIGH)
            {
                intensity = LogBookEntryWebItem.EIntensity.High;
            }

            return intensity;
        }

        /// <summary>
        /// Convert the insulin slot
        /// </summary>
        /// <param name="entry">the entry domain model object</param>
        /// <returns>the web model slot type</returns>
        public static e_SlotType ConvertInsulinSlot(DomainModel.LogBookEntry entry)
        {
            // Slot 01 is the default, so every slot other than Basal and Other is sent as
            // cdfslot01.
            e_SlotType slot = e_SlotType.cdfslot01;
            if (entry.Insulin.SlotId == InsulinSlotType.Basal)
                slot = e_SlotType.cdfslot02;
            else if (entry.Insulin.SlotId == InsulinSlotType.Other)
                slot = e_SlotType.cdfslot03;

            return slot;
        }

        /// <summary>
        /// Convert the advice information to web item
        /// </summary>
        /// <param name="entry">the entry domain model object</param>
        /// <param name="action">the domain model recommendation action object</param>
        /// <returns>the web model object for advice information</returns>
        public static AdviceInformation ConvertAdviceInfo(DomainModel.LogBookEntry entry,
            RecommendationAction action)
        {
            // Without a recommendation type there is nothing to report, so no advice object is
            // created.
            if (action == null || action.RecType == null) return null;

            var adviceInformation = new AdviceInformation();

            // Advice starts as Accepted and is changed only when the matching recommendation was
            // not followed.
            EBolusAdviceAction adviceAction = EBolusAdviceAction.Accepted;
            if (entry.Meal != null)
            {
                // The bolus advice type is set from whether the meal is a fixed meal; only fixed
                // meals also record their fixed meal type.
                adviceInformation.SetBolusAdviceType(entry.Meal.IsFixedMeal);
                if (entry.Meal.IsFixedMeal)
                {
                    adviceInformation.SetFmdbaMealType(entry.Meal.FixedMealType);
                }
            }

            // Recommendation types other than EAT and INJECT return an advice object holding only
            // the meal information set above.
            switch (action.RecType)
            {
                case RecommendationAction.RecommendationType.EAT:
                    if (action.RecCarbEat != null)
                    {
                        // An eat recommendation that was not followed is reported as Changed.
                        if (!action.FollowedEatRecommendation)
                        {
                            adviceAction = EBolusAdviceAction.Changed;
                        }

                        // The carb value is formatted with the invariant culture, so 1.5 becomes
                        // "1.5" even under a culture that writes "1,5".
                        adviceInformation.SetAdvicedCarbohydrates(
                            new AdvicedCarbohydrates(action.RecCarbEat.Value.ToString(CultureInfo.InvariantCulture), adviceAction));
                    }
                    else
                    {
                        action.RecCarbEat = 0.0;
                    }
                    break;

                case RecommendationAction.RecommendationType.INJECT:
                    {
                        // The same starting adviceAction, Accepted, is passed in;
                        // SetTotalAdviceBolus decides whether the inject advice was changed.
                        SetInjectAdviceInfo(action, adviceAction, adviceInformation);
                    }
                    break;
            }

            return adviceInformation;
        }

        /// <summary>
        /// Fills the inject parts of the advice: the total bolus with its accepted or changed
        /// state, then the BG correction and the meal correction parts, each only when its value
        /// exists.
        /// </summary>
        private static void SetInjectAdviceInfo(RecommendationAction action, EBolusAdviceAction adviceAction,
            AdviceInformation adviceInformation)
        {
            SetTotalAdviceBolus(adviceAction, adviceInformation, action);

            SetBgCorrectionBolus(adviceInformation, action.RecBgInject);

            SetMealCorrectionBolus(adviceInformation, action.RecCarbInject);
        }

        /// <summary>
        /// Adds the meal part of the inject advice as a standard bolus, formatted with the
        /// invariant culture, when a carb-based dose was recommended.
        /// </summary>
        private static void SetMealCorrectionBolus(AdviceInformation adviceInformation, double? recCarbInject)
        {
            if (recCarbInject != null)
            {
                adviceInformation.SetMealCorrectionBolus(new MealCorrectionBolus(
                    recCarbInject.Value.ToString(CultureInfo.InvariantCulture), EBolusType.Standard));
            }
        }

        /// <summary>
        /// Adds the BG correction part as a standard bolus, formatted with the invariant culture,
        /// when a BG-based dose was recommended.
        /// </summary>
        private static void SetBgCorrectionBolus(AdviceInformation adviceInformation, double? recBgInject)
        {
            if (recBgInject != null)
            {
                adviceInformation.SetBgCorrectBolus(new BGCorrectBolus(recBgInject.Value.ToString(CultureInfo.InvariantCulture), EBolusType.Standard));
            }
        }

        /// <summary>
        /// The acceptance state is judged here from FollowedInjectRecommendation, not from the eat
        /// flag used for carb advice.
        /// </summary>
        private static void SetTotalAdviceBolus(EBolusAdviceAction adviceAction, AdviceInformation adviceInformation,
            RecommendationAction action)
        {
            // adviceAction is passed by value, so setting it to Changed here affects only this
            // method's total-bolus item.
            if (!action.FollowedInjectRecommendation)
            {
                adviceAction = EBolusAdviceAction.Changed;
            }

            if (action.RecTotalInject != null)
            {
                if (action.RecTotalInject != null)
                {
                    // The total is always sent as a standard bolus, and its number is formatted
                    // with the invariant culture like the other advice values.
                    adviceInformation.SetTotalAdvicedBolus(
                        new TotalAdvicedBolus(action.RecTotalInject.Value.ToString(CultureInfo.InvariantCulture), adviceAction,
                            EBolusType.Standard));
                }
            }
        }
    }
}
