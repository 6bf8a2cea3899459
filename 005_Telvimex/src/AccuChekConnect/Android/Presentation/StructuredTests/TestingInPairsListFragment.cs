/*
 * Shows the list of paired tests: one active test, if there is one, and a rebuilt list of past
 * tests. OnCreateView inflates the layout, resolves the activity tracker and keeps the inflater.
 * OnViewCreated wires the static buttons and reacts to two view model signals: changes to
 * ActiveTest toggle the active row, and HistoricalTests.Changed rebuilds the past-test list.
 * OnResume registers the host activity with the tracker and asks the view model to load data, and
 * the loaded data then reaches the screen through those signals. Each past-test row forwards taps
 * to view model commands, with that row's test as the argument.
 */
using System.Linq;

using Android.OS;
using Android.Views;
using Android.Widget;

using Autofac;

using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Localization.App;
using AndroidApp = Android.App;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.StructuredTests;

namespace Telvimex.AccuChekConnect.Android.Presentation.StructuredTests
{
    public class TestingInPairsListFragment : FragmentBase<TestingInPairsListViewModel>
    {
        [InjectView(Resource.Id.tipActiveTestItem)]
        private LinearLayout _activeTestItem;

        [InjectView(Resource.Id.tipHistoricalTestListContainer)]
        private LinearLayout _historicalTestListContainer;

        [InjectView(Resource.Id.btn_tipHelp)]
        private ImageButton _helpButton;

        [InjectView(Resource.Id.lbl_tipHelp)]
        private TextView _helpLabel;

        [InjectView(Resource.Id.btn_tipStartNewTest)]
        private Button _scheduleTestButton;

        /// <summary>
        /// Resolved in OnCreateView and used in OnResume, which relies on OnCreateView always
        /// running first in the fragment lifecycle.
        /// </summary>
        private IActivityTracker _tracker;
        /// <summary>
        /// Kept from OnCreateView so AddHistoricalTestToList can inflate rows and separators later.
        /// </summary>
        private LayoutInflater _layoutInflater;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment framework adds the returned view to the
            // container itself.
            var view = inflater.Inflate(Resource.Layout.TestingInPairsListLayout, container, false);
            _tracker = ContainerScope.Resolve<IActivityTracker>();
            _layoutInflater = inflater;
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            SetUpStaticControls();

            // Whenever ActiveTest changes, SetUpActiveTestItem switches between the active row and
            // the "start new test" button.
            Bindings.OneWayBind(ViewModel, vm => vm.ActiveTest, () => SetUpActiveTestItem());
            ViewModel.HistoricalTests.Changed += (sender, e) => SetUpHistoricalTestList();
        }

        public override void OnResume()
        {
            base.OnResume();
            // The cast means the fragment must be hosted by TestContainerActivity. Any other host
            // throws InvalidCastException here.
            _tracker.CurrentActivity = (TestContainerActivity)Activity;
            ViewModel.LoadData();
        }

        /// <summary>
        /// The active test row is part of the layout and is reused, so its "in progress" label and
        /// stop button are set up once here. Only its visibility and date change later.
        /// </summary>
        void SetUpStaticControls()
        {
            _activeTestItem.FindViewById<TextView>(Resource.Id.tipActiveTestItemStatus).Text = AppResources.InProgress;

            var stopActiveTestButton = _activeTestItem.FindViewById<ImageButton>(Resource.Id.btn_tipStopCurrentTest);

            _scheduleTestButton.Text = AppResources.TipStartNewTest;
            _helpLabel.Text = AppResources.TipListHelp;

            Bindings.BindCommand(ViewModel.ShowScheduleNewTestCommand, _scheduleTestButton);
            Bindings.BindCommand(ViewModel.ShowHelpPageCommand, _helpButton);
            Bindings.BindCommand(ViewModel.StopActiveTestCommand, stopActiveTestButton);
            // The tap command gets the current ActiveTest as its parameter, read through the
            // lambda, so it uses whatever test is active at the moment of the tap.
            Bindings.BindCommand(ViewModel.ShowTestReportsCommand, () => ViewModel.ActiveTest, _activeTestItem);
        }

