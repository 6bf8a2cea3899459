/*
 * Shows a blood-glucose trend statistics screen on Android, filled from a TrendStatisticsViewModel
 * that is created lazily and shared with the base activity through GetViewModel. OnCreate sets the
 * layout and the fixed captions, then binds to the view model so that each change to the trend
 * view model's logbook entries re-renders the screen. Every render reloads the statistics source
 * first and then reads it twice: once for the averages summary and once for three range buckets
 * (overall, before meal and after meal). The same render path is also reachable from outside
 * through Refresh.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Math;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Reports;
using Localization = Telvimex.AccuChekConnect.Localization;
using System;
using System.ComponentModel;

namespace Telvimex.AccuChekConnect.Android.Presentation.Reports
{
    /// <summary>
    /// Listing Orientation and ScreenSize in ConfigurationChanges stops Android from recreating the
    /// activity on rotation, so OnCreate and its bindings are not rerun then. Exported = false
    /// keeps other apps from starting this activity.
    /// </summary>
    [Activity(ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize, Exported = false)]
    public class BgTrendStatisticsActivity : ActivityBase, IHasTrendViewModelActivity
    {
        /// <summary>
        /// Each injected field is tagged with a layout id and is first read after SetContentView in
        /// OnCreate, so none of them may be touched before that call.
        /// </summary>
        [InjectView(Resource.Id.STATS_AVERAGES_HEADING)]
        private global::Android.Widget.TextView _statsAveragesHeading;

        [InjectView(Resource.Id.BG_LABEL)]
        private global::Android.Widget.TextView _bgLabel;

        [InjectView(Resource.Id.AVG_BG_DIGITS)]
        private global::Android.Widget.TextView _AvgBgDigits;

        [InjectView(Resource.Id.AVG_BG_DOT)]
        private global::Android.Widget.ImageView _AvgBgDot;

        [InjectView(Resource.Id.ST_DEV_LABEL)]
        private global::Android.Widget.TextView _standardDeviationLabel;

        [InjectView(Resource.Id.ST_DEV_BG_DIGITS)]
        private global::Android.Widget.TextView _StDevBgDigits;

        #region BEFORE_AFTER_STATS

        /// <summary>
        /// Caption and divider of the before/after-meal pair. The two value text views and dots
        /// below it are filled together by SetupBgDot.
        /// </summary>
        [InjectView(Resource.Id.BEFORE_AFTER_LABEL)]
        private global::Android.Widget.TextView _beforeAfterLabel;

        [InjectView(Resource.Id.BG_BEFORE_LABEL)]
        private global::Android.Widget.TextView _BgBeforeTextView;

        [InjectView(Resource.Id.BG_AFTER_LABEL)]
        private global::Android.Widget.TextView _BgAfterTextView;

        [InjectView(Resource.Id.BG_BEFORE_DOT)]
        private global::Android.Widget.ImageView _BgBeforeDot;

        [InjectView(Resource.Id.BG_AFTER_DOT)]
        private global::Android.Widget.ImageView _BgAfterDot;

        [InjectView(Resource.Id.BEFORE_AFTER_DIVIDER)]
        private global::Android.Widget.TextView _beforeAfterDivider;

        #endregion

        [InjectView(Resource.Id.TESTS_PER_DAY_LABEL)]
        private global::Android.Widget.TextView _testsPerDayLabel;

        [InjectView(Resource.Id.TESTS_PER_DAY_COUNTER)]
        private global::Android.Widget.TextView _TestsPerDay;

        [InjectView(Resource.Id.MEAL_STATS_LABEL)]
        private global::Android.Widget.TextView _mealStatsLabel;

        [InjectView(Resource.Id.AVG_MEAL_METRIC_DIGITS)]
        private global::Android.Widget.TextView _AvgMealMetricDigits;

        #region BGRANGE_STATS

        /// <summary>
        /// The three bucket containers share one child layout. RenderBucket looks up the same child
        /// ids inside each container, so a lookup only finds views within the container it is
        /// given.
        /// </summary>
        [InjectView(Resource.Id.OVERALL_SUMMARY_CONTAINER)]
        private global::Android.Widget.LinearLayout _overallSummaryContainer;

        [InjectView(Resource.Id.BEFORE_MEAL_SUMMARY_CONTAINER)]
        private global::Android.Widget.LinearLayout _beforeMealSummaryContainer;

        [InjectView(Resource.Id.AFTER_MEAL_SUMMARY_CONTAINER)]
        private global::Android.Widget.LinearLayout _afterMealSummaryContainer; 

        #endregion

        /// <summary>
        /// Backing field for the lazily built view model. It stays null until ViewModel is first
        /// read.
        /// </summary>
        private TrendStatisticsViewModel _viewModel;

        protected override bool HasActionBarBackButton => false;

        protected override string LabelTitle => null;

        /// <summary>
        /// The first read creates the view model and caches it. Every later read, including the
        /// ones made through GetViewModel and the interface property, returns that same instance.
        /// </summary>
        public TrendStatisticsViewModel ViewModel => _viewModel ?? (_viewModel = this.CreateViewModel<TrendStatisticsViewModel>());

        /// <summary>
        /// Hands the base activity the same cached view model that this class binds to and reads
        /// statistics from.
        /// </summary>
        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        /// <summary>
        /// Explicit interface implementation, so callers that only know IHasTrendViewModelActivity
        /// get the identical view model instance typed as IHasTrendViewModel.
        /// </summary>
        IHasTrendViewModel IHasTrendViewModelActivity.ViewModel => ViewModel;

        protected override void OnCreate(Bundle bundle)
        {
            // base.OnCreate runs before SetContentView, and the layout must be set before any
            // injected view field is assigned, since every field below is read right after this.
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.bg_trend_statistics);

            // These captions are set once here and are not touched by RenderStatistics, so a
            // re-render only changes the value views.
            _statsAveragesHeading.Text = Localization.App.AppResources.Averages;
            _bgLabel.Text = Localization.App.AppResources.BloodGlucose;
            _standardDeviationLabel.Text = Localization.App.AppResources.StandardDeviation;
            _beforeAfterLabel.Text = Localization.App.AppResources.BeforeAfterBg;
            _beforeAfterDivider.Text = Localization.App.AppResources.SlashSeparator;
            _testsPerDayLabel.Text = Localization.App.AppResources.TestsPerDay;
            _mealStatsLabel.Text = Localization.App.AppResources.CaloriesCarbsPerDay;

            // Outer binding watches TrendViewModel. A null value sets up nothing, and a non-null
            // one gets an inner binding whose change handler is RenderStatistics, so new logbook
            // entries redraw the whole screen.
            Bindings.OneWayBind<TrendStatisticsViewModel, BgTrendReportsViewModel>(ViewModel,
                vm => vm.TrendViewModel,
                vm =>
                {
                    if (vm != null)
                    {
                        Bindings.OneWayBind<BgTrendReportsViewModel, System.Collections.Generic.List<LogBookEntry>>(vm,
                         tvm => tvm.LogBookEntries,
                         RenderStatistics);
                    }
                });
        }

        /// <summary>
        /// Supplies the default menu, and nothing in this screen adds to it.
        /// </summary>
        protected override MenuViewModel GetMenuItems()
        {
            return MenuHelper.DefaultMenu();
        }

        /// <summary>
        /// Public entry for forcing a redraw without a logbook change. It takes the same path as
        /// the binding, including the data reload.
        /// </summary>
        public void Refresh()
        {
            RenderStatistics();
        }

        private void RenderStatistics()
        {
            // ReloadData runs first so that every getter called by RenderSummary and RenderBuckets
            // reads the same freshly computed figures.
            ViewModel.BgTrendStatistics.ReloadData();
            RenderSummary();
            RenderBuckets();
        }

        /// <summary>
        /// Fills the top block: average BG, standard deviation, before/after averages, tests per
        /// day and the calorie/carb line.
        /// </summary>
        private void RenderSummary()
        {
            SetUpBgAverage();
            SetUpBgStandardDeviation();
            SetUpBgBeforeAfterDots();
            
            var testsPerDay = ViewModel.BgTrendStatistics.GetAverageNumberOfTestsPerDay().DoubleToOneDecimalString();
            // The comparison is made against the formatted text, not the number. Any average that
            // formats to exactly "0.0" is shown as the EmptyField placeholder rather than as a
            // zero.
            if (testsPerDay.Equals("0.0"))
            {
                testsPerDay = Localization.App.AppResources.EmptyField;
            }
            _TestsPerDay.Text = testsPerDay;

            // Builds "calories unit / carbs unit": the averages go through the converters for the
            // user's calorie and carb units, and each unit string is taken from the same unit
            // getter used for its value.
            _AvgMealMetricDigits.Text = string.Format("{0} {1} / {2} {3}",
                CalorieConverter.ConvertAveragesToDisplay(ViewModel.BgTrendStatistics.GetAverageCaloriesPerDay(), ViewModel.GetCalorieUnit()),
                CalorieUnitToStringConverter.Convert(ViewModel.GetCalorieUnit()),
                CarbConverter.ConvertAveragesToDisplay(ViewModel.BgTrendStatistics.GetAverageCarbsPerDay(), ViewModel.GetCarbUnit()),
                CarbDisplayUnitToStringConverter.Convert(ViewModel.GetCarbUnit()));
        }
        
        /// <summary>
        /// The before-meal dot is set up first and the after-meal dot second. The two calls are
        /// independent, since each passes its own text view and dot to SetupBgDot.
        /// </summary>
        private void SetUpBgBeforeAfterDots()
        {
            SetupBgBeforeDot();
            SetupBgAfterDot();
        }

        private void SetupBgBeforeDot()
        {
            var bgVal = ViewModel.BgTrendStatistics.GetBeforeMealAverageBg();
            SetupBgDot(bgVal, _BgBeforeTextView, _BgBeforeDot);
        }

        private void SetupBgAfterDot()
        {
            var bgVal = ViewModel.BgTrendStatistics.GetAfterMealAverageBg();
            SetupBgDot(bgVal, _BgAfterTextView, _BgAfterDot);
        }
        
        /// <summary>
        /// Shared renderer for one average with a colored dot. With a value, the text, dot image
        /// and text color all come from bgVal.Range. Without one, the text shows the placeholder in
        /// dark grey and the dot is made Invisible, which keeps its layout space so the row does
        /// not shift.
        /// </summary>
        private void SetupBgDot(BgStatsValue bgVal, global::Android.Widget.TextView bgTextView, global::Android.Widget.ImageView bgDot)
        {
            if (bgVal.HasValue)
            {
                bgTextView.Text = bgVal.Value.DisplayValue();
                BgRangeDisplayHelper.SetSmallBgImage(bgDot, bgVal.Range);
                bgTextView.SetTextColor(ResourcesHelper.GetColor(BgRangeDisplayHelper.TranslateBgRangeToColor(bgVal.Range), this.Resources));
            }
            else
            {
                bgTextView.Text = Localization.App.AppResources.EmptyField;
                bgDot.Visibility = ViewStates.Invisible;
                bgTextView.SetTextColor(ResourcesHelper.GetColor(Resource.Color.telvimex_dark_grey, this.Resources));

            }
        }
        
        /// <summary>
        /// The overall average uses a formatted string that carries its unit and coloring, unlike
        /// the plain text of the before/after values. With no value, the placeholder is shown and
        /// the dot is hidden.
        /// </summary>
        private void SetUpBgAverage()
        {
            var bgValue = ViewModel.BgTrendStatistics.GetTotalAverageBg();
            if (bgValue.HasValue)
            {
                _AvgBgDigits.TextFormatted = GetFormattedBgString(bgValue.Value, bgValue.Range);
                BgRangeDisplayHelper.SetSmallBgImage(_AvgBgDot, bgValue.Range);
            }
            else
            {
                _AvgBgDigits.Text = Localization.App.AppResources.EmptyField;
                _AvgBgDot.Visibility = ViewStates.Invisible;

            }
        }

        /// <summary>
        /// The standard deviation has no range or dot, so only its text changes: the display value,
        /// or the placeholder when there is none.
        /// </summary>
        private void SetUpBgStandardDeviation()
        {
            var deviationValue = ViewModel.BgTrendStatistics.GetTotalBgStandardDeviation();
            if (deviationValue.HasValue)
            {
                _StDevBgDigits.Text = deviationValue.Value.DisplayValue();
            }
            else
            {
                _StDevBgDigits.Text = Localization.App.AppResources.EmptyField;
            }
        }
        
        /// <summary>
        /// Pairs the display value with the unit name for the value's own display unit and picks a
        /// color from the range. InRange is formatted by one helper and every other range by the
        /// other; both receive the same color.
        /// </summary>
        private global::Android.Text.SpannableString GetFormattedBgString(BgValue bgValue, BgRange range)
        {
            var bgString = bgValue.DisplayValue();
            var unitString = BloodGlucoseUnitToStringConverter.Convert(bgValue.GetBgDisplayUnit());

            var color = BgRangeDisplayHelper.TranslateBgRangeToColor(range);

            if (range == BgRange.InRange)
                return FormattingHelper.GetFormattedBgInRangeString(bgString, unitString, color, this.Context);

            return FormattingHelper.GetFormattedBgNotInRangeString(bgString, unitString, color, this.Context);
        }

        /// <summary>
        /// Calls RenderBucket three times with the same argument order: total tests, then count and
        /// percentage for hypoglycemic, below, within and above target. Each call reads from the
        /// matching overall, before-meal or after-meal getters.
        /// </summary>
        private void RenderBuckets()
        {
            RenderBucket(_overallSummaryContainer, Localization.App.AppResources.Overall,
                ViewModel.BgTrendStatistics.GetTotalNumberOfTests(),
                ViewModel.BgTrendStatistics.GetTotalHypoglycemicRangeCount(), ViewModel.BgTrendStatistics.GetTotalHypoglycemicRangePercentage(),
                ViewModel.BgTrendStatistics.GetTotalBelowTargetRangeCount(), ViewModel.BgTrendStatistics.GetTotalBelowTargetRangePercentage(),
                ViewModel.BgTrendStatistics.GetTotalWithinTargetRangeCount(), ViewModel.BgTrendStatistics.GetTotalWithinTargetRangePercentage(),
                ViewModel.BgTrendStatistics.GetTotalAboveTargetRangeCount(), ViewModel.BgTrendStatistics.GetTotalAboveTargetRangePercentage());

            RenderBucket(_beforeMealSummaryContainer, Localization.App.AppResources.PreMealDash,
                ViewModel.BgTrendStatistics.GetBeforeMealNumberOfTests(),
                ViewModel.BgTrendStatistics.GetBeforeMealHypoglycemicRangeCount(), ViewModel.BgTrendStatistics.GetBeforeMealHypoglycemicRangePercentage(),
                ViewModel.BgTrendStatistics.GetBeforeMealBelowTargetRangeCount(), ViewModel.BgTrendStatistics.GetBeforeMealBelowTargetRangePercentage(),
                ViewModel.BgTrendStatistics.GetBeforeMealWithinTargetRangeCount(), ViewModel.BgTrendStatistics.GetBeforeMealWithinTargetRangePercentage(),
                ViewModel.BgTrendStatistics.GetBeforeMealAboveTargetRangeCount(), ViewModel.BgTrendStatistics.GetBeforeMealAboveTargetRangePercentage());

            RenderBucket(_afterMealSummaryContainer, Localization.App.AppResources.PostMealDash,
                ViewModel.BgTrendStatistics.GetAfterMealNumberOfTests(),
                ViewModel.BgTrendStatistics.GetAfterMealHypoglycemicRangeCount(), ViewModel.BgTrendStatistics.GetAfterMealHypoglycemicRangePercentage(),
                ViewModel.BgTrendStatistics.GetAfterMealBelowTargetRangeCount(), ViewModel.BgTrendStatistics.GetAfterMealBelowTargetRangePercentage(),
                ViewModel.BgTrendStatistics.GetAfterMealWithinTargetRangeCount(), ViewModel.BgTrendStatistics.GetAfterMealWithinTargetRangePercentage(),
                ViewModel.BgTrendStatistics.GetAfterMealAboveTargetRangeCount(), ViewModel.BgTrendStatistics.GetAfterMealAboveTargetRangePercentage());
        }

        /// <summary>
        /// Fills one bucket container. The header and the four range captions are always written,
        /// and the count and percentage cells depend on whether the bucket has any tests.
        /// </summary>
        private void RenderBucket(LinearLayout bucketContainer, string headerTitle,
            int totalNumberOfTests,
            int hypoCount, int hypoPercentage,
            int belowCount, int belowPercentage,
            int inrangeCount, int inrangePercentage,
            int aboveCount, int abovePercentage)
        {
            // headerTitle and testsString are joined with no separator. With 12 tests the header
            // is headerTitle followed by "12 " and the localized Tests text.
            var testsString = $"{totalNumberOfTests} {Localization.App.AppResources.Tests}";
            bucketContainer.FindViewById<global::Android.Widget.TextView>(Resource.Id.BUCKET_HEADER).Text = headerTitle + testsString;

            bucketContainer.FindViewById<global::Android.Widget.TextView>(Resource.Id.HYPO).Text = Localization.App.AppResources.Hypo;
            bucketContainer.FindViewById<global::Android.Widget.TextView>(Resource.Id.BELOW).Text = Localization.App.AppResources.Below;
            bucketContainer.FindViewById<global::Android.Widget.TextView>(Resource.Id.INRANGE).Text = Localization.App.AppResources.InRange;
            bucketContainer.FindViewById<global::Android.Widget.TextView>(Resource.Id.ABOVE).Text = Localization.App.AppResources.Above;

            // With zero tests, all eight count and percentage cells are blanked with an empty
            // string rather than the EmptyField placeholder used in the summary, so the bucket
            // shows captions only.
            if (totalNumberOfTests == 0)
            {
                bucketContainer.FindViewById<global::Android.Widget.TextView>(Resource.Id.HYPOCOUNT).Text = string.Empty;
                bucketContainer.FindViewById<global::Android.Widget.TextView>(Resource.Id.HYPOPERCENTAGE).Text = string.Empty;

                bucketContainer.FindViewById<global::Android.Widget.TextView>(Resource.Id.BELOWCOUNT).Text = string.Empty;
                bucketContainer.FindViewById<global::Android.Widget.TextView>(Resource.Id.BELOWPERCENTAGE).Text = string.Empty;

                bucketContainer.FindViewById<global::Android.Widget.TextView>(Resource.Id.INRANGECOUNT).Text = string.Empty;
                bucketContainer.FindViewById<global::Android.Widget.TextView>(Resource.Id.INRANGEPERCENTAGE).Text = string.Empty;

                bucketContainer.FindViewById<global::Android.Widget.TextView>(Resource.Id.ABOVECOUNT).Text = string.Empty;
                bucketContainer.FindViewById<global::Android.Widget.TextView>(Resource.Id.ABOVEPERCENTAGE).Text = string.Empty;
                
            }
            else
            {
                // Counts are formatted with the invariant culture. Percentages use the current
                // culture's default integer formatting plus the localized percent sign, so a
                // hypoPercentage of 25 is shown as "25" followed by that sign.
                bucketContainer.FindViewById<global::Android.Widget.TextView>(Resource.Id.HYPOCOUNT).Text = hypoCount.ToString(System.Globalization.CultureInfo.InvariantCulture);
                bucketContainer.FindViewById<global::Android.Widget.TextView>(Resource.Id.HYPOPERCENTAGE).Text = hypoPercentage.ToString() + Localization.App.AppResources.PercentSign;

                bucketContainer.FindViewById<global::Android.Widget.TextView>(Resource.Id.BELOWCOUNT).Text = belowCount.ToString(System.Globalization.CultureInfo.InvariantCulture);
                bucketContainer.FindViewById<global::Android.Widget.TextView>(Resource.Id.BELOWPERCENTAGE).Text = belowPercentage.ToString() + Localization.App.AppResources.PercentSign;

                bucketContainer.FindViewById<global::Android.Widget.TextView>(Resource.Id.INRANGECOUNT).Text = inrangeCount.ToString(System.Globalization.CultureInfo.InvariantCulture);
                bucketContainer.FindViewById<global::Android.Widget.TextView>(Resource.Id.INRANGEPERCENTAGE).Text = inrangePercentage.ToString() + Localization.App.AppResources.PercentSign;

                bucketContainer.FindViewById<global::Android.Widget.TextView>(Resource.Id.ABOVECOUNT).Text = aboveCount.ToString(System.Globalization.CultureInfo.InvariantCulture);
                bucketContainer.FindViewById<global::Android.Widget.TextView>(Resource.Id.ABOVEPERCENTAGE).Text = abovePercentage.ToString() + Localization.App.AppResources.PercentSign;
            }
        }
    }
}
