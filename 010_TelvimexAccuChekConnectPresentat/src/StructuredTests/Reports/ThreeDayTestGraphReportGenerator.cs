/*
 * Builds the HTML text of a three-day test report by passing "@@"-prefixed keys and their values
 * to the inherited Replace, then returning the inherited _builder's text. RenderReport first
 * stores the test in _test and hands it to the shared statistics object, then runs the header,
 * table, key, statistics and additional-information steps in that order. Every later step reads
 * _test, and the statistics figures rely on the ThreeDayTest assignment made first. The per-day
 * steps look up days 1 to 3 and skip a day that GetDay returns as null, so no Replace call is made
 * for that day's keys. Values come from the user settings (name, units, field order), from each
 * day's log book entries, and from the ThreeDayProfileStatistics instance.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Math;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters.Weight;
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Telvimex.AccuChekConnect.Presentation.Reports;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports
{
    /// <summary>
    /// A report generator for three day tests. Generates an html page with the provided data formatted
    /// properly into html table rows for a three day table.
    /// </summary>
    public class ThreeDayTestGraphReportGenerator : ReportGenerator
    {
        #region Instance Variables

        /// <summary>
        /// Collection of user settings information that applies to this test.
        /// </summary>
        private readonly IUserSettings _userSettings;

        /// <summary>
        /// Calculates all the structured test statistics. Used during report rendering.
        /// </summary>
        private readonly ThreeDayProfileStatistics _stats;

        /// <summary>
        /// Test currently being rendered. It is set at the start of RenderReport and read by the
        /// header, table and additional-information steps, so none of the private render methods
        /// can run before RenderReport has assigned it.
        /// </summary>
        private ThreeDayTest _test;

        /// <summary>
        /// Format for unit display in the additional information.
        /// </summary>
        private const string UnitDisplayFormat = "{0} {1}, {2}";

        #endregion

        /// <summary>
        /// Only stores the two dependencies. The statistics object is kept for the generator's
        /// lifetime, and its ThreeDayTest property is overwritten on every RenderReport call, so it
        /// always describes the test passed in last.
        /// </summary>
        public ThreeDayTestGraphReportGenerator(IUserSettings userSettings, ThreeDayProfileStatistics threeDayProfileStatistics)
        {
            _userSettings = userSettings;
            _stats = threeDayProfileStatistics;
        }

        /// <summary>
        /// Renders the report template with all of the information from the given three day test.
        /// </summary>
        /// <param name="test">ThreeDayTest object to used data from during report generation.</param>
        /// <returns>HTML page string of the entire generated report.</returns>
        public virtual string RenderReport(ThreeDayTest test)
        {
            // Both assignments must come before the render calls. The render steps read _test
            // directly, and RenderStatistics asks _stats for figures that are computed from the
            // test given here.
            _test = test;
            _stats.ThreeDayTest = test;

            RenderHeader();
            RenderTable();
            RenderKey();
            RenderStatistics();
            RenderAdditionalInformation();

            // The returned text is whatever the inherited builder holds after all the Replace
            // calls made by the steps above.
            return _builder.ToString();
        }

        /// <summary>
        /// Renders the date of birth, header rows and the report date in the three day test.
        /// </summary>
        private void RenderHeader()
        {
            Replace("@@REPORT-TITLE", AppResources.ThreeDaySharingReportTitle);
            // The order of first and last name comes from a localized format string. Trim strips
            // outer whitespace, so an empty part adds no stray blank; for example, with a format
            // of "{0} {1}", FirstName "Ana" and an empty LastName give "Ana " and then "Ana".
            var name = (string.Format(AppResources.SharingReportNameOrder, _userSettings.FirstName, _userSettings.LastName)).Trim();
            // The name is user-entered text placed into HTML, so it is HTML-encoded first; the
            // localized labels in this method are passed without encoding.
            Replace("@@NAME", WebUtility.HtmlEncode(name));
            Replace("@@DATE-OF-BIRTH", AppResources.ThreeDaySharingReportDateOfBirth);
            var dateOfBirth = _userSettings.DateOfBirth;
            // When no date of birth is set, the birth-date key is still passed to Replace, with
            // null as the value, instead of being skipped.
            if (dateOfBirth != null)
            {
                Replace("@@BIRTH-DATE", dateOfBirth.DateTimeWrapperToDateString());
            }
            else
            {
                Replace("@@BIRTH-DATE", null);
            }

            // Days are looked up by 1-based number and any of them may be null. A missing day gets
            // no Replace call for its date key.
            var day1 = _test.GetDay(1);
            var day2 = _test.GetDay(2);
            var day3 = _test.GetDay(3);
            if (day1 != null)
            {
                Replace("@@DAY-1-DATE", day1.GetFormattedString());
            }
            if (day2 != null)
            {
                Replace("@@DAY-2-DATE", day2.GetFormattedString());
            }
            if (day3 != null)
            {
                Replace("@@DAY-3-DATE", day3.GetFormattedString());
            }
        }

        /// <summary>
        /// Row and column labels are filled first, then the data cells of each of the three days.
        /// RenderDayColumns returns early for a day that does not exist.
        /// </summary>
        private void RenderTable()
        {
            RenderRowTitles();
            RenderColumTitles();
            RenderDayColumns(1);
            RenderDayColumns(2);
            RenderDayColumns(3);
        }

        private void RenderRowTitles()
        {
            Replace("@@ROW-TIME", AppResources.ThreeDaySharingReportTimeRow);
            Replace("@@ROW-MEAL", AppResources.ThreeDaySharingReportMealRow);
            Replace("@@ROW-INSULIN-TYPE", AppResources.ThreeDaySharingReportInsulinTypeRow);
            Replace("@@ROW-INSULIN-DOSAGE", AppResources.ThreeDaySharingReportInsulinDosageRow);
            Replace("@@ROW-INSULIN-UNITS", AppResources.EntryInsulinUnits);
            Replace("@@ROW-ENERGY-LEVEL", AppResources.ThreeDaySharingReportEnergyLevelRow);
            Replace("@@ROW-BLOOD-GLUCOSE", AppResources.ThreeDaySharingReportBgRow);
            // The unit label shown beside the blood glucose row follows the user's chosen BG unit,
            // through the same converter the statistics labels use.
            Replace("@@ROW-BG-UNITS", BloodGlucoseUnitToStringConverter.Convert(_userSettings.BgUnit));
        }

        private void RenderColumTitles()
        {
            Replace("@@BEFORE-BREAKFAST-COLUMN-LINE1", AppResources.ThreeDaySharingReportBeforeBreakfastLine1);
            Replace("@@BEFORE-BREAKFAST-COLUMN-LINE2", AppResources.ThreeDaySharingReportBeforeBreakfastLine2);
            Replace("@@AFTER-BREAKFAST-COLUMN-LINE1", AppResources.ThreeDaySharingReportAfterBreakfastLine1);
            Replace("@@AFTER-BREAKFAST-COLUMN-LINE2", AppResources.ThreeDaySharingReportAfterBreakfastLine2);

            Replace("@@BEFORE-LUNCH-COLUMN-LINE1", AppResources.ThreeDaySharingReportBeforeLunchLine1);
            Replace("@@BEFORE-LUNCH-COLUMN-LINE2", AppResources.ThreeDaySharingReportBeforeLunchLine2);
            Replace("@@AFTER-LUNCH-COLUMN-LINE1", AppResources.ThreeDaySharingReportAfterLunchLine1);
            Replace("@@AFTER-LUNCH-COLUMN-LINE2", AppResources.ThreeDaySharingReportAfterLunchLine2);

            Replace("@@BEFORE-DINNER-COLUMN-LINE1", AppResources.ThreeDaySharingReportBeforeDinnerLine1);
            Replace("@@BEFORE-DINNER-COLUMN-LINE2", AppResources.ThreeDaySharingReportBeforeDinnerLine2);
            Replace("@@AFTER-DINNER-COLUMN-LINE1", AppResources.ThreeDaySharingReportAfterDinnerLine1);
            Replace("@@AFTER-DINNER-COLUMN-LINE2", AppResources.ThreeDaySharingReportAfterDinnerLine2);

            Replace("@@BEDTIME-COLUMN-LINE1", AppResources.ThreeDaySharingReportBedtime);
            Replace("@@BEDTIME-COLUMN-LINE2", AppResources.ThreeDaySharingReportBedtimeLine2);
        }

        /// <summary>
        /// Fills in the header and data columns for a single day in the report.
        /// </summary>
        /// <param name="dayNumber">Day number. 1, 2, or 3</param>
        private void RenderDayColumns(int dayNumber)
        {
            // Returning here means none of this day's time, insulin, energy, BG or meal keys are
            // passed to Replace.
            var day = _test.GetDay(dayNumber);
            if (day == null)
            {
                return;
            }

            // Populating the data

            // Bg event columns
            var bfEntry = day.GetEntryByEventType(BgEvent.BeforeBreakfast);
            // Each BG event fills its own set of cells, even when the entry is null, because
            // FillBgEventColumns passes null or 0 for an absent entry. The before and after
            // entries of each meal are kept so FillMealRow can choose between them.
            FillBgEventColumns(bfEntry, dayNumber, BgEvent.BeforeBreakfast);
            var afEntry = day.GetEntryByEventType(BgEvent.AfterBreakfast);
            FillBgEventColumns(afEntry, dayNumber, BgEvent.AfterBreakfast);

            // The meal name becomes part of the key, giving for example
            // "@@BREAKFAST-MEAL-SIZE-DAY-1". Bedtime has no meal row, so no FillMealRow call
            // follows it.
            FillMealRow(bfEntry, afEntry, dayNumber, "BREAKFAST");

            var blEntry = day.GetEntryByEventType(BgEvent.BeforeLunch);
            FillBgEventColumns(blEntry, dayNumber, BgEvent.BeforeLunch);
            var alEntry = day.GetEntryByEventType(BgEvent.AfterLunch);
            FillBgEventColumns(alEntry, dayNumber, BgEvent.AfterLunch);

            FillMealRow(blEntry, alEntry, dayNumber, "LUNCH");

            var bdEntry = day.GetEntryByEventType(BgEvent.BeforeDinner);
            FillBgEventColumns(bdEntry, dayNumber, BgEvent.BeforeDinner);
            var adEntry = day.GetEntryByEventType(BgEvent.AfterDinner);
            FillBgEventColumns(adEntry, dayNumber, BgEvent.AfterDinner);

            FillMealRow(bdEntry, adEntry, dayNumber, "DINNER");

            var bedEntry = day.GetEntryByEventType(BgEvent.Bedtime);
            FillBgEventColumns(bedEntry, dayNumber, BgEvent.Bedtime);
        }

        /// <summary>
        /// Fills in columns if and only if the given log book entry is not null.
        /// </summary>
        /// <param name="entry">LogBookEntry to hold data for. Could be null.</param>
        /// <param name="dayNumber">Column day number. 1, 2, or 3</param>
        /// <param name="evt">Log book entry bg event.</param>
        private void FillBgEventColumns(LogBookEntry entry, int dayNumber, BgEvent evt)
        {
            // Builds the key suffix shared by all cells of one event on one day: the day number, a
            // dash, then the event's ordering value. For day 2 it is "2-" followed by whatever
            // GetOrderingForBgEvent returns for the event, appended to keys such as "@@TIME-DAY-".
            string ordering = dayNumber + "-" + evt.GetOrderingForBgEvent();

            // Fill in the time row
            Replace("@@TIME-DAY-" + ordering, entry == null ? null : entry.Timestamp.DateTimeWrapperToTimeString());

            // Fill in the insulin type row
            string insulinString = null;
            // The insulin label is built only for an entry that has an insulin slot. SlotId is
            // zero-based and is shown one-based, so slot 0 becomes the abbreviation followed by "
            // 1".
            if (entry != null)
            {
                if (entry.Insulin.SlotId.HasValue)
                {
                    insulinString = AppResources.ThreeDaySharingReportInsulinAbbreviation + " " + (entry.Insulin.SlotId.Value + 1);
                }
            }
            // A null entry or an entry with no insulin slot both give null for the insulin type
            // cell.
            Replace("@@INSULIN-TYPE-DAY-" + ordering, entry == null ? null : entry.Insulin.SlotId == null ? null : insulinString);

            // Fill in the insulin dosage row
            string insulinDosage = null;
            // The dose is shown only when the inherited ShouldDisplayInsulin accepts the entry.
            // Otherwise the dose key still receives null, so every event gets a value for this
            // key.
            if (entry != null && ShouldDisplayInsulin(entry))
            {
                insulinDosage = entry.Insulin.Dose.ToString();
            }
            // The dose is written with the default ToString of Dose, without the unit conversion
            // used for the meal and statistics values.
            Replace("@@INSULIN-DOSE-DAY-" + ordering, insulinDosage);

            // Fill in the energy level row. Enum value is 1-5, or 0 for null.
            Replace("@@ENERGY-LEVEL-DAY-" + ordering, entry == null ? 0 : (int)entry.EnergyLevelType);

            // Fill in the blood glucose value.
            Replace("@@BG-DAY-" + ordering, entry == null ? null : entry.BgValue.DisplayValue());
        }

        /// <summary>
        /// Fills in both meal row fields and calorie / breadunit fields for the given day pair.
        /// </summary>
        /// <param name="pre">First entry on the day. Should be null if not used.</param>
        /// <param name="post">Second entry on the day. Should be null if not used.</param>
        /// <param name="dayNumber">Day pair. 1, 2, or 3.</param>
        /// <param name="mealName">Display meal name. Breakfast, lunch, or dinner.</param>
        private void FillMealRow(LogBookEntry pre, LogBookEntry post, int dayNumber, string mealName)
        {
            // Find the first available meal value. Prioritize post, not null, calorie => carb => size.
            string meal = null;
            // At most one of meal and size is set. meal holds a converted calorie or carb amount
            // with its unit, and size holds the numeric meal size.
            string size = null;
            // The post-meal entry wins over the pre-meal entry. For example, if pre has 40 carbs
            // and post has 500 calories, only the post calories are shown and pre is never
            // examined. A size entry whose Size is MealSize.Empty does not count, so the checks
            // fall through to pre.
            if (post != null && post.Meal.IsCalorie)
            {
                // Calories are converted to the user's calorie unit, and the unit name is appended
                // after a space.
                var displayCalString = CalorieConverter.ConvertToDisplay(post.Meal.CalorieAmount, _userSettings.CalorieUnit);
                var displayCalUnit = CalorieUnitToStringConverter.Convert(_userSettings.CalorieUnit);

                meal = displayCalString + " " + displayCalUnit;
            }
            else if (post != null && post.Meal.IsCarb)
            {
                // Carbs are converted to the user's carb display unit, and the unit name is
                // appended after a space.
                var displayCarbString = CarbConverter.ConvertToDisplay(post.Meal.CarbAmount, _userSettings.CarbUnit);
                var displayCarbUnit = CarbDisplayUnitToStringConverter.Convert(_userSettings.CarbUnit);
                meal = displayCarbString + " " + displayCarbUnit;
            }
            else if (post != null && post.Meal.IsSize && post.Meal.Size != MealSize.Empty)
            {
                // The size is written as the enum's underlying number, not as its name; a size
                // whose byte value is 2 gives "2".
                size = ((byte)post.Meal.Size).ToString();
            }
            else if (pre != null && pre.Meal.IsCalorie)
            {
                // The pre-meal entry is examined only when the post entry is null or carries no
                // calorie, carb or non-empty size data. The pre checks then follow the same
                // calorie, carb, size order.
                var displayCalString = CalorieConverter.ConvertToDisplay(pre.Meal.CalorieAmount, _userSettings.CalorieUnit);
                var displayCalUnit = CalorieUnitToStringConverter.Convert(_userSettings.CalorieUnit);
                meal = displayCalString + " " + displayCalUnit;
            }
            else if (pre != null && pre.Meal.IsCarb)
            {
                var displayCarbString = CarbConverter.ConvertToDisplay(pre.Meal.CarbAmount, _userSettings.CarbUnit);
                var displayCarbUnit = CarbDisplayUnitToStringConverter.Convert(_userSettings.CarbUnit);
                meal = displayCarbString + " " + displayCarbUnit;
            }
            else if (pre != null && pre.Meal.IsSize && pre.Meal.Size != MealSize.Empty)
            {
                size = ((byte)pre.Meal.Size).ToString();
            }

            // If both meal and size are null. Replace this string with a specific empty meal string that will render correctly.
            Replace("@@" + mealName + "-MEAL-SIZE-DAY-" + dayNumber, size ?? "empty");
            // When a size was chosen or nothing was found, the metric key receives null. When a
            // calorie or carb amount was chosen, the size key receives "empty"; for example, post
            // calories of 500 give "empty" for size and "500" plus the unit for the metric.
            Replace("@@" + mealName + "-MEAL-METRIC-DAY-" + dayNumber, meal);
        }

        /// <summary>
        /// Fills only the localized legend labels. None of these values depend on the test or on
        /// the user settings.
        /// </summary>
        private void RenderKey()
        {
            Replace("@@KEY-TITLE", AppResources.ThreeDaySharingReportKeyTitle);
            Replace("@@KEY-MEASUREMENT", AppResources.ThreeDaySharingReportKeyMeasurement);
            Replace("@@KEY-TARGET-RANGE", AppResources.ThreeDaySharingReportKeyTargetRange);
            Replace("@@KEY-HYPO-LIMIT", AppResources.ThreeDaySharingReportKeyHypoLimit);
            Replace("@@KEY-ABOVE-MAX", AppResources.ThreeDaySharingReportKeyAboveMax);
            Replace("@@KEY-SMALL-MEAL", AppResources.ThreeDaySharingReportKeySmallMeal);
            Replace("@@KEY-MEDIUM-MEAL", AppResources.ThreeDaySharingReportKeyMediumMeal);
            Replace("@@KEY-LARGE-MEAL", AppResources.ThreeDaySharingReportKeyLargeMeal);
            Replace("@@KEY-NO-MEAL", AppResources.ThreeDaySharingReportKeyNoMeal);
            Replace("@@KEY-ENERGY-1", AppResources.ThreeDaySharingReportKeyLowEnergy);
            Replace("@@KEY-ENERGY-2", AppResources.ThreeDaySharingReportKeyMediumLowEnergy);
            Replace("@@KEY-ENERGY-3", AppResources.ThreeDaySharingReportKeyMediumEnergy);
            Replace("@@KEY-ENERGY-4", AppResources.ThreeDaySharingReportKeyMediumHighEnergy);
            Replace("@@KEY-ENERGY-5", AppResources.ThreeDaySharingReportKeyHighEnergy);
        }

        /// <summary>
        /// Labels are filled first, then the figures computed by _stats for the test assigned in
        /// RenderReport.
        /// </summary>
        private void RenderStatistics()
        {
            RenderStatisticsTableLabels();
            RenderStatisticsTableContents();
        }

        private void RenderStatisticsTableLabels()
        {
            Replace("@@STATISTICS-TITLE", AppResources.SharingReportStatsTitle);
            Replace("@@STATISTICS-HEADER-BG", AppResources.SharingReportStatsBgHeader);
            Replace("@@BEFORE-MEAL-HEADER", AppResources.SharingReportStatsBeforeMealHeader);
            Replace("@@AFTER-MEAL-HEADER", AppResources.SharingReportStatsAfterMealHeader);
            Replace("@@TOTAL-HEADER", AppResources.SharingReportStatsTotalHeader);
            Replace("@@STAT-LABEL-NUMBER-TESTS", AppResources.SharingReportStatsNumberTestsLabel);
            Replace("@@STAT-LABEL-AVERAGE", AppResources.SharingReportStatsAverageLabel);
            // The average and standard-deviation label carries the user's BG unit, matching the
            // unit of the values FormatBgToDisplay produces.
            Replace("@@STAT-LABEL-BG-UNITS", BloodGlucoseUnitToStringConverter.Convert(_userSettings.BgUnit));
            Replace("@@STAT-LABEL-STANDARD-DEV", AppResources.SharingReportStatsStandardDeviationLabel);
            Replace("@@STAT-LABEL-ABOVE-TARGET", AppResources.SharingReportStatsAboveTargetLabel);
            Replace("@@STAT-LABEL-WITHIN-TARGET", AppResources.SharingReportStatsWithinTargetLabel);
            Replace("@@STAT-LABEL-BELOW-TARGET", AppResources.SharingReportStatsBelowTargetLabel);
            Replace("@@STAT-LABEL-HYPO", AppResources.SharingReportStatsHypoLabel);
            Replace("@@STAT-LABEL-AVG-TESTS-PER-DAY", AppResources.SharingReportStatsAverageTestsPerDay);
            Replace("@@STAT-LABEL-CALS-CARBS-PER-DAY", AppResources.SharingReportStatsCaloriesCarbsPerDay);
        }

        private void RenderStatisticsTableContents()
        {
            // 3 Tests columns
            Replace("@@BEFORE-NUMBER-TESTS", _stats.GetBeforeMealNumberOfTests());
            // Test counts, like the percentages and counts below, are passed to Replace straight
            // from _stats, with no empty-field substitution.
            Replace("@@AFTER-NUMBER-TESTS", _stats.GetAfterMealNumberOfTests());
            Replace("@@TOTAL-NUMBER-TESTS", _stats.GetTotalNumberOfTests());

            // Averages and standard deviations go through FormatBgToDisplay, so a statistic with
            // no value is shown as the localized empty-field text instead of a number.
            string beforeBgAverage = FormatBgToDisplay(_stats.GetBeforeMealAverageBg());
            Replace("@@BEFORE-BG-AVG", beforeBgAverage);

            string afterBgAverage = FormatBgToDisplay(_stats.GetAfterMealAverageBg());
            Replace("@@AFTER-BG-AVG", afterBgAverage);

            string totalBgAverage = FormatBgToDisplay(_stats.GetTotalAverageBg());
            Replace("@@TOTAL-BG-AVG", totalBgAverage);

            string beforeBgStdev = FormatBgToDisplay(_stats.GetStandardDeviationForBeforeMealEntries());
            Replace("@@BEFORE-BG-SD", beforeBgStdev);

            string afterBgStdev = FormatBgToDisplay(_stats.GetStandardDeviationForAfterMealEntries());
            Replace("@@AFTER-BG-SD", afterBgStdev);

            string totalBgStdev = FormatBgToDisplay(_stats.GetTotalBgStandardDeviation());
            Replace("@@TOTAL-BG-SD", totalBgStdev);

            // 3 Above columns
            Replace("@@BEFORE-ABOVE-PERCENT", _stats.GetBeforeMealAboveTargetRangePercentage());
            // Each target band has a percentage and a count, given for before-meal, after-meal and
            // total entries. All of them are computed by _stats.
            Replace("@@BEFORE-ABOVE-COUNT", _stats.GetBeforeMealAboveTargetRangeCount());

            Replace("@@AFTER-ABOVE-PERCENT", _stats.GetAfterMealAboveTargetRangePercentage());
            Replace("@@AFTER-ABOVE-COUNT", _stats.GetAfterMealAboveTargetRangeCount());

            Replace("@@TOTAL-ABOVE-PERCENT", _stats.GetTotalAboveTargetRangePercentage());
            Replace("@@TOTAL-ABOVE-COUNT", _stats.GetTotalAboveTargetRangeCount());

            // 3 Within columns
            Replace("@@BEFORE-WITHIN-PERCENT", _stats.GetBeforeMealWithinTargetRangePercentage());
            Replace("@@BEFORE-WITHIN-COUNT", _stats.GetBeforeMealWithinTargetRangeCount());

            Replace("@@AFTER-WITHIN-PERCENT", _stats.GetAfterMealWithinTargetRangePercentage());
            Replace("@@AFTER-WITHIN-COUNT", _stats.GetAfterMealWithinTargetRangeCount());

            Replace("@@TOTAL-WITHIN-PERCENT", _stats.GetTotalWithinTargetRangePercentage());
            Replace("@@TOTAL-WITHIN-COUNT", _stats.GetTotalWithinTargetRangeCount());

            // 3 Below columns
            Replace("@@BEFORE-BELOW-PERCENT", _stats.GetBeforeMealBelowTargetRangePercentage());
            Replace("@@BEFORE-BELOW-COUNT", _stats.GetBeforeMealBelowTargetRangeCount());

            Replace("@@AFTER-BELOW-PERCENT", _stats.GetAfterMealBelowTargetRangePercentage());
            Replace("@@AFTER-BELOW-COUNT", _stats.GetAfterMealBelowTargetRangeCount());

            Replace("@@TOTAL-BELOW-PERCENT", _stats.GetTotalBelowTargetRangePercentage());
            Replace("@@TOTAL-BELOW-COUNT", _stats.GetTotalBelowTargetRangeCount());

            // 3 Hypo columns
            Replace("@@BEFORE-HYPO-PERCENT", _stats.GetBeforeMealHypoglycemicRangePercentage());
            Replace("@@BEFORE-HYPO-COUNT", _stats.GetBeforeMealHypoglycemicRangeCount());

            Replace("@@AFTER-HYPO-PERCENT", _stats.GetAfterMealHypoglycemicRangePercentage());
            Replace("@@AFTER-HYPO-COUNT", _stats.GetAfterMealHypoglycemicRangeCount());

            Replace("@@TOTAL-HYPO-PERCENT", _stats.GetTotalHypoglycemicRangePercentage());
            Replace("@@TOTAL-HYPO-COUNT", _stats.GetTotalHypoglycemicRangeCount());

            // Additional Stats columns
            string tests = _stats.GetAverageNumberOfTestsPerDay().DoubleToOneDecimalString();
            // The average is compared as text, so any value whose one-decimal string is exactly
            // "0.0" is shown as the localized empty-field text.
            if (tests.Equals("0.0"))
            {
                tests = AppResources.EmptyField;
            }
            Replace("@@TOTAL-AVG-TESTS-PER-DAY", tests);

            // Average calories and carbs are converted to the user's units, and the unit name is
            // appended after a space. They have no zero check, so a zero average is still shown
            // together with its unit.
            string calories = CalorieConverter.ConvertAveragesToDisplay(_stats.GetAverageCaloriesPerDay(), _userSettings.CalorieUnit) + " " + CalorieUnitToStringConverter.Convert(_userSettings.CalorieUnit);
            Replace("@@TOTAL-CALS-PER-DAY", calories);
            
            string carbs = CarbConverter.ConvertAveragesToDisplay(_stats.GetAverageCarbsPerDay(), _userSettings.CarbUnit) + " " + CarbDisplayUnitToStringConverter.Convert(_userSettings.CarbUnit);
            Replace("@@TOTAL-CARBS-PER-DAY", carbs);
        }

        /// <summary>
        /// The title is filled once, then one block of text per existing day.
        /// </summary>
        private void RenderAdditionalInformation()
        {
            Replace("@@ADDITIONAL-INFO-TITLE", AppResources.ThreeDaySharingReportAdditionalInfoTitle);
            RenderAdditionalInfo(1);
            RenderAdditionalInfo(2);
            RenderAdditionalInfo(3);
        }

        private void RenderAdditionalInfo(int dayNumber)
        {
            // A missing day leaves its additional-info key with no Replace call.
            var day = _test.GetDay(dayNumber);
            if (day == null)
            {
                return;
            }

            // The value is the concatenation of every entry's block and is an empty string when no
            // entry has anything to show.
            string value = GenerateAdditionalInfo(day);
            Replace("@@DAY-" + dayNumber + "-ADDITIONAL-INFO", value);
        }

        private string GenerateAdditionalInfo(Day day)
        {
            var result = new StringBuilder();
            // Entries are appended in the order that GetEntries returns them, each block already
            // ending with its own separator.
            foreach (var logBookEntry in day.GetEntries())
            {
                // Format:
                // 1. Time Entry Was Added
                // 2. Bulletpoint (EmbeddedBulletpoint)
                // 3. Information related to entry.

                result.Append(GenerateAdditionalInfoContent(logBookEntry));
            }
            return result.ToString();
        }

        private string GenerateAdditionalInfoContent(LogBookEntry entry)
        {
            // Tracks whether any field section was written. The time and bullet written below do
            // not count, so an entry with no shown fields produces no output.
            bool contentAdded = false;
            var result = new StringBuilder();
            result.Append(entry.Timestamp.DateTimeWrapperToTimeString());
            result.Append(" ");

            result.Append(AppResources.FirstLevelBulletpoint);
            result.Append(" ");

            // The user's field order decides the order of the sections within an entry. A field
            // that does not appear in this sequence, or that has no case in the switch, is never
            // written.
            foreach (var fieldOrderType in _userSettings.LogBookEntryFieldOrder)
            {
                switch (fieldOrderType)
                {
                    case LogBookEntryField.Insulin:

                        if (entry.Insulin.SlotId != null)
                        {
                            // The zero-based slot is shown one-based, the same way as in the
                            // table's insulin type row.
                            var num = (int)entry.Insulin.SlotId + 1;
                            contentAdded = true;

                            result.Append(AppResources.ThreeDaySharingReportInsulinAbbreviation);
                            result.Append(" ");
                            result.Append(num);
                            result.Append(": ");
                            var type = entry.Insulin.Type.Name;
                            // Gives dose, units label and the encoded insulin type name; for
                            // example, a dose of 4 gives "4", the units label, a comma, then the
                            // type name. Only the type name is HTML-encoded.
                            result.Append(string.Format(UnitDisplayFormat, entry.Insulin.Dose, AppResources.EntryInsulinUnits, WebUtility.HtmlEncode(type)));
                            result.Append("<br />");
                        }

                        break;
                    case LogBookEntryField.Exercise:
                        if (ShouldDisplayExercise(entry))
                        {
                            contentAdded = true;
                            result.Append(AppResources.ThreeDaySharingReportAdditionalInfoExercise);
                            result.Append(" ");
                            result.Append(WebUtility.HtmlEncode(LogBookEntryDisplayHelper.GetExerciseDisplay(entry.Exercise)));
                            result.Append("<br />");
                        }

                        break;
                    case LogBookEntryField.HealthEvents:
                        if (ShouldDisplayHealthStates(entry.HealthEvents))
                        {
                            contentAdded = true;
                            result.Append(AppResources.ThreeDaySharingReportAdditionalInfoHealthStates);
                            result.Append(" ");
                            // The first title starts the builder and each later title follows
                            // AppendLine. The titles are therefore separated by newline
                            // characters, while only the end of the section gets "<br />".
                            var healthEvents = entry.HealthEvents.ToList();
                            var format = new StringBuilder(WebUtility.HtmlEncode(healthEvents[0].Title));
                            for (var i = 1; i < healthEvents.Count; ++i)
                            {
                                format.AppendLine();
                                format.Append(WebUtility.HtmlEncode(healthEvents[i].Title));
                            }
                            result.Append(format);
                            result.Append("<br />");
                        }

                        break;
                    case LogBookEntryField.Medications:
                        if (ShouldDisplayMeds(entry.Medications))
                        {
                            contentAdded = true;
                            result.Append(AppResources.ThreeDaySharingReportAdditionalInfoMedications);
                            result.Append(" ");
                            var meds = entry.Medications.ToList();
                            // The medication texts are joined in the same way as the health
                            // events: each one is HTML-encoded and separated by a newline
                            // character.
                            var format = new StringBuilder(WebUtility.HtmlEncode(meds[0].Text));
                            for (var i = 1; i < meds.Count; ++i)
                            {
                                format.AppendLine();
                                format.Append(WebUtility.HtmlEncode(meds[i].Text));
                            }
                            result.Append(format);
                            result.Append("<br />");
                        }

                        break;
                    case LogBookEntryField.BloodPressure:
                        if (ShouldDisplayBp(entry))
                        {
                            contentAdded = true;
                            result.Append(AppResources.ThreeDaySharingReportAdditionalInfoBloodPressure);
                            result.Append(" ");
                            // Systolic and diastolic values are converted separately into the
                            // user's pressure unit and joined as "systolic / diastolic", followed
                            // by a single unit name.
                            result.Append(BloodPressureConverter.ConvertToDisplay(entry.BloodPressure.Systolic, _userSettings.BloodPressureUnit));
                            result.Append(" / ");
                            result.Append(BloodPressureConverter.ConvertToDisplay(entry.BloodPressure.Diastolic, _userSettings.BloodPressureUnit));
                            result.Append(" ");
                            result.Append(BloodPressureUnitToStringConverter.Convert(_userSettings.BloodPressureUnit));
                            result.Append("<br />");
                        }

                        break;
                    case LogBookEntryField.Weight:
                        if (ShouldDisplayWeight(entry))
                        {
                            contentAdded = true;
                            result.Append(AppResources.ThreeDaySharingReportAdditionalInfoWeight);
                            result.Append(" ");
                            // A new converter built from the user settings formats the weight. The
                            // unit name is placed after a newline character instead of a space.
                            var weightConverter = new WeightToStringConverter(_userSettings);
                            var value = weightConverter.ConvertToString(entry.Weight);
                            result.Append(value);
                            result.AppendLine();
                            result.Append(WeightUnitToStringConverter.Convert(_userSettings.WeightUnit));
                            result.Append("<br />");
                        }
                        break;
                    case LogBookEntryField.Notes:
                        if (ShouldDisplayNotes(entry.Notes))
                        {
                            contentAdded = true;
                            result.Append(AppResources.ThreeDaySharingReportAdditionalInfoNotes);
                            result.Append(" ");
                            // The notes text is prepared for display by NotesHelper and then
                            // HTML-encoded, because it is user-entered text.
                            result.Append(WebUtility.HtmlEncode(NotesHelper.GetNotesDisplayString(entry.Notes)));
                            result.Append("<br />");
                        }
                        break;
                }
            }

            // Returning an empty string drops the whole block, including the time and bullet
            // already written, for an entry with no displayed field.
            if (!contentAdded)
            {
                return string.Empty;
            }

            // A horizontal rule closes each non-empty block and separates it from the next entry's
            // block.
            return result.Append("<hr />").ToString();
        }

        /// <summary>
        /// Formats the stat bg value to a display value.
        /// </summary>
        /// <param name="value">Blood glucose statistic value.</param>
        /// <returns>Display string of blood glucose.</returns>
        private string FormatBgToDisplay(BgStatsValue value)
        {
            // The display text is produced only when the statistic holds a value. Otherwise the
            // localized empty-field text is returned, so the cell never stays blank.
            if (value.HasValue)
            {
                return value.Value.DisplayValue();
            }
            return AppResources.EmptyField;
        }
    }
}
