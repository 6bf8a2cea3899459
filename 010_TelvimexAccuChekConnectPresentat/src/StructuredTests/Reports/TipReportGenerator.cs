/*
 * Builds the HTML sharing report for a TIP structured test by filling @@ placeholder tokens
 * through the base class's Replace and returning _builder's text. RenderReport runs the header,
 * then the table, then the questions. The table covers row labels, column titles, one row per
 * event pair with before/after/change values, and the averages row. Glucose values are shown in
 * the user's BgUnit. Free text that goes into cells passes through ToHtmlFriendly or
 * WebUtility.HtmlEncode.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Math;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Telvimex.AccuChekConnect.Presentation.Reports;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports
{
    public class TipReportGenerator : ReportGenerator
    {
        private readonly IUserSettings _userSettings;
        private readonly IBgRangeCalculator _rangeCalculator;
        /// <summary>
        /// Separator appended after each additional-info item. The inline pre element keeps its
        /// three spaces, which HTML would otherwise collapse.
        /// </summary>
        private const string PreTab = " <pre style=\"display: inline\">   </pre> ";

        public TipReportGenerator(IUserSettings userSettings, IBgRangeCalculator rangeCalculator)
        {
            _userSettings = userSettings;
            _rangeCalculator = rangeCalculator;
        }

        public string RenderReport(TipTest test)
        {
            RenderHeader(test);
            RenderTable(test);
            RenderQuestions(test);
            return _builder.ToString();
        }

        /// <summary>
        /// When the test has a subtype, the report type reads "&lt;event type&gt; -
        /// &lt;subtype&gt;". Otherwise the BG threshold plus unit label stands in, for example
        /// "&lt;event type&gt; - 180 mg/dL".
        /// </summary>
        private void RenderHeader(TipTest test)
        {
            // Report title
            Replace("@@REPORT-TITLE", AppResources.TipSharingReportTitle);

            // TIP Report Type
            
            if (!string.IsNullOrEmpty(test.GetEventSubtype()))
            {
                Replace("@@TIP-REPORT-TYPE", 
                    StructuredTestEventTypeToStringConverter.Convert(test.GetEventType().Value) 
                        + " - " + test.GetEventSubtype());
            }
            else
            {
                var bgString = BgToStringConverter.ConvertToDisplay(test.GetBgThreshold(), _userSettings.BgUnit) 
                        + " " + BloodGlucoseUnitToStringConverter.Convert(_userSettings.BgUnit);

                Replace("@@TIP-REPORT-TYPE", 
                    StructuredTestEventTypeToStringConverter.Convert(test.GetEventType().Value)
                        + " - " + bgString);
            }

            // Name, DOB
            Replace("@@NAME", string.Format(AppResources.SharingReportNameOrder, _userSettings.FirstName, _userSettings.LastName).Trim());
            Replace("@@DATE-OF-BIRTH", AppResources.SharingBirthDate);

            if (_userSettings.DateOfBirth != null)
            {
                Replace("@@BIRTH-DATE", UIDateTimeFormatter.DateTimeWrapperToDateString(_userSettings.DateOfBirth));
            }
            else
            {
                // A null value is passed for a missing birth date, and likewise for missing dates
                // and cells below.
                Replace("@@BIRTH-DATE", null);
            }

            // DAY 1
            Replace("@@DAY-1-DATE", test.GetEventPairs().First().GetFormattedString());

            // DAY 2
            var day2Pair = test.GetLastPairWithData();

            if (day2Pair == null)
            {
                Replace("@@DAY-3-DATE", null);
            }
            else
            {
                if (day2Pair.GetPostEventEntry() != null)
                {
                    Replace("@@DAY-3-DATE", UIDateTimeFormatter.DateTimeWrapperToDateString(day2Pair.GetPostEventEntry().Timestamp));
                }
                else
                {
                    Replace("@@DAY-3-DATE", UIDateTimeFormatter.DateTimeWrapperToDateString(day2Pair.GetPreEventEntry().Timestamp));
                }
            }
        }

        private void RenderTable(TipTest test)
        {
            RenderRowTitles(test);
            RenderColumTitles();
            RenderPairRows(test);
            RenderAverageRows(test);
        }

        private void RenderColumTitles()
        {
            Replace("@@TIP-COLUMN-BEFORE", AppResources.TipSharingReportBeforeColumn);
            Replace("@@TIP-COLUMN-AFTER", AppResources.TipSharingReportAfterColumn);
            Replace("@@TIP-COLUMN-CHANGE", AppResources.TipSharingReportChangeColumn);
            Replace("@@TIP-COLUMN-ADDITIONAL-INFO", AppResources.TipSharingReportAdditionalInfoColumn);

            Replace("@@TIP-BG-UNIT", BloodGlucoseUnitToStringConverter.Convert(_userSettings.BgUnit));
        }

        private void RenderRowTitles(TipTest test)
        {
            // Rows
            foreach (var pair in test.GetEventPairs())
            {
                // A label is written only when the pair has both a date and a pre-event entry.
                // Otherwise the placeholder gets null.
                if (pair.GetDate() != null && pair.GetPreEventEntry() != null)
                {
                    // Since we add a row for an unused day whether it's on there or not
                    // we need to remove the date from the label when it doesnt exist
                    var date = UIDateTimeFormatter.DateTimeWrapperToShortDateString(pair.GetPreEventEntry().Timestamp);
                    Replace("@@TIP-DAY-" + pair.GetPairNumber() + "-LABEL", date);
                }
                else
                {
                    Replace("@@TIP-DAY-" + pair.GetPairNumber() + "-LABEL", null);
                }                
            }

            // The row legend
            Replace("@@TIP-AVERAGE-LABEL", AppResources.TipSharingReportAverageLabel);
        }
        
        private void RenderPairRows(TipTest test)
        {
            Replace("@@TIP-ADDITIONAL-INFO-BEFORE", AppResources.TipSharingReportBefore);
            Replace("@@TIP-ADDITIONAL-INFO-AFTER", AppResources.TipSharingReportAfter);

            var eventType = test.GetEventType().Value;

            // Only Meal, Insulin and Exercise tests have a field under test. For any other event
            // type the template is told to hide that column, and its header is set to null by the
            // switch below.
            if (eventType != StructuredTestEventType.Meal && eventType != StructuredTestEventType.Insulin && eventType != StructuredTestEventType.Exercise)
            {
                Replace("@@TIP-HIDE-COLUMN", "true");
            }
            else
            {
                Replace("@@TIP-HIDE-COLUMN", "false");
            }

            switch (eventType)
            {
                case StructuredTestEventType.Meal:
                    Replace("@@TIP-COLUMN-UNDER-TEST", AppResources.TipSharingReportUnderTargetMeal);
                    break;
                case StructuredTestEventType.Insulin:
                    Replace("@@TIP-COLUMN-UNDER-TEST", AppResources.TipSharingReportUnderTargetInsulin);
                    break;
                case StructuredTestEventType.Exercise:
                    Replace("@@TIP-COLUMN-UNDER-TEST", AppResources.TipSharingReportUnderTargetExercise);
                    break;
                default:
                    Replace("@@TIP-COLUMN-UNDER-TEST", null);
                    break;
            }

            foreach (var pair in test.GetEventPairs())
            {
                var preEntry = pair.GetPreEventEntry();
                var postEntry = pair.GetPostEventEntry();
                string change = null;

                // The change cell needs both readings; if either is missing it stays null.
                if (postEntry != null && preEntry != null)
                {
                    // The difference is taken in mg/dL and then converted to the user's unit. For
                    // example, pre 120 and post 180 give 60 mg/dL, which is converted if the
                    // user's unit is not mg/dL. A drop yields a negative value.
                    change = BgToStringConverter.ConvertToDisplay(new Bg((postEntry.BgValue - preEntry.BgValue).DomainValue.ValueInMgdl(), BloodGlucoseUnit.MilligramsPerDeciliter), _userSettings.BgUnit);
                }

                Replace("@@TIP-DAY-" + pair.GetPairNumber() + "-PRE", preEntry != null ? BgToStringConverter.ConvertToDisplay(preEntry.BgValue.DomainValue, _userSettings.BgUnit) : null);
                Replace("@@TIP-DAY-" + pair.GetPairNumber() + "-POST", postEntry != null ? BgToStringConverter.ConvertToDisplay(postEntry.BgValue.DomainValue, _userSettings.BgUnit) : null);
                Replace("@@TIP-DAY-" + pair.GetPairNumber() + "-DELTA", change);                
                // Each pair fills its under-test cell and two additional-info cells, one for the
                // pre entry and one for the post entry.
                RenderFieldUnderTest(preEntry, postEntry, pair.GetPairNumber(), eventType);
                RenderAdditionalInformation(preEntry, pair.GetPairNumber(), "BEFORE", eventType);
                RenderAdditionalInformation(postEntry, pair.GetPairNumber(), "AFTER", eventType);                
            }
        }

        /// <summary>
        /// The post entry is preferred and the pre entry is used only when the post one has nothing
        /// to show. Other event types leave the builder empty, so the cell gets an empty string
        /// rather than null.
        /// </summary>
        private void RenderFieldUnderTest(LogBookEntry pre, LogBookEntry post, int pairNumber, StructuredTestEventType testType)
        {
            var builder = new StringBuilder();

            switch (testType)
            {
                case StructuredTestEventType.Meal:

                    if (post != null && ShouldDisplayMealMetric(post))
                    {
                        builder.Append(GetMealDisplayString(post.Meal));
                    }
                    else if (pre != null && ShouldDisplayMealMetric(pre))
                    {
                        builder.Append(GetMealDisplayString(pre.Meal));
                    }
                    break;
                case StructuredTestEventType.Insulin:
                    if (post != null && ShouldDisplayInsulin(post))
                    {
                        // SlotId is shown one-based: a SlotId of 0 renders as "<prefix> 1".
                        var slotDisplay = AppResources.EntryInsulinPrefix + " " + (post.Insulin.SlotId.Value + 1);
                        var detailsDisplay = string.Format("{0} {1}, {2}", post.Insulin.Dose, AppResources.EntryInsulinUnits, post.Insulin.Type.Name);

                        builder.Append(slotDisplay + ": " + detailsDisplay);
                    }
                    else if (pre != null && ShouldDisplayInsulin(pre))
                    {                        
                        var slotDisplay = AppResources.EntryInsulinPrefix + " " + (pre.Insulin.SlotId.Value + 1);
                        var detailsDisplay = string.Format("{0} {1}, {2}", pre.Insulin.Dose, AppResources.EntryInsulinUnits, pre.Insulin.Type.Name);

                        builder.Append(slotDisplay + ": " + detailsDisplay);
                    }
                    break;
                case StructuredTestEventType.Exercise:
                    if (post != null && ShouldDisplayExercise(post))
                    {
                        builder.Append(LogBookEntryDisplayHelper.GetExerciseDisplay(post.Exercise));
                    }
                    else if (pre != null && ShouldDisplayExercise(pre))
                    {
                        builder.Append(LogBookEntryDisplayHelper.GetExerciseDisplay(pre.Exercise));
                    }
                    break;
            }

            Replace("@@TIP-DAY-" + pairNumber + "-UNDER-TEST", builder.ToString());
        }

        /// <summary>
        /// Calories win over carbs when both flags are set. A meal with neither shows its size.
        /// </summary>
        private string GetMealDisplayString(Meal meal)
        {
            if (meal.IsCalorie)
            {
                return LogBookEntryDisplayHelper.GetCalorieDisplay(meal.CalorieAmount, _userSettings.CalorieUnit);
            }
            if (meal.IsCarb)
            {
                return LogBookEntryDisplayHelper.GetCarbDisplay(meal.CarbAmount, _userSettings.CarbUnit);
            }
            return LogBookEntryDisplayHelper.GetMealSizeDisplay(meal.Size);
        }

        /// <summary>
        /// Lists the entry's logged extras in the user's LogBookEntryFieldOrder, each as label,
        /// space, value and PreTab. A null entry writes null to the cell.
        /// </summary>
        private void RenderAdditionalInformation(LogBookEntry entry, int pairNumber, string postFix, StructuredTestEventType eventType)
        {
            var builder = new StringBuilder();            

            if (entry == null)
            {
                Replace("@@TIP-DAY-" + pairNumber + "-ADDITIONAL-INFO-" + postFix, null);
                return;
            }

            // Defaults to keeping every field. For Meal, Insulin and Exercise tests, that field is
            // already in the under-test column, so it is skipped here to avoid showing it twice.
            Func<LogBookEntryField, bool> shouldFilterOut = _ => false;

            if (eventType == StructuredTestEventType.Meal)
            {
                shouldFilterOut =
                    field => field == LogBookEntryField.Meal;
            }
            else if (eventType == StructuredTestEventType.Insulin)
            {
                shouldFilterOut =
                    field => field == LogBookEntryField.Insulin;                
            }
            else if (eventType == StructuredTestEventType.Exercise)
            {
                shouldFilterOut =
                    field => field == LogBookEntryField.Exercise;
            }           

            foreach (var field in _userSettings.LogBookEntryFieldOrder)
            {
                if (shouldFilterOut.Invoke(field))
                {
                    continue;
                }

                // Each case appends only when its ShouldDisplay check passes. If no fields
                // qualify, the cell gets an empty string.
                switch (field)
                {
                    case LogBookEntryField.Meal:
                        if (ShouldDisplayMealMetric(entry))
                        {
                            builder.Append(AppResources.TipSharingReportAdditionalInfoMeal);
                            builder.Append(" ");
                            builder.Append(ToHtmlFriendly(GetMealDisplayString(entry.Meal)));
                            builder.Append(PreTab);
                        }
                        break;
                    case LogBookEntryField.Insulin:
                        if (ShouldDisplayInsulin(entry))
                        {
                            builder.Append(AppResources.EntryInsulinPrefix);
                            builder.Append(" ");
                            builder.Append(entry.Insulin.SlotId.Value + 1);
                            builder.Append(": ");
                            builder.Append(ToHtmlFriendly(string.Format("{0} {1}, {2}", entry.Insulin.Dose, AppResources.EntryInsulinUnits, entry.Insulin.Type.Name)));
                            builder.Append(PreTab);
                        }
                        break;
                    case LogBookEntryField.EnergyLevel:
                        if (ShouldDisplayEnergyLevel(entry))
                        {
                            builder.Append(ToHtmlFriendly(AppResources.TipSharingReportAdditionalInfoEnergy));
                            builder.Append(" ");
                            builder.Append(ToHtmlFriendly(EnergyLevelToFullNameConverter.Convert(entry.EnergyLevelType)));
                            builder.Append(PreTab);
                        }
                        break;
                    case LogBookEntryField.Exercise:
                        if (ShouldDisplayExercise(entry))
                        {
                            builder.Append(AppResources.TipSharingReportAdditionalInfoExercise);
                            builder.Append(" ");
                            builder.Append(ToHtmlFriendly(LogBookEntryDisplayHelper.GetExerciseDisplay(entry.Exercise)));
                            builder.Append(PreTab);
                        }
                        break;
                    case LogBookEntryField.Medications:
                        if (ShouldDisplayMeds(entry.Medications))
                        {
                            builder.Append(AppResources.TipSharingReportAdditionalInfoMedications);
                            builder.Append(" ");
                            builder.Append(ToHtmlFriendly(LogBookEntryDisplayHelper.GetMedicationsDisplay(entry.Medications)));
                            builder.Append(PreTab);
                        }
                        break;
                    case LogBookEntryField.HealthEvents:
                        if (ShouldDisplayHealthStates(entry.HealthEvents))
                        {
                            builder.Append(ToHtmlFriendly(AppResources.TipSharingReportAdditionalInfoHealthStates));
                            builder.Append(" ");
                            builder.Append(ToHtmlFriendly(LogBookEntryDisplayHelper.GetHealthEventsDisplay(entry.HealthEvents)));
                            builder.Append(PreTab);
                        }
                        break;
                    case LogBookEntryField.BloodPressure:
                        if (ShouldDisplayBp(entry))
                        {
                            builder.Append(ToHtmlFriendly(AppResources.TipSharingReportAdditionalInfoBloodPressure));
                            builder.Append(" ");
                            builder.Append(ToHtmlFriendly(LogBookEntryDisplayHelper.GetBloodPressureDisplay(entry.BloodPressure.Systolic, entry.BloodPressure.Diastolic, _userSettings.BloodPressureUnit)));
                            builder.Append(PreTab);
                        }
                        break;
                    case LogBookEntryField.Weight:
                        if (ShouldDisplayWeight(entry))
                        {
                            builder.Append(AppResources.TipSharingReportAdditionalInfoWeight);
                            builder.Append(" ");
                            // The stored weight is converted to the user's WeightUnit first, and
                            // that same unit is passed for the label.
                            builder.Append(ToHtmlFriendly(LogBookEntryDisplayHelper.GetWeightDisplay(WeightConverter.ConvertToDisplay(entry.Weight, _userSettings.WeightUnit), _userSettings.WeightUnit)));
                            builder.Append(PreTab);
                        }
                        break;
                    case LogBookEntryField.Notes:
                        if (ShouldDisplayNotes(entry.Notes))
                        {
                            builder.Append(AppResources.TipSharingReportAdditionalInfoNotes);
                            builder.Append(" ");
                            builder.Append(ToHtmlFriendly(NotesHelper.GetNotesDisplayString(entry.Notes)));
                            builder.Append(PreTab);
                        }
                        break;
                }
            }

            Replace("@@TIP-DAY-" + pairNumber + "-ADDITIONAL-INFO-" + postFix, builder.ToString());            
        }

        private void RenderQuestions(TipTest test)
        {
            Replace("@@TIP-QUESTION-1", AppResources.TipQuestion1);
            Replace("@@TIP-QUESTION-2", AppResources.TipQuestion2);
            Replace("@@TIP-QUESTION-3", AppResources.TipQuestion3);
            
            // The answers are free text typed by the user, so they are HTML-encoded before going
            // into the page.
            Replace("@@TIP-ANSWER-1", WebUtility.HtmlEncode(test.GetResponse1()));
            Replace("@@TIP-ANSWER-2", WebUtility.HtmlEncode(test.GetResponse2()));
            Replace("@@TIP-ANSWER-3", WebUtility.HtmlEncode(test.GetResponse3()));
        }

        /// <summary>
        /// TipTestStatistics is given the test through a property after construction and must have
        /// it before the Get calls.
        /// </summary>
        private void RenderAverageRows(TipTest test)
        {
            var statisticsProvider = new TipTestStatistics(_userSettings, _rangeCalculator);
            statisticsProvider.TipTest = test;

            // PRE
            Replace("@@TIP-AVERAGE-PRE", Display(statisticsProvider.GetPreEventAverageBg()));

            // POST
            Replace("@@TIP-AVERAGE-POST", Display(statisticsProvider.GetPostEventAverageBg()));

            // DELTA
            Replace("@@TIP-AVERAGE-DELTA", Display(statisticsProvider.GetDeltaAverageBg()));
        }

        /// <summary>
        /// A missing value and an exact zero in mg/dL both show as the empty-field text. So a pre
        /// average of 120 and a post average of 120 give a delta of 0, which appears blank rather
        /// than as 0.
        /// </summary>
        private string Display(BgStatsValue value)
        {
            if (!value.HasValue)
            {
                return AppResources.EmptyField;
            }
            else
            {
                if (value.Value.DomainValue.ValueInMgdl() == 0)
                {
                    return AppResources.EmptyField;
                }
                else
                {
                    return BgToStringConverter.ConvertToDisplay(value.Value.DomainValue, _userSettings.BgUnit);
                }
            }
        }

        /// <summary>
        /// A null value becomes a non-breaking space so the cell is not left empty. Any other text
        /// is HTML-encoded so characters such as &lt; and &amp; display literally.
        /// </summary>
        private string ToHtmlFriendly(string s)
        {
            if (s == null)
            {
                return "&nbsp;";
            }

            return WebUtility.HtmlEncode(s);
        }
    }
}