        /// <summary>
        /// The schedule button and the active row are always shown as opposites: a user with an
        /// active test cannot start another one from this screen.
        /// </summary>
        void SetUpActiveTestItem()
        {
            if (ViewModel.ActiveTest != null)
            {
                _scheduleTestButton.Visibility = ViewStates.Gone;
                _activeTestItem.Visibility = ViewStates.Visible;
                _activeTestItem.FindViewById<TextView>(Resource.Id.tipActiveTestItemStartDate).Text = ViewModel.ActiveTest.GetStartDateText();
            }
            else
            {
                _scheduleTestButton.Visibility = ViewStates.Visible;
                _activeTestItem.Visibility = ViewStates.Gone;
            }
            // Invalidate asks for a redraw so the row shows its new date and visibility.
            _activeTestItem.Invalidate();
        }

        /// <summary>
        /// An empty list only hides the container and does not clear it. Old rows stay attached but
        /// invisible until the next non-empty rebuild.
        /// </summary>
        void SetUpHistoricalTestList()
        {
            if (ViewModel.HistoricalTests.Any())
            {
                // Clearing before re-adding stops rows from piling up, because every Changed event
                // triggers a full rebuild.
                _historicalTestListContainer.RemoveAllViews();
                foreach (var test in ViewModel.HistoricalTests)
                {
                    AddHistoricalTestToList(test);
                }
                _historicalTestListContainer.Visibility = ViewStates.Visible;
            }
            else
            {
                _historicalTestListContainer.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// A separator goes before every row except the first, because ChildCount is 0 only right
        /// after RemoveAllViews. For three tests the container ends up as row, separator, row,
        /// separator, row, which is five children.
        /// </summary>
        void AddHistoricalTestToList(TipTest historicalTest)
        {
            if (_historicalTestListContainer.ChildCount > 0)
            {
                _historicalTestListContainer.AddView(_layoutInflater.Inflate(Resource.Layout.TestingInPairsVisualSeparatorLayout, null));
            }
            var view = _layoutInflater.Inflate(Resource.Layout.TestingInPairsListItemLayout, null);

            view.FindViewById<TextView>(Resource.Id.tipHisoricalTestItemStartDate).Text = historicalTest.GetStartDateText();

            var statusLabel = view.FindViewById<TextView>(Resource.Id.tipHistoricalTestItemStatus);
            // Only incomplete tests get a status text. Any other status hides the label with
            // Invisible instead of Gone, so rows keep the same height and alignment.
            if (historicalTest.GetStatus() == StructuredTestStatus.INCOMPLETE)
            {
                statusLabel.Text = AppResources.Incomplete;
            }
            else
            {
                statusLabel.Visibility = ViewStates.Invisible;
            }
            var deleteButton = view.FindViewById<ImageButton>(Resource.Id.btn_tipDeleteHistoricTest);
            // Each lambda captures its own historicalTest, so the delete and open actions act on
            // the test for that row and not on the last one in the loop.
            deleteButton.Click += (_, __) => ViewModel.DeleteHistoricalTestCommand.Execute(historicalTest);
            view.Click += (_, __) => ViewModel.ShowTestReportsCommand.Execute(historicalTest);

            // Margins are set only after AddView, because a view inflated with a null root has no
            // layout parameters until the LinearLayout gives it default ones. That is also why the
            // cast to LinearLayout.LayoutParams works.
            _historicalTestListContainer.AddView(view);
            var layoutParameters = (LinearLayout.LayoutParams)view.LayoutParameters;
            var dpToPx = Resources.DisplayMetrics.Density;
            // Converts an 8 dp bottom gap to pixels, truncating. Density 2.0 gives 16 px, 2.625
            // gives 21 px and 1.33 gives 10.64, which becomes 10 px.
            var spaceBelowInPx = (int)(8 * dpToPx);
            layoutParameters.SetMargins(0, 0, 0, spaceBelowInPx);
            view.LayoutParameters = layoutParameters;
            view.RequestLayout();
        }
    }
}
