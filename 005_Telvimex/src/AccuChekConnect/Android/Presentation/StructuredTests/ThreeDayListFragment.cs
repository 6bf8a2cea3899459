/*
 * Shows the three-day structured tests. These are an in-progress test, a scheduled test or a
 * schedule button in its place, and a list of past tests built by hand into a LinearLayout.
 * OnCreateView inflates the layout, resolves the activity tracker and keeps the inflater.
 * OnViewCreated sets the static text and command bindings, then binds ScheduledTest and ActiveTest
 * to methods that toggle visibility. It also rebuilds the history list whenever HistoricalTests
 * raises Changed. OnResume registers the host activity with the tracker and calls LoadData, which
 * drives those bindings and the Changed event.
 */
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using Autofac;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.StructuredTests;

namespace Telvimex.AccuChekConnect.Android.Presentation.StructuredTests
{
    public class ThreeDayListFragment : FragmentBase<ThreeDayListViewModel>
    {
        [InjectView(Resource.Id.three_day_test_in_progress)]
        private LinearLayout _activeTestItem;
        [InjectView(Resource.Id.three_day_scheduled_test_item)]
        private LinearLayout _scheduledTestItem;
        [InjectView(Resource.Id.historical_test_list_container)]
        private LinearLayout _historicalTestListContainer;
        [InjectView(Resource.Id.three_day_schedule_test_button)]
        private Button _scheduleTestButton;
        [InjectView(Resource.Id.three_day_help_button)]
        private ImageButton _helpButton;
        [InjectView(Resource.Id.three_day_list_help_label)]
        private TextView _helpLabel;

        /// <summary>
        /// Resolved in OnCreateView; OnResume sets its CurrentActivity.
        /// </summary>
        private IActivityTracker _tracker;
        /// <summary>
        /// Kept from OnCreateView so that history rows and dividers can be inflated later.
        /// </summary>
        private LayoutInflater _layoutInflater;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.three_day_list, container, false);

            _tracker = ContainerScope.Resolve<IActivityTracker>();

            _layoutInflater = inflater;

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetUpStaticControls();

            // SetUpScheduledTestItem runs whenever ScheduledTest changes.
            Bindings.OneWayBind(ViewModel, vm => vm.ScheduledTest,
                SetUpScheduledTestItem);

            Bindings.OneWayBind(ViewModel, vm => vm.ActiveTest, SetUpActiveTestItem);

