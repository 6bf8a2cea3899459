/*
 * Detail screen for a three-day structured test, with one tab per day. The tabs point at three
 * scroll views inside the layout, not at child activities. On each resume the view model reloads
 * the test by id. The tab titles are then set to the dates of the test's days, and each day's tab
 * content is rebuilt: for every meal a pre-meal entry row, a meal row, a post-meal entry row and a
 * divider, and finally a bedtime row. The test id is saved in the instance state so that a
 * recreated activity can reload the same test. Tapping an entry row sends its data to the view
 * model, and the options menu runs the reports command.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Telvimex.ObleVo.Android.Presentation.Logbook;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.ObleVo.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.StructuredTests;
using Telvimex.AccuChekConnect.Android.Presentation.Logbook;

namespace Telvimex.ObleVo.Android.Presentation.StructuredTests
{
    /// <summary>
    /// SingleTask keeps one instance of this screen in its task. The declared configuration changes
    /// stop rotation from recreating it.
    /// </summary>
    [Activity(LaunchMode = LaunchMode.SingleTask, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, Exported = false)]
    public class ThreeDayTestDetailsActivity : ActivityBase
    {
        private const string TestIdKey = "TestIdKey";

        [InjectView(Resource.Id.three_day_details_tab_host)]
        private TabHost _tabHost;

        private LocalActivityManager _activityManager;
        private ThreeDayTestDetailsViewModel _viewModel;

        /// <summary>
        /// The id restored from saved state, or 0 when there is none. OnResume uses it only while
        /// the view model has no test.
        /// </summary>
        private int _testId;

        protected override string LabelTitle
        {
            get { return AppResources.ThreeDayDetails; }
        }

        protected override bool HasActionBarBackButton
        {
            get { return true; }
        }

        public ThreeDayTestDetailsViewModel ViewModel
        {
            get { return _viewModel ?? (_viewModel = this.CreateViewModel<ThreeDayTestDetailsViewModel>()); }
        }

        protected override INotifyPropertyChanged GetViewModel()
        {
            return this.ViewModel;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.three_day_test_details);
            _activityManager = new LocalActivityManager(this, false);
            _activityManager.DispatchCreate(bundle);
            _tabHost.Setup(_activityManager);
            // The bundle is null on first creation, so the id starts at 0. A missing key also
            // gives 0.
            _testId = bundle == null ? 0 : bundle.GetInt(TestIdKey, 0);
            this.SetUpTabs();
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Saves 0 when no test has been loaded yet.
            outState.PutInt(TestIdKey, ViewModel.Test == null ? 0 : ViewModel.Test.GetId());
        }

        /// <summary>
        /// The menu item's title is set from the localized resources after inflating. Returning
        /// true makes the menu show.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            base.OnCreateOptionsMenu(menu);
            this.MenuInflater.Inflate(Resource.Menu.ShowThreeDayTestReportOption, menu);
            menu.FindItem(Resource.Id.show_three_day_test_report).SetTitle(AppResources.Reports);
            return true;
        }

        /// <summary>
        /// Only the reports item is handled here. All other items go to the base class.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.show_three_day_test_report)
            {
                ViewModel.ShowThreeDayTestReportsCommand.Execute(null);
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        protected override MenuViewModel GetMenuItems()
        {
            return ViewModel.MenuViewModel;
        }

        /// <summary>
        /// The indicators have no text yet, because the dates are known only after OnResume reloads
        /// the test. The contents are existing views in the layout, so switching tabs only changes
        /// which of the three scroll views is visible.
        /// </summary>
        private void SetUpTabs()
        {
            var tab1 = (RelativeLayout)LayoutInflater.Inflate(Resource.Layout.logbook_tab_indicator_layout, null);
            var tab2 = (RelativeLayout)LayoutInflater.Inflate(Resource.Layout.logbook_tab_indicator_layout, null);
            var tab3 = (RelativeLayout)LayoutInflater.Inflate(Resource.Layout.logbook_tab_indicator_layout, null);
            _tabHost.AddTab(_tabHost.NewTabSpec("day1").SetIndicator(tab1).SetContent(Resource.Id.three_day_tab_monday));
            _tabHost.AddTab(_tabHost.NewTabSpec("day2").SetIndicator(tab2).SetContent(Resource.Id.three_day_tab_tuesday));
            _tabHost.AddTab(_tabHost.NewTabSpec("day3").SetIndicator(tab3).SetContent(Resource.Id.three_day_tab_wednesday));
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Uses the loaded test's id when there is one, and otherwise the id from saved state.
            // For example, after the activity is recreated with a saved id of 42 and a new view
            // model with no test, ReloadTest(42) runs.
            this.ViewModel.ReloadTest(ViewModel.Test == null ? _testId : ViewModel.Test.GetId());
            SetTabTitles();
            PopulateDayTabs();
        }

        /// <summary>
        /// Expects the tab widget to hold the three indicators added in SetUpTabs and the test to
        /// have at least three days. Day i of GetDays, in that order, becomes the title of tab i.
        /// </summary>
        private void SetTabTitles()
        {
            var day1TextView = (TextView)_tabHost.TabWidget.GetChildAt(0).FindViewById(Resource.Id.tabTextView);
            var day2TextView = (TextView)_tabHost.TabWidget.GetChildAt(1).FindViewById(Resource.Id.tabTextView);
            var day3TextView = (TextView)_tabHost.TabWidget.GetChildAt(2).FindViewById(Resource.Id.tabTextView);


            var days = new List<Day>(ViewModel.Test.GetDays());

            day1TextView.Text = UIDateTimeFormatter.DateTimeWrapperToDateString(days[0].GetDate());
            day2TextView.Text = UIDateTimeFormatter.DateTimeWrapperToDateString(days[1].GetDate());
            day3TextView.Text = UIDateTimeFormatter.DateTimeWrapperToDateString(days[2].GetDate());
        }

        /// <summary>
        /// Each call rebuilds all three tabs from the freshly reloaded test, using the same day
        /// order as the titles.
        /// </summary>
        private void PopulateDayTabs()
        {
            var day1Tab = (ScrollView)FindViewById(Resource.Id.three_day_tab_monday);
            var day2Tab = (ScrollView)FindViewById(Resource.Id.three_day_tab_tuesday);
            var day3Tab = (ScrollView)FindViewById(Resource.Id.three_day_tab_wednesday);
            var days = new List<Day>(ViewModel.Test.GetDays());
            this.PopulateDayTab(day1Tab, days[0]);
            this.PopulateDayTab(day2Tab, days[1]);
            this.PopulateDayTab(day3Tab, days[2]);
        }

        /// <summary>
        /// The scroll view's single child is the row container. It is emptied first so that
        /// repeated resumes do not add duplicate rows.
        /// </summary>
        private void PopulateDayTab(ScrollView tabScollview, Day day)
        {
            var container = (LinearLayout)tabScollview.GetChildAt(0);
            container.RemoveAllViews();
            this.BuildMealSection(container, day, BgEvent.BreakfastBefore, BgEvent.BreakfastAfter);
            this.BuildMealSection(container, day, BgEvent.LunchBefore, BgEvent.LunchAfter);
            this.BuildMealSection(container, day, BgEvent.DinnerBefore, BgEvent.DinnerAfter);
            this.BuildBedtimeSection(container, day, BgEvent.Bedtime);
        }

        /// <summary>
        /// Builds rows top to bottom: the pre-meal reading, the meal summary, the post-meal
        /// reading, and then a divider image. The pre-meal event type is what picks the meal name
        /// and icon.
        /// </summary>
        private void BuildMealSection(LinearLayout content, Day day, BgEvent preType, BgEvent postType)
        {
            var preEntry = day.GetEntryByEventType(preType);
            var postEntry = day.GetEntryByEventType(postType);
            content.AddView(this.BuildEntryRow(preEntry, preType, day));
            content.AddView(this.BuildMealRow(preEntry, postEntry, preType));
            content.AddView(this.BuildEntryRow(postEntry, postType, day));
            var divider = new ImageView(this);
            divider.SetBackgroundResource(Resource.Drawable.logbook_3day_detail_divider);
            content.AddView(divider);
        }

        /// <summary>
        /// The entry is null when the day has no reading for this event type. The row then shows
        /// placeholders, but it can still be tapped.
        /// </summary>
        private View BuildEntryRow(LogBookEntry entry, BgEvent type, Day day)
        {
            var row = (LinearLayout)LayoutInflater.Inflate(Resource.Layout.three_day_details_entry_item, null);
            this.RenderIcon(row, type);
            if (entry != null)
            {
                this.RenderEntryTime(row, entry.Timestamp);
                this.RenderEnergyLevel(row, entry.EnergyLevelType);
                this.RenderBgValue(row, entry);
            }
            else
            {
                row.FindViewById<TextView>(Resource.Id.three_day_details_entry_time_data).Text = AppResources.EmptyField;
                row.FindViewById<TextView>(Resource.Id.three_day_details_entry_energy).Text = AppResources.ThreeDayDetailsEnergyDefault;
                row.FindViewById<TextView>(Resource.Id.three_day_details_entry_bg_numeral).Text = AppResources.EmptyField;
            }

            // The click passes the entry (which may be null), the event type and the day, so the
            // view model can tell which slot was tapped.
            row.Click += (_, __) => this.ViewModel.HandleEntryClickCommand.Execute(new ThreeDayDetailsRowData(entry, type, day));
            return row;
        }

        /// <summary>
        /// Before and after readings get different icons, shared across all three meals. Bedtime
        /// has its own icon. Any other event type keeps the layout's default.
        /// </summary>
        private void RenderIcon(LinearLayout entryLayout, BgEvent type)
        {
            var icon = (ImageView)entryLayout.FindViewById(Resource.Id.three_day_details_entry_meal_icon);
            switch (type)
            {
                case BgEvent.Bedtime:
                    icon.SetBackgroundResource(Resource.Drawable.logbook_3day_detail_bedtime);
                    break;
                case BgEvent.BreakfastAfter:
                case BgEvent.DinnerAfter:
                case BgEvent.LunchAfter:
                    icon.SetBackgroundResource(Resource.Drawable.logbook_3day_detail_post);
                    break;
                case BgEvent.BreakfastBefore:
                case BgEvent.DinnerBefore:
                case BgEvent.LunchBefore:
                    icon.SetBackgroundResource(Resource.Drawable.logbook_3day_detail_pre);
                    break;
            }
        }

        private void RenderEntryTime(LinearLayout entryLayout, DateTimeWrapper timestamp)
        {
            var entryTime = (TextView)entryLayout.FindViewById(Resource.Id.three_day_details_entry_time_data);
            entryTime.Text = UIDateTimeFormatter.DateTimeWrapperToTimeString(timestamp);
        }

        private void RenderEnergyLevel(LinearLayout entryLayout, EnergyLevelType energyLevel)
        {
            var energyLabel = (TextView)entryLayout.FindViewById(Resource.Id.three_day_details_entry_energy);
            var energyIcon = (ImageView)entryLayout.FindViewById(Resource.Id.three_day_details_entry_energy_icon);
            energyLabel.Text = AppResources.ThreeDayDetailsEnergy;
            energyIcon.SetImageResource(EnergyLevelToIconConverter.Convert(energyLevel));
        }

        /// <summary>
        /// Only called for a non-null entry. When there is a reading, its range picks the colour,
        /// the formatter (in range or not) and the small range icon.
        /// </summary>
        private void RenderBgValue(LinearLayout entryLayout, LogBookEntry entry)
        {
            var numeralBg = (TextView)entryLayout.FindViewById(Resource.Id.three_day_details_entry_bg_numeral);
            var iconBg = (ImageView)entryLayout.FindViewById(Resource.Id.three_day_details_entry_bg_icon);

            var displayUnits = this.ViewModel.BgDisplayUnits;
            if (entry.BgValue.HasBgValue)
            {
                var value = entry.BgValue.DisplayValue();
                var bgRange = ViewModel.GetRange(entry);
                var color = BgRangeDisplayHelper.TranslateBgRangeToColor(bgRange);
                numeralBg.TextFormatted = bgRange == BgRange.InRange ? FormattingHelper.GetFormattedBgInRangeString(value, displayUnits, color, Context) : FormattingHelper.GetFormattedBgNotInRangeString(value, displayUnits, color, Context);
                BgRangeDisplayHelper.SetSmallBgImage(iconBg, bgRange);
                return;
            }

            // Without a reading, the placeholder is still shown with the units. The icon becomes
            // invisible, which keeps its space in the row.
            var emptyString = AppResources.EmptyField;
            numeralBg.TextFormatted = FormattingHelper.AppendAndScaleDownUnitString(emptyString, displayUnits);
            iconBg.Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// The ketone field always shows the placeholder. Both calls write to the same energy view,
        /// so a post-meal entry with a calorie, carb or size meal overwrites what the pre-meal
        /// entry wrote. For example, a pre entry with 40 g of carbs and no post entry shows the
        /// carbs. If the post entry is also present and has a calorie meal, its calories are shown
        /// instead.
        /// </summary>
        private View BuildMealRow(LogBookEntry preEventEntry, LogBookEntry postEventEntry, BgEvent eventType)
        {
            var row = (LinearLayout)LayoutInflater.Inflate(Resource.Layout.three_day_details_meal_item, null);
            this.RenderMealName(row, eventType);
            var bloodKetoneEntry = (TextView)row.FindViewById(Resource.Id.three_day_details_meal_ketone);
            bloodKetoneEntry.Text = AppResources.EmptyField;
            this.RenderMealMetric(row, preEventEntry);
            this.RenderMealMetric(row, postEventEntry);
            return row;
        }

        private void RenderMealName(LinearLayout mealLayout, BgEvent eventType)
        {
            var mealName = (TextView)mealLayout.FindViewById(Resource.Id.three_day_details_meal_name);
            var mealIcon = (ImageView)mealLayout.FindViewById(Resource.Id.three_day_details_meal_icon);
            var meal = this.BgEventToMealConverter(eventType);
            mealName.Text = meal.MealName;
            mealIcon.SetImageDrawable(ResourcesHelper.GetDrawable(meal.MealIconId, Resources));
        }

        /// <summary>
        /// Before and after events of the same meal map to the same name and icon. Any other event,
        /// such as bedtime, gets an empty meal with a null name and an icon id of 0.
        /// </summary>
        private ThreeDayDetailsMeal BgEventToMealConverter(BgEvent bgEvent)
        {
            switch (bgEvent)
            {
                case BgEvent.BreakfastBefore:
                case BgEvent.BreakfastAfter:
                    return new ThreeDayDetailsMeal
                    {
                        MealName = AppResources.Breakfast,
                        MealIconId = Resource.Drawable.logbook_detail_breakfast_icon
                    };
                case BgEvent.LunchBefore:
                case BgEvent.LunchAfter:
                    return new ThreeDayDetailsMeal
                    {
                        MealName = AppResources.Lunch,
                        MealIconId = Resource.Drawable.logbook_detail_lunch_icon
                    };
                case BgEvent.DinnerBefore:
                case BgEvent.DinnerAfter:
                    return new ThreeDayDetailsMeal
                    {
                        MealName = AppResources.Dinner,
                        MealIconId = Resource.Drawable.logbook_detail_dinner_icon
                    };
            }
            return new ThreeDayDetailsMeal();
        }

        /// <summary>
        /// The checks run in the order calorie, carb, size, and the first match wins. If none
        /// match, the view keeps its current content. The calorie and carb branches clear any
        /// drawable left by a previous size meal. The size branch shows the placeholder text with
        /// the size image drawn below it.
        /// </summary>
        private void RenderMealMetric(LinearLayout mealLayout, LogBookEntry entry)
        {
            var energyEntry = (TextView)mealLayout.FindViewById(Resource.Id.three_day_details_meal_energy);
            if (entry == null)
            {
                return;
            }
            if (entry.Meal.IsCalorie)
            {
                var value = CalorieConverter.ConvertToDisplay(entry.Meal.CalorieAmount, this.ViewModel.CalorieUnits);
                var displayUnit = this.ViewModel.CalorieDisplayUnits;
                energyEntry.Text = value + " " + displayUnit;
                energyEntry.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);
                return;
            }
            if (entry.Meal.IsCarb)
            {
                var value = CarbConverter.ConvertToDisplay(entry.Meal.CarbAmount, this.ViewModel.CarbUnits);
                var displayUnit = this.ViewModel.CarbDisplayUnits;
                energyEntry.Text = value + " " + displayUnit;
                energyEntry.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);
                return;
            }
            if (entry.Meal.IsSize)
            {
                var resourceId = MealSizeDisplayHelper.GetMealSizeImageId(entry.Meal.Size);
                energyEntry.Text = AppResources.EmptyField;
                energyEntry.SetCompoundDrawablesWithIntrinsicBounds(0, 0, 0, resourceId);
            }
        }

        /// <summary>
        /// Bedtime has only a single reading, so it gets no meal row and no divider.
        /// </summary>
        private void BuildBedtimeSection(LinearLayout content, Day day, BgEvent bedtime)
        {
            var bedtimeEntry = day.GetEntryByEventType(bedtime);
            content.AddView(this.BuildEntryRow(bedtimeEntry, bedtime, day));
        }

        /// <summary>
        /// Pairs a localized meal name with its drawable id, for use by RenderMealName.
        /// </summary>
        private class ThreeDayDetailsMeal
        {
            public string MealName { get; set; }

            public int MealIconId { get; set; }
        }
    }
}
