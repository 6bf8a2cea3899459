/*
 * Home-screen card for the active structured test: a seven-day table with a before column and an
 * after column, where each cell is a BG value label plus a coloured dot. Each cell is paired in an
 * EventEntryView with that day's pre- or post-event log entry, captured when the view is created.
 * Every cell first gets an empty placeholder. If the test has any event pairs, cells whose entry
 * holds a BG value then show that value and are coloured by target range. Tapping the card runs
 * ShowTipReportCommand.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Presentation.Main;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Android.Presentation.Main
{
    public class TipStatusFragment : BindableFragment
    {
        /// <summary>
        /// Header above the table. It is set only when the test has event pairs; otherwise it keeps
        /// the layout's text.
        /// </summary>
        [InjectView(Resource.Id.home_tip_table_header_text)] private TextView _tableHeader;
        [InjectView(Resource.Id.home_tip_before_text)] private TextView _beforeHeader;
        [InjectView(Resource.Id.home_tip_after_text)] private TextView _afterHeader;
        [InjectView(Resource.Id.home_tip_day_1_text)] private TextView _day1Header;
        [InjectView(Resource.Id.home_tip_day_2_text)] private TextView _day2Header;
        [InjectView(Resource.Id.home_tip_day_3_text)] private TextView _day3Header;
        [InjectView(Resource.Id.home_tip_day_4_text)] private TextView _day4Header;
        [InjectView(Resource.Id.home_tip_day_5_text)] private TextView _day5Header;
        [InjectView(Resource.Id.home_tip_day_6_text)] private TextView _day6Header;
        [InjectView(Resource.Id.home_tip_day_7_text)] private TextView _day7Header;

        /// <summary>
        /// The value labels and dots below are grouped as before-meal values, after-meal values,
        /// then their dots. SetUpEventEntryViewLists pairs them up by day number.
        /// </summary>
        [InjectView(Resource.Id.home_tip_day_1_before_meal_value)] private TextView _day1BeforeValue;
        [InjectView(Resource.Id.home_tip_day_2_before_meal_value)] private TextView _day2BeforeValue;
        [InjectView(Resource.Id.home_tip_day_3_before_meal_value)] private TextView _day3BeforeValue;
        [InjectView(Resource.Id.home_tip_day_4_before_meal_value)] private TextView _day4BeforeValue;
        [InjectView(Resource.Id.home_tip_day_5_before_meal_value)] private TextView _day5BeforeValue;
        [InjectView(Resource.Id.home_tip_day_6_before_meal_value)] private TextView _day6BeforeValue;
        [InjectView(Resource.Id.home_tip_day_7_before_meal_value)] private TextView _day7BeforeValue;

        [InjectView(Resource.Id.home_tip_day_1_after_meal_value)] private TextView _day1AfterValue;
        [InjectView(Resource.Id.home_tip_day_2_after_meal_value)] private TextView _day2AfterValue;
        [InjectView(Resource.Id.home_tip_day_3_after_meal_value)] private TextView _day3AfterValue;
        [InjectView(Resource.Id.home_tip_day_4_after_meal_value)] private TextView _day4AfterValue;
        [InjectView(Resource.Id.home_tip_day_5_after_meal_value)] private TextView _day5AfterValue;
        [InjectView(Resource.Id.home_tip_day_6_after_meal_value)] private TextView _day6AfterValue;
        [InjectView(Resource.Id.home_tip_day_7_after_meal_value)] private TextView _day7AfterValue;

        [InjectView(Resource.Id.home_tip_day_1_before_meal_dot)] private ImageView _day1BeforeBgDot;
        [InjectView(Resource.Id.home_tip_day_2_before_meal_dot)] private ImageView _day2BeforeBgDot;
        [InjectView(Resource.Id.home_tip_day_3_before_meal_dot)] private ImageView _day3BeforeBgDot;
        [InjectView(Resource.Id.home_tip_day_4_before_meal_dot)] private ImageView _day4BeforeBgDot;
        [InjectView(Resource.Id.home_tip_day_5_before_meal_dot)] private ImageView _day5BeforeBgDot;
        [InjectView(Resource.Id.home_tip_day_6_before_meal_dot)] private ImageView _day6BeforeBgDot;
        [InjectView(Resource.Id.home_tip_day_7_before_meal_dot)] private ImageView _day7BeforeBgDot;

        [InjectView(Resource.Id.home_tip_day_1_after_meal_dot)] private ImageView _day1AfterBgDot;
        [InjectView(Resource.Id.home_tip_day_2_after_meal_dot)] private ImageView _day2AfterBgDot;
        [InjectView(Resource.Id.home_tip_day_3_after_meal_dot)] private ImageView _day3AfterBgDot;
        [InjectView(Resource.Id.home_tip_day_4_after_meal_dot)] private ImageView _day4AfterBgDot;
        [InjectView(Resource.Id.home_tip_day_5_after_meal_dot)] private ImageView _day5AfterBgDot;
        [InjectView(Resource.Id.home_tip_day_6_after_meal_dot)] private ImageView _day6AfterBgDot;
        [InjectView(Resource.Id.home_tip_day_7_after_meal_dot)] private ImageView _day7AfterBgDot;

        /// <summary>
        /// Supplied by the constructor. ActiveTipTest is read again both when the lists are built
        /// and when the header is set.
        /// </summary>
        private readonly TipStatusViewModel _viewModel;

        /// <summary>
        /// Each list holds seven cells, with index 0 for day 1. They are rebuilt on every
        /// OnViewCreated, so they refer to the current view's widgets.
        /// </summary>
        private List<EventEntryView> _preEventEntryViewList;
        private List<EventEntryView> _postEventEntryViewList;

        public TipStatusFragment(TipStatusViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.HomeTipFragment, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            this.InjectViews();

            // This must run before SetUpStaticText, which walks these lists; while they are still
            // null, ForEach would throw.
            SetUpEventEntryViewLists();
            SetUpStaticText();
            // With no event pairs, the placeholders stay and the table header is left as inflated.
            if (_viewModel.ActiveTipTest.GetEventPairs().Any())
            {
                SetUpDataBoundViews();
            }

            // The whole card is the tap target. OnDestroyView removes this handler, so a recreated
            // view does not add a second one.
            View.Click += NavigateToReports;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            View.Click -= NavigateToReports;
        }

        private void SetUpStaticText()
        {
            _beforeHeader.Text = AppResources.HomeTipBefore;
            _afterHeader.Text = AppResources.HomeTipAfter;

            _day1Header.Text = AppResources.Number1;
            _day2Header.Text = AppResources.Number2;
            _day3Header.Text = AppResources.Number3;
            _day4Header.Text = AppResources.Number4;
            _day5Header.Text = AppResources.Number5;
            _day6Header.Text = AppResources.Number6;
            _day7Header.Text = AppResources.Number7;

            // Both lists exist by now, and every cell starts as a placeholder before any data is
            // applied.
            _preEventEntryViewList.ForEach(SetEmptyViewForEventEntry);
            _postEventEntryViewList.ForEach(SetEmptyViewForEventEntry);
        }

        private void SetUpEventEntryViewLists()
        {
            var tipTest = _viewModel.ActiveTipTest;

            // Days are numbered from 1, so GetPreEventEntryForDay(1) fills the first slot. A null
            // entry is allowed and simply leaves that cell as a placeholder.
            _preEventEntryViewList = new List<EventEntryView>
            {
                new EventEntryView(tipTest.GetPreEventEntryForDay(1), _day1BeforeValue, _day1BeforeBgDot),
                new EventEntryView(tipTest.GetPreEventEntryForDay(2), _day2BeforeValue, _day2BeforeBgDot),
                new EventEntryView(tipTest.GetPreEventEntryForDay(3), _day3BeforeValue, _day3BeforeBgDot),
                new EventEntryView(tipTest.GetPreEventEntryForDay(4), _day4BeforeValue, _day4BeforeBgDot),
                new EventEntryView(tipTest.GetPreEventEntryForDay(5), _day5BeforeValue, _day5BeforeBgDot),
                new EventEntryView(tipTest.GetPreEventEntryForDay(6), _day6BeforeValue, _day6BeforeBgDot),
                new EventEntryView(tipTest.GetPreEventEntryForDay(7), _day7BeforeValue, _day7BeforeBgDot)
            };

            _postEventEntryViewList = new List<EventEntryView>
            {
                new EventEntryView(tipTest.GetPostEventEntryForDay(1), _day1AfterValue, _day1AfterBgDot),
                new EventEntryView(tipTest.GetPostEventEntryForDay(2), _day2AfterValue, _day2AfterBgDot),
                new EventEntryView(tipTest.GetPostEventEntryForDay(3), _day3AfterValue, _day3AfterBgDot),
                new EventEntryView(tipTest.GetPostEventEntryForDay(4), _day4AfterValue, _day4AfterBgDot),
                new EventEntryView(tipTest.GetPostEventEntryForDay(5), _day5AfterValue, _day5AfterBgDot),
                new EventEntryView(tipTest.GetPostEventEntryForDay(6), _day6AfterValue, _day6AfterBgDot),
                new EventEntryView(tipTest.GetPostEventEntryForDay(7), _day7AfterValue, _day7AfterBgDot)
            };
        }

        private void SetUpDataBoundViews()
        {
            var tipTest = _viewModel.ActiveTipTest;
            // Uses the subtype text when present. Only when it is null is the event type's Value
            // converted into a label.
            var label = tipTest.GetEventSubtype() ?? StructuredTestEventTypeToStringConverter.Convert(tipTest.GetEventType().Value);
            // For example, title "Test" and label "Lunch" give "TEST LUNCH". Upper-casing follows
            // the current culture's casing rules.
            _tableHeader.Text = (AppResources.HomeTipTitle + " " + label).ToUpper(CultureInfo.CurrentCulture);

            // Runs after the placeholders are set, so any cell that SetViewForEventEntry skips
            // keeps its placeholder.
            _preEventEntryViewList.ForEach(SetViewForEventEntry);
            _postEventEntryViewList.ForEach(SetViewForEventEntry);
        }

        /// <summary>
        /// Applied to all 14 cells up front. A cell leaves this state only if SetViewForEventEntry
        /// later finds a BG value for it.
        /// </summary>
        private void SetEmptyViewForEventEntry(EventEntryView eventEntryView)
        {
            BgRangeDisplayHelper.SetSmallBgImage(eventEntryView.DotImageView, BgRange.InRange);
            eventEntryView.BgValueLabel.SetTextColor(Color.White);
            eventEntryView.BgValueLabel.Text = AppResources.EmptyField;
        }

        private void SetViewForEventEntry(EventEntryView eventEntryView)
        {
            // Skips cells with no entry, or with an entry whose BgValue has no reading, so their
            // placeholder stays. Otherwise the range from BgRangeCalculator picks both the dot
            // image and the label colour, so the two match.
            if (eventEntryView.EventEntry != null && eventEntryView.EventEntry.BgValue.HasBgValue)
            {
                var bgRange = _viewModel.BgRangeCalculator.CalculateTargetRange(eventEntryView.EventEntry.BgValue.DomainValue);
                BgRangeDisplayHelper.SetSmallBgImage(eventEntryView.DotImageView, bgRange);
                // The range is translated to a colour reference, which ResourcesHelper resolves
                // using this fragment's Resources.
                eventEntryView.BgValueLabel.SetTextColor(ResourcesHelper.GetColor(
                    BgRangeDisplayHelper.TranslateBgRangeToColor(bgRange), Resources));
                eventEntryView.BgValueLabel.Text = eventEntryView.EventEntry.BgValue.DisplayValue();
            }
        }

        private void NavigateToReports(object sender, System.EventArgs e)
        {
            // Executes with a null parameter, whichever part of the card was tapped.
            _viewModel.ShowTipReportCommand.Execute(null);
        }

        /// <summary>
        /// Holds one table cell: that day's log entry for the slot (possibly null), the TextView
        /// for its value and the ImageView for its range dot. The entry reference is fixed at
        /// construction, and the lists are rebuilt only in OnViewCreated.
        /// </summary>
        private class EventEntryView
        {
            public LogBookEntry EventEntry { get; }
            public TextView BgValueLabel { get; }
            public ImageView DotImageView { get; }

            public EventEntryView(LogBookEntry eventEntry, TextView bgValueLabel, ImageView dotImageView)
            {
                EventEntry = eventEntry;
                BgValueLabel = bgValueLabel;
                DotImageView = dotImageView;
            }
        }
    }
}
