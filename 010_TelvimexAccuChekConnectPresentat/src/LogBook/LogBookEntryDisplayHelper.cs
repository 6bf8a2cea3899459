/*
 * Turns logbook entry data into display text and coloured text runs for the logbook screens. It
 * covers latest-entry headers by event group, times with a zone suffix for non-local zones, and
 * unit-labelled carbs, calories, weight, blood pressure and exercise. For carbs and insulin it
 * switches to advisor styling when the advisor is on and the entry has a displayable
 * recommendation: an EAT recommendation styles the carb display and any other type styles the
 * insulin display. Followed advice gets a green check, and unfollowed advice shows the recommended
 * value struck through in red. It also picks an entry's representative picture and decides which
 * entries pass a logbook filter, keeping no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Telvimex.PclSupport;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Configuration;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Math;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Core.Presentation.LogBook;
using Telvimex.AccuChekConnect.Core.Utilities;

namespace Telvimex.AccuChekConnect.Presentation.LogBook
{
    public static class LogBookEntryDisplayHelper
    {
        /// <summary>
        /// Shared value-then-unit template, so an amount of 45 with a unit label becomes "45"
        /// followed by a space and the label.
        /// </summary>
        private const string DefaultValueFormatString = "{0} {1}";

        /// <summary>
        /// Only None uses a standalone resource; every other group's label is wrapped in the common
        /// header template by FormatLatestEntryHeader.
        /// </summary>
        public static string GetLatestEntryHeaderDisplay(BgEventGroup group)
        {
            switch (group)
            {
            case BgEventGroup.None:
                return AppResources.LatestEntryNoGroup;
            case BgEventGroup.Breakfast:
                return FormatLatestEntryHeader(AppResources.LatestEntryHeader_Breakfast);
            case BgEventGroup.Lunch:
                return FormatLatestEntryHeader(AppResources.LatestEntryHeader_Lunch);
            case BgEventGroup.Dinner:
                return FormatLatestEntryHeader(AppResources.LatestEntryHeader_Dinner);
            case BgEventGroup.Snack:
                return FormatLatestEntryHeader(AppResources.LatestEntryHeader_Snack);
            case BgEventGroup.Bedtime:
                return FormatLatestEntryHeader(AppResources.LatestEntryHeader_Bedtime);
            case BgEventGroup.Fasting:
                return FormatLatestEntryHeader(AppResources.LatestEntryHeader_Fasting);
            case BgEventGroup.Other:
                return FormatLatestEntryHeader(AppResources.LatestEntryHeader_Other);
            case BgEventGroup.Exercise:
                return FormatLatestEntryHeader(AppResources.LatestEntryHeader_Exercise);
            case BgEventGroup.HighBg:
                return FormatLatestEntryHeader(AppResources.LatestEntryHeader_HighBg);
            case BgEventGroup.LowBg:
                return FormatLatestEntryHeader(AppResources.LatestEntryHeader_LowBg);
            case BgEventGroup.Insulin:
                return FormatLatestEntryHeader(AppResources.LatestEntryHeader_Insulin);
            }
            // Reached only for values outside the listed cases, such as an integer cast to the
            // enum.
            throw new ArgumentOutOfRangeException("group", "Unknown bG event group: " + group);
        }

        /// <summary>
        /// The group label fills placeholder {0} of the localized header template.
        /// </summary>
        private static string FormatLatestEntryHeader(string group)
        {
            return string.Format(AppResources.LatestEntryHeaderWithGroupLabel, group);
        }

        /// <summary>
        /// Uses relative wording for today and yesterday and falls back to the full date and time
        /// for anything older.
        /// </summary>
        public static string GetLatestEntryHeaderDateTimeDisplay(LogBookEntry entry)
        {
            if (DateTimeUtilities.IsToday(entry.Timestamp))
            {
                // Today at 05:45
                return string.Format(
                        AppResources.TodayOrYesterdayDateTimeFormat,
                        AppResources.Today,
                        UIDateTimeFormatter.DateTimeWrapperToTimeString(entry.Timestamp)
                    );
            }
            // Checked only after the today test has failed, against the current time.
            if (DateTimeUtilities.IsYesterday(DateTimeWrapper.Now, entry.Timestamp))
            {
                // Yesterday at 05:45
                return string.Format(
                        AppResources.TodayOrYesterdayDateTimeFormat,
                        AppResources.Yesterday,
                        UIDateTimeFormatter.DateTimeWrapperToTimeString(entry.Timestamp)
                    );
            }
            // Older entries get the long form, which includes the zone when it is not local.
            return GetPopUpLongTimeDisplay(entry);
        }

        /// <summary>
        /// The time is shown in the entry's own zone; the zone label is appended only for non-local
        /// zones, so local entries show the bare time.
        /// </summary>
        public static string GetTimeDisplay(LogBookEntry entry)
        {
            DateTimeWrapper dateTime = entry.Timestamp;
            TimeZoneId timeZone = entry.TimeZone;

            string dateTimeStr = UIDateTimeFormatter.DateTimeWrapperToTimezonedTimeString(dateTime, timeZone);

            if (!timeZone.IsLocal)
            {
                dateTimeStr += " " + UIDateTimeFormatter.GetFormattedTimeZone(dateTime, timeZone, false);
            }
            return dateTimeStr;
        }

        /// <summary>
        /// Non-local zones use the variant that includes the zone; local entries get the plain
        /// unified date-time string.
        /// </summary>
        public static string GetPopUpLongTimeDisplay(LogBookEntry entry)
        {
            DateTimeWrapper dateTime = entry.Timestamp;
            TimeZoneId timeZone = entry.TimeZone;

            if (!timeZone.IsLocal)
            {
                return UIDateTimeFormatter.DateTimeWrapperToUnifiedStringWithTimeZone(dateTime, timeZone);
            }
            return UIDateTimeFormatter.DateTimeWrapperToUnifiedString(dateTime);
        }

        /// <summary>
        /// Returns an empty string when either reading is missing, so a half pair is never shown.
        /// For example, 120 and 80 become "120/80" followed by a single unit label.
        /// </summary>
        public static string GetBloodPressureDisplay(Bp systolicValue, Bp diastolicValue, BloodPressureUnit displayUnit)
        {
            if (systolicValue == null || diastolicValue == null)
            {
                return String.Empty;
            }
            string systolic = BloodPressureConverter.ConvertToDisplay(systolicValue, displayUnit);
            string diastolic = BloodPressureConverter.ConvertToDisplay(diastolicValue, displayUnit);
            string bpUnit = BloodPressureUnitToStringConverter.Convert(displayUnit);

            return String.Format("{0}/{1} {2}", systolic, diastolic, bpUnit);                
        }

        /// <summary>
        /// Emits exactly one representation of the meal through the callbacks, in this priority:
        /// fixed meal type, positive carbs, positive calories, then meal size. A carb meal with 0
        /// carbs and 300 calories therefore shows the calories.
        /// </summary>
        public static void GetMealDisplay(
            LogBookEntry entry,
            Color mainTextColor,
            bool isAdvisorEnabled,
            Action<string> normalTextHandler,
            Action<TextRun> textRunHandler)
        {
            if (entry.Meal.IsFixedMeal)
            {
                normalTextHandler(entry.Meal.FixedMealType.DisplayString());
            }
            else if (entry.Meal.IsCarb && CarbConverter.ConvertToDecimal(entry.Meal.CarbAmount, entry.GetCarbUnit()) > 0)
            {
                // Carbs go through a TextRun because the advisor form needs a strike-through and a
                // coloured check mark.
                textRunHandler(BuildCarbDisplayString(entry, mainTextColor, isAdvisorEnabled));
            }
            else if (entry.Meal.CalorieAmount != null && CalorieConverter.ConvertToDecimal(entry.Meal.CalorieAmount, entry.GetCalorieUnit()) > 0)
            {
                normalTextHandler(GetCalorieDisplay(entry.Meal.CalorieAmount, entry.GetCalorieUnit()));
            }
            else
            {
                // Fallback when nothing above applies, including zero carbs and zero calories.
                normalTextHandler(GetMealSizeDisplay(entry.Meal.Size));
            }
        }

        public static string GetMealSizeDisplay(MealSize mealSize)
        {
            return MealSizeToStringConverter.Convert(mealSize);
        }

        /// <summary>
        /// The enum's integer value fills the localized template, so the shown number depends on
        /// the enum's numeric values.
        /// </summary>
        public static string GetEnergyLevelDisplay(EnergyLevelType energyLevel)
        {
            return string.Format(AppResources.LogbookDetailsEnergy, (int)energyLevel);
        }

        /// <summary>
        /// A null amount gives an empty string; otherwise the converted amount and unit label are
        /// joined by the default template.
        /// </summary>
        public static string GetCalorieDisplay(Calorie value, CalorieUnit displayUnit)
        {
            if (value == null)
            {
                return string.Empty;
            }

            string calorieUnit = CalorieUnitToStringConverter.Convert(displayUnit);
            return string.Format(DefaultValueFormatString, CalorieConverter.ConvertToDisplay(value, displayUnit), calorieUnit);
        }

        /// <summary>
        /// Same pattern as the calorie display, with the carb display-unit label.
        /// </summary>
        public static string GetCarbDisplay(Carb value, CarbUnit displayUnit)
        {
            if (value == null)
            {
                return string.Empty;
            }

            string carbUnit = CarbDisplayUnitToStringConverter.Convert(displayUnit);
            return string.Format(DefaultValueFormatString, CarbConverter.ConvertToDisplay(value, displayUnit), carbUnit);
        }

        /// <summary>
        /// Advisor styling applies only when the advisor is enabled, the entry has a displayable
        /// recommendation, and its type is EAT. Every other case shows the logged carb amount in
        /// the normal colour.
        /// </summary>
        public static TextRun BuildCarbDisplayString(LogBookEntry entry, Color normalTextColor, bool advisorEnabled)
        {
            if (advisorEnabled && entry.HasDisplayableRecommendation)
            {
                if (entry.RecommendationAction.RecType.Value == RecommendationAction.RecommendationType.EAT)
                {
                    return BuildAdvisorCarbDisplay(entry.RecommendationAction, entry.GetCarbUnit(), normalTextColor);
                }
            }

            TextRun run = new TextRun();
            run.AddText(GetCarbDisplay(entry.Meal.CarbAmount, entry.GetCarbUnit()), normalTextColor);
            return run;
        }

        /// <summary>
        /// When the advice was followed, shows the actual amount plus a green check. Otherwise, for
        /// example with 30 recommended and 20 eaten, it shows 30 struck through in red, two spaces,
        /// then 20, both in the display unit.
        /// </summary>
        public static TextRun BuildAdvisorCarbDisplay(RecommendationAction recommendationAction, CarbUnit displayUnit, Color normalTextColor)
        {
            TextRun run = new TextRun();
            // Recommendation amounts are built as grams; GetCarbDisplay converts them to the
            // caller's display unit.
            var recCarbEat = new Carb(Convert.ToDecimal(recommendationAction.RecCarbEat.Value), CarbUnit.Grams);
            var actualCarbs = new Carb(Convert.ToDecimal(recommendationAction.ActualCarbs.Value), CarbUnit.Grams);

            if (recommendationAction.FollowedEatRecommendation)
            {
                run.AddText(GetCarbDisplay(actualCarbs, displayUnit), normalTextColor);
                run.AddText("✓", AppColors.GreenHighlightColor);
            }
            else
            {
                run.AddStrikeThroughText(GetCarbDisplay(recCarbEat, displayUnit), normalTextColor, AppColors.RedStrikeThroughColor);
                run.AddText("  ", normalTextColor);
                run.AddText(GetCarbDisplay(actualCarbs, displayUnit), normalTextColor);
            }
            return run;
        }

        /// <summary>
        /// Converts to a display string first, so an empty conversion result yields an empty string
        /// through the overload below.
        /// </summary>
        public static string GetWeightDisplay(Weight weight, WeightUnit displayUnit)
        {
            return GetWeightDisplay(WeightConverter.ConvertToDisplay(weight, displayUnit), displayUnit);
        }

        /// <summary>
        /// Null or empty input returns an empty string, so a unit label is never shown without a
        /// value.
        /// </summary>
        public static string GetWeightDisplay(string weightString, WeightUnit displayUnit)
        {
            if (string.IsNullOrEmpty(weightString))
            {
                return string.Empty;
            }

            string weightUnit = WeightUnitToStringConverter.Convert(displayUnit);
            return string.Format(DefaultValueFormatString, weightString, weightUnit);
        }

        /// <summary>
        /// Produces up to two lines. The type title goes first, then duration in minutes; intensity
        /// goes after a bullet if there is a duration, otherwise on its own line. For example,
        /// type, 30 minutes and an intensity give the title, a newline, then "30", the minute
        /// label, the bullet and the intensity.
        /// </summary>
        public static string GetExerciseDisplay(Exercise exercise)
        {
            if (exercise == null || exercise == Exercise.Default)
            {
                return String.Empty;
            }

            // The type is compared to the None type by title, not by reference.
            bool showExerciseType = exercise.Type.Title != ExerciseType.None.Title;
            bool showDuration = exercise.Duration.HasValue;
            bool showExerciseIntensity = exercise.Intensity != Exercise.IntensityType.NONE;

            var sb = new StringBuilder();
            if (showExerciseType)
            {
                sb.Append(exercise.Type.Title);
            }
            if (showDuration)
            {
                if (showExerciseType)
                {
                    // The line break is added only when a title precedes it, so the duration never
                    // starts with a blank line.
                    sb.AppendLine();
                }
                sb.AppendFormat(DefaultValueFormatString, exercise.Duration.Value, AppResources.TipMinUnits);
            }
            if (showExerciseIntensity)
            {
                string intensity = ExerciseIntensityToStringConverter.Convert(exercise.Intensity);
                if (showDuration)
                {
                    sb.AppendFormat(" {0} {1}", AppResources.FirstLevelBulletpoint, intensity);
                }
                else
                {
                    // This break can lead the text when no title exists; the final Trim removes
                    // it.
                    sb.AppendLine();
                    sb.Append(intensity);
                }
            }
            // Trim strips any leading or trailing line breaks left by the steps above.
            return sb.ToString().Trim();
        }

        /// <summary>
        /// Writes one medication per line; Trim drops the final line break, and an empty collection
        /// gives an empty string.
        /// </summary>
        public static string GetMedicationsDisplay(IEnumerable<Medication> medications)
        {
            var sb = new StringBuilder();
            foreach (var medication in medications)
            {
                sb.AppendLine(medication.Text);
            }
            return sb.ToString().Trim();
        }

        /// <summary>
        /// Same one-per-line pattern, using each health event's title.
        /// </summary>
        public static string GetHealthEventsDisplay(IEnumerable<HealthEvent> healthEvents)
        {
            var sb = new StringBuilder();
            foreach (var healthEvent in healthEvents)
            {
                sb.AppendLine(healthEvent.Title);
            }
            return sb.ToString().Trim();
        }

        /// <summary>
        /// Same one-per-line pattern, using each note's text.
        /// </summary>
        public static string GetNotesDisplay(IEnumerable<Note> notes)
        {
            var sb = new StringBuilder();
            foreach (var note in notes)
            {
                sb.AppendLine(note.Text);
            }
            return sb.ToString().Trim();
        }

        /// <summary>
        /// A bG picture always wins. Otherwise fieldOrders is walked in the caller's order,
        /// skipping Bg, and the first picture matching a field's type is returned; null if none
        /// match.
        /// </summary>
        public static Picture GetPictureToDisplay(LogBookEntry logBookEntry, IEnumerable<LogBookEntryField> fieldOrders)
        {
            Picture pictureToDisplay = logBookEntry.Pictures.FirstOrDefault(p => p.AssociatedEntry == Picture.PictureType.Bg);
            if (pictureToDisplay != null)
            {
                return pictureToDisplay;
            }

            // Select picture based on preference order
            foreach (LogBookEntryField field in fieldOrders.Where(f => f != LogBookEntryField.Bg).ToList())
            {
                // Fields without a picture type yield null and are passed over.
                Picture.PictureType? pictureType = GetPictureTypeForField(field);
                if (pictureType != null)
                {
                    pictureToDisplay = logBookEntry.Pictures.FirstOrDefault(p => p.AssociatedEntry == pictureType);
                    if (pictureToDisplay != null)
                    {
                        return pictureToDisplay;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// EnergyLevel, Notes and None have no picture type. Any unlisted field throws, which also
        /// makes GetPictureToDisplay throw rather than skip it.
        /// </summary>
        private static Picture.PictureType? GetPictureTypeForField(LogBookEntryField field)
        {
            switch (field)
            {
            case LogBookEntryField.Meal:
                return Picture.PictureType.Meal;
            case LogBookEntryField.Exercise:
                return Picture.PictureType.Exercise;
            case LogBookEntryField.Insulin:
                return Picture.PictureType.Insulin;
            case LogBookEntryField.Weight:
                return Picture.PictureType.Weight;
            case LogBookEntryField.Medication:
                return Picture.PictureType.Medications;
            case LogBookEntryField.BloodPressure:
                return Picture.PictureType.BloodPressure;
            case LogBookEntryField.HealthState:
                return Picture.PictureType.HealthEvents;
            case LogBookEntryField.EnergyLevel:
            case LogBookEntryField.Notes:
            case LogBookEntryField.None:
                return null;
            default:    
                throw new ArgumentOutOfRangeException("field", "Unknown field type: " + field);
            }
        }

        /// <summary>
        /// Returns null when no dose was logged. Advisor styling applies when enabled, displayable,
        /// and the type is not EAT, which complements BuildCarbDisplayString, where EAT is handled.
        /// </summary>
        public static TextRun GetInsulinDisplay(LogBookEntry logBookEntry, Color normalTextColor, bool advisorEnabled, bool includeAdditionalDetails)
        {
            if (!logBookEntry.Insulin.Dose.HasValue)
            {
                return null;
            }

            if (advisorEnabled && logBookEntry.HasDisplayableRecommendation)
            {
                if (logBookEntry.RecommendationAction.RecType.Value != RecommendationAction.RecommendationType.EAT)
                {
                    return BuildAdvisorInsulinString(logBookEntry, normalTextColor, includeAdditionalDetails);
                }
            }

            return BuildNormalInsulinString(logBookEntry.Insulin, normalTextColor);
        }

        /// <summary>
        /// The dose is shown with up to two decimals, so 4.50 units becomes "4.5".
        /// </summary>
        public static string GetInsulinActualDoseText(LogBookEntry logBookEntry)
        {
            return string.Format(DefaultValueFormatString, VariableDecimalPlaceString(logBookEntry.Insulin.Dose.Value, 0, 2), AppResources.EntryInsulinUnits);
        }

        /// <summary>
        /// Returns an empty string when no recommended total exists.
        /// </summary>
        public static string GetRecommendedInsulinDoseText(LogBookEntry logBookEntry)
        {
            if (!logBookEntry.RecommendationAction.RecTotalInject.HasValue)
            {
                return string.Empty;
            }
            return string.Format(DefaultValueFormatString, VariableDecimalPlaceString((decimal)logBookEntry.RecommendationAction.RecTotalInject.Value, 0, 2), AppResources.EntryInsulinUnits);
        }

        /// <summary>
        /// Looks up the display name in InsulinConfiguration by the dose's type id.
        /// </summary>
        public static string GetInsulinName(LogBookEntry logBookEntry)
        {
            return InsulinConfiguration.ForId(logBookEntry.Insulin.Type.Id).Name;
        }

        /// <summary>
        /// Fills the template with the bG-correction part and the carb part of the recommendation,
        /// each followed by the units label.
        /// </summary>
        public static string GetInsulinBgCorrectionText(LogBookEntry logBookEntry)
        {
            string recBgInject = VariableDecimalPlaceString((decimal)logBookEntry.RecommendationAction.RecBgInject.Value, 0, 2);
            string recCarbInject = VariableDecimalPlaceString((decimal)logBookEntry.RecommendationAction.RecCarbInject.Value, 0, 2);
            return string.Format(AppResources.BgCorrectionWithBoth, recBgInject, AppResources.EntryInsulinUnits, recCarbInject, AppResources.EntryInsulinUnits);
        }

        /// <summary>
        /// If the advice was followed, shows the actual dose, a green check, then the name.
        /// Otherwise it shows the recommended dose struck through in red, then the actual dose and
        /// name. With details requested, the correction breakdown follows on a new line.
        /// </summary>
        private static TextRun BuildAdvisorInsulinString(LogBookEntry logBookEntry, Color normalTextColor, bool includeAdditionalDetails)
        {
            TextRun textRun = new TextRun();
            string actualDoseText = GetInsulinActualDoseText(logBookEntry);
            string insulinName = GetInsulinName(logBookEntry);

            if (logBookEntry.RecommendationAction.FollowedInjectRecommendation)
            {
                textRun.AddText(actualDoseText + " ", normalTextColor);
                textRun.AddText("✓", AppColors.GreenHighlightColor);
                textRun.AddText(" " + insulinName, normalTextColor);
            }
            else
            {
                // When there is no recommended total this is an empty string, so only the actual
                // dose remains visible.
                textRun.AddStrikeThroughText(GetRecommendedInsulinDoseText(logBookEntry), normalTextColor, AppColors.RedStrikeThroughColor);
                textRun.AddText(string.Format(" {0} {1}", actualDoseText, insulinName), normalTextColor);
            }

            if (includeAdditionalDetails)
            {
                textRun.AddText(System.Environment.NewLine, normalTextColor);
                textRun.AddText(GetInsulinBgCorrectionText(logBookEntry), normalTextColor);
            }

            return textRun;
        }

        /// <summary>
        /// The plain form is "dose units name", all in the normal colour.
        /// </summary>
        private static TextRun BuildNormalInsulinString(InsulinDose insulinDose, Color normalTextColor)
        {
            string doseValue = VariableDecimalPlaceString(insulinDose.Dose.Value, 0, 2);
            string insulinName = InsulinConfiguration.ForId(insulinDose.Type.Id).Name;
            string finalString = null;

            if (doseValue != null)
            {
                finalString = string.Format("{0} {1} {2}", doseValue, AppResources.EntryInsulinUnits, insulinName);
            }

            TextRun textRun = new TextRun();
            textRun.AddText(finalString, normalTextColor);
            return textRun;
        }

        /// <summary>
        /// Rounds to maxDecimalPlaces away from zero, then uses the remaining fractional digits (or
        /// the minimum, if larger) as optional '#' places in the current UI culture. For example,
        /// 2.125 with max 2 rounds to 2.13 and prints as "2.13".
        /// </summary>
        public static string VariableDecimalPlaceString(decimal value, int minDecimalPlaces, int maxDecimalPlaces)
        {
            var v = Math.Round(value, maxDecimalPlaces, MidpointRounding.AwayFromZero);
            int actualDp = DecimalOperations.GetFractionalDigits(v);
            string format = "0." + new string('#', Math.Max(minDecimalPlaces, actualDp));
            return v.ToString(format, System.Globalization.CultureInfo.CurrentUICulture.NumberFormat);
        }

        /// <summary>
        /// All passes every entry and LatestEntry passes none. The others pass an entry when it
        /// holds that kind of data, and an unknown filter throws.
        /// </summary>
        public static bool IsValidForDisplay(LogBookEntry entry, LogBookFilterType filter)
        {
            switch (filter)
            {
            case LogBookFilterType.All:
                return true;
            case LogBookFilterType.LatestEntry:
                return false;
            case LogBookFilterType.bG:
                return entry.BgValue.HasBgValue;
            case LogBookFilterType.MealMetric:
                Meal meal = entry.Meal;
                // IsCarb alone is enough here even with zero carbs, unlike GetMealDisplay, which
                // requires a positive amount.
                return ((meal.Size != MealSize.None) || (meal.IsCalorie) || (meal.IsCarb) || (meal.IsFixedMeal));
            case LogBookFilterType.Energy:
                return entry.EnergyLevelType != EnergyLevelType.None;
            case LogBookFilterType.Exercise:
                return entry.Exercise.HasValue;
            case LogBookFilterType.Insulin:
                // An entry passes when its insulin differs from InsulinDose.Empty.
                return entry.Insulin != InsulinDose.Empty;
            case LogBookFilterType.BloodPressure:
                return entry.BloodPressure.HasValue;
            case LogBookFilterType.Note:
                return entry.Notes.Any();
            case LogBookFilterType.HealthState:
                return entry.HealthEvents.Any();
            case LogBookFilterType.Medication:
                return entry.Medications.Any();
            case LogBookFilterType.Weight:
                return entry.Weight != null;
            default:
                throw new ArgumentOutOfRangeException("Unknown filter type: " + filter);
            }
        }
    }
}