            // A new handler is attached each time OnViewCreated runs. Every Changed event rebuilds
            // the whole list.
            ViewModel.HistoricalTests.Changed += (sender, e) => SetUpHistoricalTestList();
        }

        public override void OnResume()
        {
            base.OnResume();

            // The cast throws InvalidCastException if the fragment sits in any activity other than
            // TestContainerActivity.
            _tracker.CurrentActivity = (TestContainerActivity)Activity;

            // Runs on every resume, not only the first, so the data is reloaded each time the
            // fragment returns to the foreground.
            ViewModel.LoadData();
        }

        private void SetUpStaticControls()
        {
            _scheduleTestButton.Text = AppResources.ScheduleNewTest;
            _helpLabel.Text = AppResources.ThreeDayListHelp;

            _activeTestItem.FindViewById<TextView>(Resource.Id.three_day_in_progress_text).Text =
                AppResources.InProgress;
            _scheduledTestItem.FindViewById<TextView>(Resource.Id.three_day_scheduled_text_label).Text =
                AppResources.Scheduled;

            Bindings.BindCommand(ViewModel.ShowHelpPageCommand, _helpButton);
            Bindings.BindCommand(ViewModel.ShowScheduleNewTestCommand, _scheduleTestButton);

            var cancelTestInProgressButton =
                _activeTestItem.FindViewById<ImageButton>(Resource.Id.three_day_in_progress_close_button);
            Bindings.BindCommand(ViewModel.StopActiveTestCommand, cancelTestInProgressButton);


            var deleteScheduledTestButton =
                _scheduledTestItem.FindViewById<ImageButton>(Resource.Id.three_day_delete_scheduled_button);
            Bindings.BindCommand(ViewModel.DeleteScheduledTestCommand, deleteScheduledTestButton);
            // Tapping anywhere on the in-progress item shows the details. The close button inside
            // it stops the test instead.
            Bindings.BindCommand(ViewModel.ShowTestDetailsCommand, _activeTestItem);
        }

        private void SetUpScheduledTestItem()
        {
            // The scheduled item and the schedule button are never both visible: a scheduled test
            // replaces the button.
            if (ViewModel.ScheduledTest != null)
            {
                _scheduleTestButton.Visibility = ViewStates.Gone;
                _scheduledTestItem.Visibility = ViewStates.Visible;
                _scheduledTestItem.FindViewById<TextView>(Resource.Id.three_day_scheduled_text_text).Text =
                    ViewModel.ScheduledTest.GetStartDateText();
            }
            else
            {
                _scheduleTestButton.Visibility = ViewStates.Visible;
                _scheduledTestItem.Visibility = ViewStates.Gone;
            }
        }

        private void SetUpActiveTestItem()
        {
            if (ViewModel.ActiveTest != null)
            {
                _activeTestItem.Visibility = ViewStates.Visible;
                _activeTestItem.FindViewById<TextView>(Resource.Id.three_day_test_in_progress_time_text).Text =
                    ViewModel.ActiveTest.GetStartDateText();
            }
            else
            {
                _activeTestItem.Visibility = ViewStates.Gone;
            }

            // Forces a redraw after the visibility or text has changed.
            _activeTestItem.Invalidate();
        }

        private void SetUpHistoricalTestList()
        {
            // With no tests the container is only hidden. Its old rows are removed on the next
            // non-empty rebuild.
            if (ViewModel.HistoricalTests.Any())
            {
                // Cleared first, so repeated Changed events do not pile up duplicate rows.
                _historicalTestListContainer.RemoveAllViews();

                foreach (var historicalTest in ViewModel.HistoricalTests)
                {
                    AddHistoricalTestToList(historicalTest);
                }

                _historicalTestListContainer.Visibility = ViewStates.Visible;
            }
            else
            {
                _historicalTestListContainer.Visibility = ViewStates.Gone;
            }
        }

        private void AddHistoricalTestToList(StructuredTest historicalTest)
        {
            // A divider goes before every row except the first. So n tests give n rows and n−1
            // dividers; for example, 3 tests give 5 children.
            if (_historicalTestListContainer.ChildCount > 0)
            {
                _historicalTestListContainer.AddView(_layoutInflater.Inflate(
                    Resource.Layout.historical_test_list_horizontal_divider, null));
            }

            var historicalTestView = _layoutInflater.Inflate(Resource.Layout.historical_test_list_item, null);

            historicalTestView.FindViewById<TextView>(Resource.Id.historical_test_text).Text = historicalTest.GetStartDateText();

            var incompleteLabel = historicalTestView.FindViewById<TextView>(Resource.Id.incomplete_label);

            // Only INCOMPLETE tests show the label. Other tests set it to Invisible rather than
            // Gone, so the space stays reserved and the rows line up.
            if (historicalTest.GetStatus() == StructuredTestStatus.INCOMPLETE)
            {
                incompleteLabel.Text = AppResources.Incomplete;
            }
            else
            {
                incompleteLabel.Visibility = ViewStates.Invisible;
            }

            var deleteHistoricalTestButton =
                historicalTestView.FindViewById<ImageButton>(Resource.Id.delete_historical_test_button);

            // Both handlers capture this row's test, so delete and open act on the test shown in
            // the row.
            deleteHistoricalTestButton.Click += (_, __) =>
                ViewModel.DeleteHistoricalTestCommand.Execute(historicalTest);

            historicalTestView.Click += (_, __) => ViewModel.ShowTestReportsCommand.Execute(historicalTest);

            _historicalTestListContainer.AddView(historicalTestView);

            // The row was inflated with no parent, so its layout params are read after AddView and
            // cast to the container's LinearLayout type. The 8 dp bottom margin becomes pixels by
            // density, truncated: at 1.5 it is 12 px and at 2.625 it is 21 px.
            var layoutParams = (LinearLayout.LayoutParams)historicalTestView.LayoutParameters;
            int bottomMargin = (int)(8 * Resources.DisplayMetrics.Density);
            layoutParams.SetMargins(0, 0, 0, bottomMargin);
            historicalTestView.LayoutParameters = layoutParams;
            // Requests a new layout so the changed margin takes effect.
            historicalTestView.RequestLayout();
        }
    }
}
