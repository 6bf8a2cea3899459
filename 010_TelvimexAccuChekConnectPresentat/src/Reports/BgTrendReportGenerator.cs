/*
 * Builds the text of a blood-glucose trend sharing report by filling @@ placeholder tokens in the
 * base ReportGenerator's _builder and returning that text. RenderReport reloads the shared
 * BgTrendStatistics, then fills the header, key and statistics table. Only when bolus settings
 * exist and basic setup is complete does it also fill the advisor settings, exercise and health
 * events, an optional fixed-meal insulin row and one row per time block. Row-level pieces are each
 * filled in their own StringBuilder from the private HTML templates and only then inserted whole
 * into the main builder. Token order matters where one token name is a prefix of another.
 */
namespace Telvimex.AccuChekConnect.Presentation.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    using Localization.App;

    using Core;
    using Core.DomainModel;
    using Core.DomainModel.Calc;
    using Core.Math;
    using Core.Persistence;
    using Core.Presentation.Converters;

    /// <summary>
    /// Each RenderReport call works on the base class's _builder. The output is whatever that
    /// builder holds after all the Replace calls made on the chosen path.
    /// </summary>
    public class BgTrendReportGenerator : ReportGenerator
    {
        private readonly IBolusSettingsRepository _bolusSettingsRepository;
        private readonly IHealthStateRepository _healthStateRepository;
        private readonly ITimeBlockRepository _timeBlockRepository;
        private readonly IUserSettings _userSettings;

        /// <summary>
        /// Shared statistics source. RenderReport calls ReloadData on it before any getter is read,
        /// so every value in the statistics table comes from that reload.
        /// </summary>
        private readonly BgTrendStatistics _stats;

        /// <summary>
        /// Template for one time-block row: time, BG target range, carb ratio and insulin
        /// sensitivity. RenderTimeBlock fills it in its own builder. The carb-ratio cell's style
        /// token is replaced only when the fixed meal advisor is on.
        /// </summary>
        private const string TimeBlocks = "<tr>"
                                          + "<td id=\"stats-column\" class=\"label-column\">@@TIMEBLOCK-RANGE</td>"
                                          + "<td id=\"stats-column\" >@@BG-TARGET-RANGE</td>"
                                          + "<td style=\"@@THE-CARB-RATIO-VALUE-VISIBILITY@@\" id=\"stats-column\" >@@CARB-RATIO</td>"
                                          + "<td id=\"stats-column\" >@@INSULIN-SENSITIVITY</td>"
                                          + "</tr>";

        /// <summary>
        /// Fragment for one exercise type or health event with its signed percentage effect.
        /// RenderExerciseType and RenderHealthEvent both use it and fill it the same way.
        /// </summary>
        private const string ExerciseHealthStateWithEffect = "<table>"
                                                             + "<tr>"
                                                             + "<td id=\"he-colums\">@@ADVISOR-EVENT</td>"
                                                             + "<td id=\"he-value-colums\">@@ADVISOR-EV</td>"
                                                             + "</tr>"
                                                             + "</table>";

        /// <summary>
        /// Two-row fragment for fixed meal insulin doses: a header row of meal names, then a row of
        /// amounts. Each amount is followed by the insulin unit token, which appears in all four
        /// value cells.
        /// </summary>
        private const string MealInsulinAmountRow = "<tr>\n" +
                                                    "    <td></td>\n" +
                                                    "    <td id=\"colum-header\" style=\"border-bottom: 1px solid #000000\">@@BREAKFAST-TITLE@@</td> \n" +
                                                    "    <td id=\"colum-header\" style=\"border-bottom: 1px solid #000000\">@@LUNCH-TITLE@@</td>\n" +
                                                    "    <td id=\"colum-header\" style=\"border-bottom: 1px solid #000000\">@@DINNER-TITLE@@</td>\n" +
                                                    "    <td id=\"colum-header\" style=\"border-bottom: 1px solid #000000\">@@SNACK-TITLE@@</td>\n" +
                                                    "</tr>\n" +
                                                    "<tr>\n" +
                                                    "    <td></td>\n" +
                                                    "    <td id=\"stats-column\" style=\"border-left: 1px solid #000000\" >@@BREAKFAST-VALUE@@ @@INSULIN-UNITS@@</td>\n" +
                                                    "    <td id=\"stats-column\" >@@LUNCH-VALUE@@ @@INSULIN-UNITS@@</td> \n" +
                                                    "    <td id=\"stats-column\" >@@DINNER-VALUE@@ @@INSULIN-UNITS@@</td>\n" +
                                                    "    <td id=\"stats-column\" >@@SNACK-VALUE@@ @@INSULIN-UNITS@@</td>\n" +
                                                    "</tr>";

        /// <summary>
        /// Only stores its arguments. No repository or setting is read until RenderReport runs.
        /// </summary>
        public BgTrendReportGenerator(
            BgTrendStatistics bgTrendStatistics,
            IBolusSettingsRepository bolusSettingsRepository,
            IHealthStateRepository healthStateRepository,
            ITimeBlockRepository timeBlockRepository,
            IUserSettings userSettings)
        {
            this._bolusSettingsRepository = bolusSettingsRepository;
            this._healthStateRepository = healthStateRepository;
            this._timeBlockRepository = timeBlockRepository;
            this._stats = bgTrendStatistics;
            this._userSettings = userSettings;
        }

        /// <summary>
        /// The start and end dates only fill header labels; the statistics come from ReloadData,
        /// which takes no range. Bolus settings are read once, and the same object feeds every
        /// advisor step below.
        /// </summary>
        public virtual string RenderReport(DateTimeWrapper startDate, DateTimeWrapper endDate)
        {
            BolusSettings settings = this._bolusSettingsRepository.GetBolusSettings();

            // Must run before RenderStatistics so that the table reads freshly loaded values
            // rather than those from an earlier render.
            this._stats.ReloadData();
            this.RenderHeader(startDate, endDate);

            this.RenderKey();
            this.RenderStatistics();

            // Null settings or an incomplete basic setup hide the whole advisor block through
            // @@VISIBILITY. On that path none of the advisor, event, meal-row or time-block tokens
            // are filled.
            if ((settings != null) && settings.CompletedBasicSetup)
            {
                this.Replace("@@VISIBILITY", "display: block;");

                // With the fixed meal advisor on, the meal-dose row is inserted and the carb-ratio
                // header is hidden. Otherwise the row token is cleared and the header style left
                // empty. RenderTimeBlock makes the matching choice for each row's carb-ratio cell.
                if (this._userSettings.UseFixedMealAdvisor)
                {
                    this.RenderMealInsulinAmount(settings);
                    this.Replace("@@THE-CARB-RATIO-VISIBILITY@@", "display: none;");
                }
                else
                {
                    this.Replace("@@MEAL-INSULIN-ROW@@", string.Empty);
                    this.Replace("@@THE-CARB-RATIO-VISIBILITY@@", string.Empty);

                }

                IEnumerable<ExerciseType> exerciseTypes = this._healthStateRepository.GetAllExerciseTypes();
                IEnumerable<HealthEvent> healthEvents = this._healthStateRepository.GetAllHealthEvents();
                this.RenderAdvisorSettings(settings, exerciseTypes, healthEvents);

                // Materialised into a list so RenderTimeBlocks can check for an empty set and then
                // loop over the same items.
                List<TimeBlock> timeBlocks = this._timeBlockRepository.GetTimeBlocks().ToList();
                this.RenderTimeBlocks(timeBlocks, settings);
            }
            else
            {
                this.HideAdvisorSettings();
            }

            // The returned text is the base builder after all replacements. Tokens belonging to a
            // path that was not taken are not replaced here.
            return this._builder.ToString();
        }

        private void HideAdvisorSettings()
        {
            this.Replace("@@VISIBILITY", "display: none;");
        }

        private void RenderHeader(DateTimeWrapper startDate, DateTimeWrapper endDate)
        {
            this.Replace("@@REPORT-TITLE", AppResources.BgTrendSharingReportTitle);
            // The name resource decides the order of first and last name. Trim drops whitespace
            // left at either end of the formatted result, for example when one name part is empty.
            this.Replace("@@NAME", string.Format(AppResources.SharingReportNameOrder, this._userSettings.FirstName, this._userSettings.LastName).Trim());

            this.Replace("@@DATE-OF-BIRTH", AppResources.BgTrendSharingReportDateOfBirth);
            var dateOfBirth = this._userSettings.DateOfBirth;
            if (dateOfBirth != null)
            {
                this.Replace("@@BIRTH-DATE", UIDateTimeFormatter.DateTimeWrapperToDateString(dateOfBirth));
            }
            else
            {
                this.Replace("@@BIRTH-DATE", null);
            }

            this.Replace("@@REPORT-START-DATE", UIDateTimeFormatter.DateTimeWrapperToDateString(startDate));
            this.Replace("@@REPORT-END-DATE", UIDateTimeFormatter.DateTimeWrapperToDateString(endDate));
        }

        private void RenderKey()
        {
            this.Replace("@@KEY-TITLE", AppResources.BgTrendSharingReportKeyTitle);
            this.Replace("@@KEY-MEASUREMENT", AppResources.BgTrendSharingReportKeyMeasurement);

            this.Replace("@@KEY-HYPER-LIMIT", AppResources.BgTrendSharingReportKeyHyperLimit);
            this.Replace("@@KEY-LOW-LIMIT", AppResources.BgTrendSharingReportKeyLowLimit);
            this.Replace("@@KEY-HYPO-LIMIT", AppResources.BgTrendSharingReportKeyHypoLimit);
            this.Replace("@@KEY-ABOVE-MAX", AppResources.BgTrendSharingReportKeyAboveMax);

            this.Replace("@@KEY-HI", AppResources.Hi);
            this.Replace("@@KEY-LO", AppResources.Lo);
        }

        /// <summary>
        /// Labels first, then values. All values are read from the already reloaded _stats.
        /// </summary>
        private void RenderStatistics()
        {
            this.RenderStatisticsTableLabels();
            this.RenderStatisticsTableContents();
        }

        private void RenderStatisticsTableLabels()
        {
            this.Replace("@@STATISTICS-TITLE", AppResources.SharingReportStatsTitle);
            this.Replace("@@STATISTICS-HEADER-BG", AppResources.SharingReportStatsBgHeader);
            this.Replace("@@BEFORE-MEAL-HEADER", AppResources.SharingReportStatsBeforeMealHeader);
            this.Replace("@@AFTER-MEAL-HEADER", AppResources.SharingReportStatsAfterMealHeader);
            this.Replace("@@TOTAL-HEADER", AppResources.SharingReportStatsTotalHeader);

            this.Replace("@@STAT-LABEL-NUMBER-TESTS", AppResources.SharingReportStatsNumberTestsLabel);
            this.Replace("@@STAT-LABEL-AVERAGE", AppResources.SharingReportStatsAverageLabel);
            // This unit label comes from the user's BgUnit setting through the converter, not from
            // a fixed resource string.
            this.Replace("@@STAT-LABEL-BG-UNITS", BloodGlucoseUnitToStringConverter.Convert(this._userSettings.BgUnit));
            this.Replace("@@STAT-LABEL-STANDARD-DEV", AppResources.SharingReportStatsStandardDeviationLabel);

            this.Replace("@@STAT-LABEL-ABOVE-TARGET", AppResources.SharingReportStatsAboveTargetLabel);
            this.Replace("@@STAT-LABEL-WITHIN-TARGET", AppResources.SharingReportStatsWithinTargetLabel);
            this.Replace("@@STAT-LABEL-BELOW-TARGET", AppResources.SharingReportStatsBelowTargetLabel);
            this.Replace("@@STAT-LABEL-HYPO", AppResources.SharingReportStatsHypoLabel);

            this.Replace("@@STAT-LABEL-AVG-TESTS-PER-DAY", AppResources.SharingReportStatsAverageTestsPerDay);
            this.Replace("@@STAT-LABEL-CALS-CARBS-PER-DAY", AppResources.SharingReportStatsCaloriesCarbsPerDay);
        }

        private void RenderStatisticsTableContents()
        {
            // Counts and percentages go to Replace exactly as the statistics getters return them.
            // Only BG averages and standard deviations pass through FormatBgToDisplay, which shows
            // EmptyField when no value exists.
            this.Replace("@@BEFORE-NUMBER-TESTS", this._stats.GetBeforeMealNumberOfTests());
            this.Replace("@@AFTER-NUMBER-TESTS", this._stats.GetAfterMealNumberOfTests());
            this.Replace("@@TOTAL-NUMBER-TESTS", this._stats.GetTotalNumberOfTests());

            var beforeBgAvg = this.FormatBgToDisplay(this._stats.GetBeforeMealAverageBg());
            this.Replace("@@BEFORE-BG-AVG", beforeBgAvg);

            var afterBgAvg = this.FormatBgToDisplay(this._stats.GetAfterMealAverageBg());
            this.Replace("@@AFTER-BG-AVG", afterBgAvg);

            var totalBgAvg = this.FormatBgToDisplay(this._stats.GetTotalAverageBg());
            this.Replace("@@TOTAL-BG-AVG", totalBgAvg);

            var beforeBgSd = this.FormatBgToDisplay(this._stats.GetStandardDeviationForBeforeMealEntries());
            this.Replace("@@BEFORE-BG-SD", beforeBgSd);

            var afterBgSd = this.FormatBgToDisplay(this._stats.GetStandardDeviationForAfterMealEntries());
            this.Replace("@@AFTER-BG-SD", afterBgSd);

            var totalBgSd = this.FormatBgToDisplay(this._stats.GetTotalBgStandardDeviation());
            this.Replace("@@TOTAL-BG-SD", totalBgSd);

            this.Replace("@@BEFORE-ABOVE-PERCENT", this._stats.GetBeforeMealAboveTargetRangePercentage());
            this.Replace("@@BEFORE-ABOVE-COUNT", this._stats.GetBeforeMealAboveTargetRangeCount());

            this.Replace("@@AFTER-ABOVE-PERCENT", this._stats.GetAfterMealAboveTargetRangePercentage());
            this.Replace("@@AFTER-ABOVE-COUNT", this._stats.GetAfterMealAboveTargetRangeCount());

            this.Replace("@@TOTAL-ABOVE-PERCENT", this._stats.GetTotalAboveTargetRangePercentage());
            this.Replace("@@TOTAL-ABOVE-COUNT", this._stats.GetTotalAboveTargetRangeCount());

            this.Replace("@@BEFORE-WITHIN-PERCENT", this._stats.GetBeforeMealWithinTargetRangePercentage());
            this.Replace("@@BEFORE-WITHIN-COUNT", this._stats.GetBeforeMealWithinTargetRangeCount());

            this.Replace("@@AFTER-WITHIN-PERCENT", this._stats.GetAfterMealWithinTargetRangePercentage());
            this.Replace("@@AFTER-WITHIN-COUNT", this._stats.GetAfterMealWithinTargetRangeCount());

            this.Replace("@@TOTAL-WITHIN-PERCENT", this._stats.GetTotalWithinTargetRangePercentage());
            this.Replace("@@TOTAL-WITHIN-COUNT", this._stats.GetTotalWithinTargetRangeCount());

            this.Replace("@@BEFORE-BELOW-PERCENT", this._stats.GetBeforeMealBelowTargetRangePercentage());
            this.Replace("@@BEFORE-BELOW-COUNT", this._stats.GetBeforeMealBelowTargetRangeCount());

            this.Replace("@@AFTER-BELOW-PERCENT", this._stats.GetAfterMealBelowTargetRangePercentage());
            this.Replace("@@AFTER-BELOW-COUNT", this._stats.GetAfterMealBelowTargetRangeCount());

            this.Replace("@@TOTAL-BELOW-PERCENT", this._stats.GetTotalBelowTargetRangePercentage());
            this.Replace("@@TOTAL-BELOW-COUNT", this._stats.GetTotalBelowTargetRangeCount());

            this.Replace("@@BEFORE-HYPO-PERCENT", this._stats.GetBeforeMealHypoglycemicRangePercentage());
            this.Replace("@@BEFORE-HYPO-COUNT", this._stats.GetBeforeMealHypoglycemicRangeCount());

            this.Replace("@@AFTER-HYPO-PERCENT", this._stats.GetAfterMealHypoglycemicRangePercentage());
            this.Replace("@@AFTER-HYPO-COUNT", this._stats.GetAfterMealHypoglycemicRangeCount());

            this.Replace("@@TOTAL-HYPO-PERCENT", this._stats.GetTotalHypoglycemicRangePercentage());
            this.Replace("@@TOTAL-HYPO-COUNT", this._stats.GetTotalHypoglycemicRangeCount());

            // Average tests per day is turned into one-decimal text. Text of exactly 0.0 is
            // replaced by EmptyField: an average of 0 shows as EmptyField, while 2.5 stays 2.5.
            string avgTestsPerDay = DoubleOperations.DoubleToOneDecimalString(this._stats.GetAverageNumberOfTestsPerDay());
            if (avgTestsPerDay.Equals("0.0"))
            {
                avgTestsPerDay = AppResources.EmptyField;
            }

            this.Replace("@@TOTAL-AVG-TESTS-PER-DAY", avgTestsPerDay);

            // Calories and carbs are converted into the user's chosen unit, then joined by a
            // single space to that unit's label.
            string calsPerDay = CalorieConverter.ConvertAveragesToDisplay(this._stats.GetAverageCaloriesPerDay(), this._userSettings.CalorieUnit) + " " + CalorieUnitToStringConverter.Convert(this._userSettings.CalorieUnit);
            this.Replace("@@TOTAL-CALS-PER-DAY", calsPerDay);

            string carbsPerDay = CarbConverter.ConvertAveragesToDisplay(this._stats.GetAverageCarbsPerDay(), this._userSettings.CarbUnit) + " " + CarbDisplayUnitToStringConverter.Convert(this._userSettings.CarbUnit);
            this.Replace("@@TOTAL-CARBS-PER-DAY", carbsPerDay);
        }

        /// <summary>
        /// Fills the advisor settings block in this order: the events list, then section titles and
        /// field labels, then the option values via RenderOptionsValues. The event fragments are
        /// already filled when inserted, so they carry no open tokens for the later replacements to
        /// hit.
        /// </summary>
        private void RenderAdvisorSettings(BolusSettings bolusSettings, IEnumerable<ExerciseType> exerciseTypes, IEnumerable<HealthEvent> healthEvents)
        {
            DateTimeWrapper timeStamp = bolusSettings.TimeStamp;

            // Render the events section.
            this.RenderHealthAndExerciseEvents(exerciseTypes, healthEvents);

            // Render the settings.
            this.Replace("@@ADVISOR-SETTINGS-TITLE", AppResources.TrAdvisorSettings);

            // Without a time stamp the last-changed line becomes empty. With one, the stamp is
            // formatted in its own time zone, not the device's.
            if (timeStamp != null)
            {
                this.Replace("@@ADVISOR-SETTINGS-LAST-CHANGED-TITLE", string.Format(AppResources.TrAdvisorSettingsLastChanged, UIDateTimeFormatter.DateTimeWrapperToUnifiedStringWithTimeZone(timeStamp, timeStamp.TimeZone)));
            }
            else
            {
                this.Replace("@@ADVISOR-SETTINGS-LAST-CHANGED-TITLE", string.Empty);
            }

            this.Replace("@@ADVISOR-OPTIONS", AppResources.TrAdvisorOptions);
            this.Replace("@@ADVISOR-EXERCISE-HEALTH-EVENTS", AppResources.TrAdvisorHeTitle);

            // INSULIN
            this.Replace("@@ADVISOR-AC", AppResources.InsulinDetailsActingTime);
            this.Replace("@@ADVISOR-OT", AppResources.InsulinDetailsOffsetTime);

            // DOSE
            this.Replace("@@ADVISOR-MID", AppResources.MaxSingleDoseTitle);
            this.Replace("@@ADVISOR-II", AppResources.TrInsulinIncrement);

            // CARBS
            this.Replace("@@ADVISOR-MR", AppResources.TrMealRise);
            this.Replace("@@ADVISOR-HL", AppResources.TrHypoLimit);
            this.Replace("@@ADVISOR-SS", AppResources.TrSnackSize);

            // TimeBlocks
            this.Replace("@@TIMEBLOCKS-HEADER", AppResources.TimeBlocks);
            // The BG target header gets a line break and the user's BG unit in parentheses.
            this.Replace("@@BG-TARGET-RANGE-HEADER", AppResources.TrBgTargetRangeHeader + "<br>(" + BloodGlucoseUnitToStringConverter.Convert(this._userSettings.BgUnit) + ")");
            // Only header tokens are filled in the main builder. The matching row tokens such as
            // @@CARB-RATIO and @@INSULIN-SENSITIVITY are filled inside each row's own builder, so
            // these prefix-sharing names never meet in one builder.
            this.Replace("@@CARB-RATIO-HEADER", AppResources.TrInsulinToCarbRatio);
            this.Replace("@@INSULIN-SENSITIVITY-HEADER", AppResources.TrInsulinSensitivityFactor);
            this.Replace("@@BLANK-CELL", string.Empty);

            this.RenderOptionsValues(bolusSettings);
        }

        /// <summary>
        /// Fills the value and unit pairs for insulin, dose and carb options. Null values show
        /// EmptyField, except the bolus increment, which falls back to 1.
        /// </summary>
        private void RenderOptionsValues(BolusSettings bolusSettings)
        {
            // Insulin
            var actingTime = bolusSettings.ActingTime == null ? AppResources.EmptyField
                                 : string.Format("{0}:{1:00}", bolusSettings.ActingTime.Value.Hours, bolusSettings.ActingTime.Value.Minutes);
            this.Replace("@@ACTING-TIME-VALUE", actingTime);
            this.Replace("@@ACTING-TIME-UNIT", AppResources.InsulinDetailsHours);

            var offsetTime = bolusSettings.OffsetTime == null ? AppResources.EmptyField
                                 : string.Format("{0}:{1:00}", bolusSettings.OffsetTime.Value.Hours, bolusSettings.OffsetTime.Value.Minutes);
            this.Replace("@@OFFSET-TIME-VALUE", offsetTime);
            this.Replace("@@OFFSET-TIME-UNIT", AppResources.InsulinDetailsHours);

            // Dose
            string maxInsulinDose = bolusSettings.MaxInsulinDose == null ? AppResources.EmptyField : bolusSettings.MaxInsulinDose.ToString();
            this.Replace("@@MAX-INSULIN-DOSE-VALUE", maxInsulinDose);
            this.Replace("@@MAX-INSULIN-DOSE-UNIT", AppResources.EntryInsulinUnits);

            // A null increment is shown as 1 rather than EmptyField. Current culture sets the
            // decimal separator, so 0.5 shows as 0,5 under a culture that uses a comma.
            double bolusIncrement = bolusSettings.BolusIncrement ?? 1;
            string bolusIncrementString = bolusIncrement.ToString(CultureInfo.CurrentCulture);
            this.Replace("@@INSULIN-INCREMENT-VALUE", bolusIncrementString);
            this.Replace("@@INSULIN-INCREMENT-UNIT", AppResources.EntryInsulinUnits);

            // Carbs
            string mealRise = AppResources.EmptyField;
            // Meal rise is stored in the bolus settings' own BG unit and converted to the user's
            // BG unit for display. The unit label beside it also uses the user's unit, so the two
            // agree.
            if (bolusSettings.MealRise != null)
            {
                mealRise = BgToStringConverter.ConvertToDisplay(
                    new Bg((decimal)bolusSettings.MealRise, bolusSettings.BgUnit),
                    this._userSettings.BgUnit);
            }

            this.Replace("@@MEAL-RISE-VALUE", mealRise);
            this.Replace("@@MEAL-RISE-UNIT", BloodGlucoseUnitToStringConverter.Convert(this._userSettings.BgUnit));

            // The hypo limit comes from user settings rather than bolus settings and has no
            // EmptyField fallback here.
            string hypoTarget = BgToStringConverter.ConvertToDisplay(this._userSettings.BgTargetHypo, this._userSettings.BgUnit);
            this.Replace("@@HYPO-LIMIT-VALUE", hypoTarget);
            this.Replace("@@HYPO-LIMIT-UNIT", BloodGlucoseUnitToStringConverter.Convert(this._userSettings.BgUnit));

            string snackSize;
            if (bolusSettings.SnackSize != null)
            {
                // Snack size is converted from the bolus settings' carb unit into the user's carb
                // unit, matching the unit label written next.
                snackSize = CarbConverter.ConvertToDisplay(new Carb((decimal)bolusSettings.SnackSize, bolusSettings.CarbUnit), this._userSettings.CarbUnit);
            }
            else
            {
                snackSize = AppResources.EmptyField;
            }

            this.Replace("@@SNACK-SIZE-VALUE", snackSize);
            this.Replace("@@SNACK-SIZE-UNIT", CarbDisplayUnitToStringConverter.Convert(this._userSettings.CarbUnit));
        }

        /// <summary>
        /// Fills one event fragment. Positive effects get an explicit plus sign, so 20 gives +20
        /// followed by the percent sign, while -15 keeps its own minus. Zero would show without a
        /// sign, but RenderHealthAndExerciseEvents skips zero effects.
        /// </summary>
        private string RenderHealthEvent(HealthEvent healthState)
        {
            StringBuilder healthHtml = new StringBuilder(ExerciseHealthStateWithEffect);

            int effect = healthState.Effect;
            string sign;
            if (effect > 0)
            {
                sign = "+" + effect + AppResources.PercentSign;
            }
            else
            {
                sign = effect + AppResources.PercentSign;
            }

            // @@ADVISOR-EVENT is filled before @@ADVISOR-EV, a prefix of it, so the shorter token
            // cannot match inside the longer one.
            this.Replace(healthHtml, "@@ADVISOR-EVENT", healthState.Title);
            this.Replace(healthHtml, "@@ADVISOR-EV", sign);
            return healthHtml.ToString();
        }

        /// <summary>
        /// Same sign rule and fill order as RenderHealthEvent, applied to an exercise type.
        /// </summary>
        private string RenderExerciseType(ExerciseType exercise)
        {
            StringBuilder exerciseHtml = new StringBuilder(ExerciseHealthStateWithEffect);

            int effect = exercise.Effect;
            string sign;
            if (effect > 0)
            {
                sign = "+" + effect + AppResources.PercentSign;
            }
            else
            {
                sign = effect + AppResources.PercentSign;
            }

            this.Replace(exerciseHtml, "@@ADVISOR-EVENT", exercise.Title);
            this.Replace(exerciseHtml, "@@ADVISOR-EV", sign);
            return exerciseHtml.ToString();
        }

        /// <summary>
        /// Appends every exercise type first, then every health event, in the order the repository
        /// returns them. It keeps only entries with a non-zero effect and also skips exercise types
        /// marked IsNone. If nothing qualifies, the token becomes an empty string.
        /// </summary>
        private void RenderHealthAndExerciseEvents(IEnumerable<ExerciseType> exerciseTypes, IEnumerable<HealthEvent> healthEvents)
        {
            StringBuilder eventList = new StringBuilder();

            foreach (ExerciseType exerciseType in exerciseTypes)
            {
                if (exerciseType.Effect != 0 && !exerciseType.IsNone)
                {
                    string state = this.RenderExerciseType(exerciseType);
                    eventList.Append(state);
                }
            }

            foreach (HealthEvent healthEvent in healthEvents)
            {
                if (healthEvent.Effect != 0)
                {
                    string state = this.RenderHealthEvent(healthEvent);
                    eventList.Append(state);
                }
            }

            this.Replace("@@EXERCISE-HEALTH-STATES-WITH-EFFECT", eventList.ToString());
        }

        /// <summary>
        /// Fills one row in its own builder. Null BG, carb or insulin parts show EmptyField; for
        /// example, a missing upper target gives the lower value, a dash and EmptyField. Both ratio
        /// cells read: insulin amount, insulin unit, colon, then the second amount and its unit.
        /// </summary>
        private string RenderTimeBlock(TimeBlock tb)
        {
            StringBuilder html = new StringBuilder(TimeBlocks);
            this.Replace(html, "@@TIMEBLOCK-RANGE", UIDateTimeFormatter.ConvertMinutesToUserTime(tb.DesiredTime.TotalMinutes()));
            this.Replace(html, "@@BG-TARGET-RANGE", string.Format("{0} - {1}", this.NullableBgToString(tb.TargetRange.Lower), this.NullableBgToString(tb.TargetRange.Upper)));
            this.Replace(html, "@@CARB-RATIO", string.Format("{0} {1} : {2} {3}", this.NullableInsulinToString((float)tb.CarbRatioInsulin), AppResources.EntryInsulinUnits, this.NullableCarbToString(tb.CarbRatioCarb), CarbDisplayUnitToStringConverter.Convert(this._userSettings.CarbUnit)));
            // When the fixed meal advisor is off, this style token is not replaced in the row.
            if (this._userSettings.UseFixedMealAdvisor)
            {
                this.Replace(html, "@@THE-CARB-RATIO-VALUE-VISIBILITY@@", "display: none;");
            }
            
            this.Replace(html, "@@INSULIN-SENSITIVITY", string.Format("{0} {1} : {2} {3}", this.NullableInsulinToString((float)tb.InsulinSensitivityInsulin), AppResources.EntryInsulinUnits, this.NullableBgToString(tb.InsulinSensitivityBg), BloodGlucoseUnitToStringConverter.Convert(this._userSettings.BgUnit)));

            return html.ToString();
        }

        /// <summary>
        /// Renders each stored time block in order. When none are stored, one row is built from the
        /// bolus settings instead, so at least one row is always inserted.
        /// </summary>
        private void RenderTimeBlocks(IList<TimeBlock> timeBlocks, BolusSettings bolusSettings)
        {
            StringBuilder timeBlocksHtml = new StringBuilder();

            if (timeBlocks != null && timeBlocks.Any())
            {
                foreach (var timeBlock in timeBlocks)
                {
                    string tbHtml = this.RenderTimeBlock(timeBlock);
                    timeBlocksHtml.Append(tbHtml);
                }
            }
            else
            {
                // The fallback row uses a fixed time of 360 minutes plus the bolus settings'
                // target range, carb ratio and insulin sensitivity. These are dereferenced
                // directly, so they need to be set on this path.
                var timeBlock = new TimeBlock(Time.FromMinutes(360), bolusSettings.TargetRange.Lower, bolusSettings.TargetRange.Upper, Convert.ToDecimal(bolusSettings.CarbRatio.Insulin), bolusSettings.CarbRatio.Carb, (decimal)bolusSettings.InsulinSensitivity.Insulin, bolusSettings.InsulinSensitivity.BloodGlucose);
                var tbHtml = this.RenderTimeBlock(timeBlock);
                timeBlocksHtml.Append(tbHtml);
            }
            this.Replace("@@TIMEBLOCK-LIST", timeBlocksHtml.ToString());
        }

        private void RenderMealInsulinAmount(BolusSettings bolusSettings)
        {
            var breakfastMealInsulin = bolusSettings.FixedMealInsulinDoses[FixedMeal.Breakfast];
            var lunchMealInsulin = bolusSettings.FixedMealInsulinDoses[FixedMeal.Lunch];
            var dinnerMealInsulin = bolusSettings.FixedMealInsulinDoses[FixedMeal.Dinner];
            var snackMealInsulin = bolusSettings.FixedMealInsulinDoses[FixedMeal.Snack];

            StringBuilder mealInsulinAmountRowHtml = new StringBuilder(MealInsulinAmountRow);
            this.Replace(mealInsulinAmountRowHtml, "@@BREAKFAST-TITLE@@", AppResources.Breakfast);
            this.Replace(mealInsulinAmountRowHtml, "@@LUNCH-TITLE@@", AppResources.Lunch);
            this.Replace(mealInsulinAmountRowHtml, "@@DINNER-TITLE@@", AppResources.Dinner);
            this.Replace(mealInsulinAmountRowHtml, "@@SNACK-TITLE@@", AppResources.Snack);
            this.Replace(mealInsulinAmountRowHtml, "@@BREAKFAST-VALUE@@", breakfastMealInsulin);
            this.Replace(mealInsulinAmountRowHtml, "@@LUNCH-VALUE@@", lunchMealInsulin);
            this.Replace(mealInsulinAmountRowHtml, "@@DINNER-VALUE@@", dinnerMealInsulin);
            this.Replace(mealInsulinAmountRowHtml, "@@SNACK-VALUE@@", snackMealInsulin);
            // One call supplies the unit label for all four value cells that carry this token.
            this.Replace(mealInsulinAmountRowHtml, "@@INSULIN-UNITS@@", AppResources.EntryInsulinUnits);

            this.Replace("@@MEAL-INSULIN-ROW@@", mealInsulinAmountRowHtml.ToString());
        }

        /// <summary>
        /// A null BG shows EmptyField; otherwise the value is displayed in the user's BG unit,
        /// whatever unit it is stored in.
        /// </summary>
        private string NullableBgToString(Bg input)
        {
            string output = AppResources.EmptyField;
            if (input != null)
            {
                output = BgToStringConverter.ConvertToDisplay(input, this._userSettings.BgUnit);
            }

            return output;
        }

        /// <summary>
        /// A null carb value shows EmptyField; otherwise it is displayed in the user's carb unit.
        /// </summary>
        private string NullableCarbToString(Carb input)
        {
            string output = AppResources.EmptyField;
            if (input != null)
            {
                output = CarbConverter.ConvertToDisplay(input, this._userSettings.CarbUnit);
            }

            return output;
        }

        /// <summary>
        /// Null gives EmptyField. Otherwise the text follows the current culture, so 1.5 becomes
        /// 1,5 under a culture that uses a comma.
        /// </summary>
        private string NullableInsulinToString(float? input)
        {
            string output = AppResources.EmptyField;
            if (input != null)
            {
                output = input.Value.ToString(CultureInfo.CurrentCulture);
            }

            return output;
        }

        /// <summary>
        /// A BgStatsValue without a value shows EmptyField; otherwise its own DisplayValue text is
        /// used.
        /// </summary>
        private string FormatBgToDisplay(BgStatsValue value)
        {
            if (value.HasValue)
            {
                return value.Value.DisplayValue();
            }

            return AppResources.EmptyField;
        }
    }
}
