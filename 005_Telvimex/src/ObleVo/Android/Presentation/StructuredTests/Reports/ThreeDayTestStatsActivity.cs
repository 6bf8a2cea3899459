/*
 * Shows a three-day structured-test statistics report: blood glucose average, standard deviation,
 * before and after meal averages with range dots, tests per day, calorie and carb averages, and
 * three range buckets for overall, pre-meal and post-meal tests. OnCreate only loads the layout
 * and sets fixed labels. Values are filled when Refresh is called through
 * IHasThreeDayViewModelActivity. Refresh reloads the statistics object, then renders the summary
 * and then the buckets. Missing values show the empty-field text, and their range dots are hidden.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Math;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.ObleVo.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports;
using System;
using System.ComponentModel;
using System.Globalization;
using Telvimex.AccuChekConnect.Android.Presentation.StructuredTests.Reports;

namespace Telvimex.ObleVo.Android.Presentation.StructuredTests.Reports
{
    /// <summary>
    /// Implements IHasThreeDayViewModelActivity so other code can reach the view model through the
    /// interface and call Refresh to fill the report.
    /// </summary>
    [Activity]
    public class ThreeDayTestStatsActivity : ActivityBase, IHasThreeDayViewModelActivity
    {
        [InjectView(Resource.Id.statsAveragesHeading)]
        private TextView _statsAveragesHeading;

        [InjectView(Resource.Id.bgLabel)]
        private TextView _bgLabel;
        [InjectView(Resource.Id.AvgBgDigits)]
        private TextView _AvgBgDigits;
        [InjectView(Resource.Id.AvgBgDot)]
        private ImageView _AvgBgDot;

        [InjectView(Resource.Id.standardDeviationLabel)]
        private TextView _standardDeviationLabel;
        [InjectView(Resource.Id.StDevBgDigits)]
        private TextView _StDevBgDigits;

        [InjectView(Resource.Id.beforeAfterLabel)]
        private TextView _beforeAfterLabel;
        [InjectView(Resource.Id.BgBeforeTextView)]
        private TextView _BgBeforeTextView;
        [InjectView(Resource.Id.BgAfterTextView)]
        private TextView _BgAfterTextView;
        [InjectView(Resource.Id.BgBeforeDot)]
        private ImageView _BgBeforeDot;
        [InjectView(Resource.Id.BgAfterDot)]
        private ImageView _BgAfterDot;
        [InjectView(Resource.Id.beforeAfterDivider)]
        private TextView _beforeAfterDivider;

        [InjectView(Resource.Id.testsPerDayLabel)]
        private TextView _testsPerDayLabel;
        [InjectView(Resource.Id.TestsPerDay)]
        private TextView _TestsPerDay;

        [InjectView(Resource.Id.mealStatsLabel)]
        private TextView _mealStatsLabel;
        [InjectView(Resource.Id.AvgMealMetricDigits)]
        private TextView _AvgMealMetricDigits;

        [InjectView(Resource.Id.overallSummaryContainer)]
        private LinearLayout _overallSummaryContainer;
        [InjectView(Resource.Id.beforeMealSummaryContainer)]
        private LinearLayout _beforeMealSummaryContainer;
        [InjectView(Resource.Id.afterMealSummaryContainer)]
        private LinearLayout _afterMealSummaryContainer;

        /// <summary>
        /// Set on first access to ViewModel; holds the single view model instance for this
        /// activity.
        /// </summary>
        private ThreeDayTestStatsViewModel _viewModel;

        protected override bool HasActionBarBackButton { get { return false; } }
        /// <summary>
        /// Returns null, so this activity supplies no title string of its own.
        /// </summary>
        protected override string LabelTitle { get { return null; } }
        public ThreeDayTestStatsViewModel ViewModel { get { return _viewModel ?? (_viewModel = CreateViewModel<ThreeDayTestStatsViewModel>()); } }

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        /// <summary>
        /// Uses the default menu rather than a menu from the view model, unlike the settings
        /// screen.
        /// </summary>
        protected override MenuViewModel GetMenuItems() => MenuHelper.DefaultMenu();

        /// <summary>
        /// No statistics are rendered here. The value views keep their layout defaults until
        /// Refresh runs.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.StructuredTestReports3DayStatsActivity);

            // set some labels
            _statsAveragesHeading.Text = AppResources.Averages;
            _bgLabel.Text = AppResources.BloodGlucose;
            _standardDeviationLabel.Text = AppResources.StandardDeviation;
            _beforeAfterLabel.Text = AppResources.BeforeAfterBg;
            _beforeAfterDivider.Text = AppResources.SlashSeparator;
            _testsPerDayLabel.Text = AppResources.TestsPerDay;
            _mealStatsLabel.Text = AppResources.CaloriesCarbsPerDay;
        }

        /// <summary>
        /// With no statistics object, this returns without touching the views, so whatever was
        /// shown before stays. ReloadData runs before any getter is read, so the summary and
        /// buckets all come from the same reload.
        /// </summary>
        private void RenderStatistics()
        {
            if (ViewModel.ThreeDayProfileStatistics == null)
            {
                return;
            }
            ViewModel.ThreeDayProfileStatistics.ReloadData();

            // render the summary stats
            RenderSummary();

            // render the buckets
            RenderBuckets();
        }

        /// <summary>
        /// Fills the blood glucose views first, then tests per day, then the combined calorie and
        /// carb line.
        /// </summary>
        private void RenderSummary()
        {
            SetUpBgAverage();
            SetUpBgStandardDeviation();
            SetUpBgBeforeAfterDots();

            var testsPerDay = DoubleOperations.DoubleToOneDecimalString(ViewModel.ThreeDayProfileStatistics.GetAverageNumberOfTestsPerDay());
            // The test uses the formatted text, so any average whose one-decimal string is exactly
            // "0.0" shows the empty-field text instead of a zero.
            if (testsPerDay.Equals("0.0"))
            {
                testsPerDay = AppResources.EmptyField;
            }
            _TestsPerDay.Text = testsPerDay;

            // Calories and carbs are each converted for their unit setting from the view model.
            // The unit labels come from the same unit values, so number and label always match.
            var calsDisplayText = CalorieConverter.ConvertAveragesToDisplay(ViewModel.ThreeDayProfileStatistics.GetAverageCaloriesPerDay(),  ViewModel.CalorieUnit);
            var calsUnitText = CalorieUnitToStringConverter.Convert(ViewModel.CalorieUnit);

            var carbsDisplayText = CarbConverter.ConvertAveragesToDisplay(ViewModel.ThreeDayProfileStatistics.GetAverageCarbsPerDay(), ViewModel.CarbUnit);
            var carbsUnitText = CarbDisplayUnitToStringConverter.Convert(ViewModel.CarbUnit);

            // Builds one line in the form "calories calorieUnit / carbs carbUnit". For example,
            // display texts A and B with unit texts U and V give "A U / B V".
            _AvgMealMetricDigits.Text = string.Format("{0} {1} / {2} {3}", calsDisplayText, calsUnitText, carbsDisplayText, carbsUnitText);
        }

        /// <summary>
        /// The before-meal and after-meal averages share SetupBgDot and differ only in their value
        /// and target views.
        /// </summary>
        private void SetUpBgBeforeAfterDots()
        {
            SetupBgBeforeDot();
            SetupBgAfterDot();
        }

        private void SetupBgBeforeDot()
        {
            var avg = ViewModel.ThreeDayProfileStatistics.GetBeforeMealAverageBg();
            SetupBgDot(avg, _BgBeforeTextView, _BgBeforeDot);
        }

        private void SetupBgAfterDot()
        {
            var avg = ViewModel.ThreeDayProfileStatistics.GetAfterMealAverageBg();
            SetupBgDot(avg, _BgAfterTextView, _BgAfterDot);
        }

        /// <summary>
        /// With a value, the text shows its display value, and the dot and text colour follow the
        /// value's range. Without a value, the text shows the empty-field text in the neutral
        /// report colour. The dot is set to Invisible, not Gone, so it keeps its space and the
        /// layout does not shift.
        /// </summary>
        private void SetupBgDot(BgStatsValue bgVal, TextView bgTextView, ImageView bgDot)
        {
            if (bgVal.HasValue)
            {
                bgTextView.Text = bgVal.Value.DisplayValue();
                BgRangeDisplayHelper.SetSmallBgImage(bgDot, bgVal.Range);
                bgTextView.SetTextColor(ResourcesHelper.GetColor(BgRangeDisplayHelper.TranslateBgRangeToColor(bgVal.Range), Resources));
                return;
            }
            bgTextView.Text = AppResources.EmptyField;
            bgDot.Visibility = ViewStates.Invisible;
            bgTextView.SetTextColor(ResourcesHelper.GetColor(Resource.Color.ReportBackgroundNeutral, Resources));
        }

        /// <summary>
        /// The overall average uses a formatted span that includes the unit. Its colour comes from
        /// the span rather than from SetTextColor as in SetupBgDot. With no value, the dot is
        /// hidden the same way as the before and after dots.
        /// </summary>
        private void SetUpBgAverage()
        {
            var totalBgAvg = ViewModel.ThreeDayProfileStatistics.GetTotalAverageBg();
            if (totalBgAvg.HasValue)
            {
                _AvgBgDigits.TextFormatted = GetFormattedBgString(totalBgAvg.Value, totalBgAvg.Range);
                BgRangeDisplayHelper.SetSmallBgImage(_AvgBgDot, totalBgAvg.Range);
            }
            else
            {
                _AvgBgDigits.Text = AppResources.EmptyField;
                _AvgBgDot.Visibility = ViewStates.Invisible;
            }
        }

        /// <summary>
        /// The standard deviation is shown as plain text, with no range dot or range colour.
        /// </summary>
        private void SetUpBgStandardDeviation()
        {
            var totalBgStdDev = ViewModel.ThreeDayProfileStatistics.GetTotalBgStandardDeviation();
            if (!totalBgStdDev.HasValue)
            {
                _StDevBgDigits.Text = AppResources.EmptyField;
                return;
            }
            _StDevBgDigits.Text = totalBgStdDev.Value.DisplayValue();
        }

        /// <summary>
        /// Takes the unit label from the value's own display unit and the colour from the range.
        /// Only InRange uses the in-range formatting helper; every other range uses the
        /// not-in-range helper with the same text, unit and colour.
        /// </summary>
        private SpannableString GetFormattedBgString(BgValue bgValue, BgRange range)
        {
            var formattedStr = bgValue.DisplayValue();
            var unitString = BloodGlucoseUnitToStringConverter.Convert(bgValue.GetBgDisplayUnit());

            var textColor = BgRangeDisplayHelper.TranslateBgRangeToColor(range);

            if(range == BgRange.InRange) {
                return FormattingHelper.GetFormattedBgInRangeString(formattedStr, unitString, textColor, Context);
            } else {
                return FormattingHelper.GetFormattedBgNotInRangeString(formattedStr, unitString, textColor, Context);
            }
        }

        /// <summary>
        /// The three buckets share the same child view ids. Each RenderBucket call searches inside
        /// its own container, so the same ids reach different views.
        /// </summary>
        private void RenderBuckets()
        {
            RenderBucket(_overallSummaryContainer,
                AppResources.Overall,
                ViewModel.ThreeDayProfileStatistics.GetTotalNumberOfTests(),
                ViewModel.ThreeDayProfileStatistics.GetTotalHypoglycemicRangeCount(),
                ViewModel.ThreeDayProfileStatistics.GetTotalHypoglycemicRangePercentage(),
                ViewModel.ThreeDayProfileStatistics.GetTotalBelowTargetRangeCount(),
                ViewModel.ThreeDayProfileStatistics.GetTotalBelowTargetRangePercentage(),
                ViewModel.ThreeDayProfileStatistics.GetTotalWithinTargetRangeCount(),
                ViewModel.ThreeDayProfileStatistics.GetTotalWithinTargetRangePercentage(),
                ViewModel.ThreeDayProfileStatistics.GetTotalAboveTargetRangeCount(),
                ViewModel.ThreeDayProfileStatistics.GetTotalAboveTargetRangePercentage()
            );
            RenderBucket(_beforeMealSummaryContainer,
                AppResources.PreMealDash,
                ViewModel.ThreeDayProfileStatistics.GetBeforeMealNumberOfTests(),
                ViewModel.ThreeDayProfileStatistics.GetBeforeMealHypoglycemicRangeCount(),
                ViewModel.ThreeDayProfileStatistics.GetBeforeMealHypoglycemicRangePercentage(),
                ViewModel.ThreeDayProfileStatistics.GetBeforeMealBelowTargetRangeCount(),
                ViewModel.ThreeDayProfileStatistics.GetBeforeMealBelowTargetRangePercentage(),
                ViewModel.ThreeDayProfileStatistics.GetBeforeMealWithinTargetRangeCount(),
                ViewModel.ThreeDayProfileStatistics.GetBeforeMealWithinTargetRangePercentage(),
                ViewModel.ThreeDayProfileStatistics.GetBeforeMealAboveTargetRangeCount(),
                ViewModel.ThreeDayProfileStatistics.GetBeforeMealAboveTargetRangePercentage()
            );
            RenderBucket(_afterMealSummaryContainer,
                AppResources.PostMealDash,
                ViewModel.ThreeDayProfileStatistics.GetAfterMealNumberOfTests(),
                ViewModel.ThreeDayProfileStatistics.GetAfterMealHypoglycemicRangeCount(),
                ViewModel.ThreeDayProfileStatistics.GetAfterMealHypoglycemicRangePercentage(),
                ViewModel.ThreeDayProfileStatistics.GetAfterMealBelowTargetRangeCount(),
                ViewModel.ThreeDayProfileStatistics.GetAfterMealBelowTargetRangePercentage(),
                ViewModel.ThreeDayProfileStatistics.GetAfterMealWithinTargetRangeCount(),
                ViewModel.ThreeDayProfileStatistics.GetAfterMealWithinTargetRangePercentage(),
                ViewModel.ThreeDayProfileStatistics.GetAfterMealAboveTargetRangeCount(),
                ViewModel.ThreeDayProfileStatistics.GetAfterMealAboveTargetRangePercentage()
            );
        }

        /// <summary>
        /// The header is headerTitle joined directly to the test count text with no separator, so
        /// any spacing must come from headerTitle. For example, 12 tests give headerTitle + "12 " +
        /// Tests.
        /// </summary>
        private void RenderBucket(LinearLayout bucketContainer, string headerTitle, int totalNumberOfTests, int hypoCount, int hypoPercentage, int belowCount, int belowPercentage, int inrangeCount, int inrangePercentage, int aboveCount, int abovePercentage)
        {
            string totalTestsString =  string.Format("{0} {1}", totalNumberOfTests, AppResources.Tests);
            bucketContainer.FindViewById<TextView>(Resource.Id.bucketDayHeader).Text = headerTitle + totalTestsString;
            bucketContainer.FindViewById<TextView>(Resource.Id.bucketHypoLabel).Text = AppResources.Hypo;
            bucketContainer.FindViewById<TextView>(Resource.Id.bucketBelowLabel).Text = AppResources.Below;
            bucketContainer.FindViewById<TextView>(Resource.Id.bucketInrangeLabel).Text = AppResources.InRange;
            bucketContainer.FindViewById<TextView>(Resource.Id.bucketAboveLabel).Text = AppResources.Above;

            // With zero tests, the count and percent views show the empty-field text, so
            // percentages based on zero tests are never shown.
            if(totalNumberOfTests == 0) {
                foreach (var id in new[] { Resource.Id.bucketHypoCount, Resource.Id.bucketHypoPercent, Resource.Id.bucketBelowCount, Resource.Id.bucketBelowPercent, Resource.Id.bucketInrangeCount, Resource.Id.bucketInrangePercent, Resource.Id.bucketAboveCount, Resource.Id.bucketAbovePercent }) {
                    bucketContainer.FindViewById<TextView>(id).Text = AppResources.EmptyField;
                }
                return;
            }

            // Counts are formatted with the invariant culture. Percentages use the current
            // culture's ToString, followed by the localized percent sign. For example, a
            // hypoPercentage of 8 shows "8" plus PercentSign.
            bucketContainer.FindViewById<TextView>(Resource.Id.bucketHypoCount).Text = hypoCount.ToString(CultureInfo.InvariantCulture);
            bucketContainer.FindViewById<TextView>(Resource.Id.bucketHypoPercent).Text = hypoPercentage.ToString() + AppResources.PercentSign;

            bucketContainer.FindViewById<TextView>(Resource.Id.bucketBelowCount).Text = belowCount.ToString(CultureInfo.InvariantCulture);
            bucketContainer.FindViewById<TextView>(Resource.Id.bucketBelowPercent).Text = belowPercentage.ToString() + AppResources.PercentSign;

            bucketContainer.FindViewById<TextView>(Resource.Id.bucketInrangeCount).Text = inrangeCount.ToString(CultureInfo.InvariantCulture);
            bucketContainer.FindViewById<TextView>(Resource.Id.bucketInrangePercent).Text = inrangePercentage.ToString() + AppResources.PercentSign;

            bucketContainer.FindViewById<TextView>(Resource.Id.bucketAboveCount).Text = aboveCount.ToString(CultureInfo.InvariantCulture);
            bucketContainer.FindViewById<TextView>(Resource.Id.bucketAbovePercent).Text = abovePercentage.ToString() + AppResources.PercentSign;
        }

        #region IHasThreeDayViewModelActivity Members

        /// <summary>
        /// The explicit interface member returns the same lazily created view model as the public
        /// ViewModel property.
        /// </summary>
        IHasThreeDayViewModel IHasThreeDayViewModelActivity.ViewModel => ViewModel;

        /// <summary>
        /// Refresh is the only path in this class that fills the statistics views.
        /// </summary>
        public void Refresh()
        {
            RenderStatistics();
        }

        #endregion
    }
}
