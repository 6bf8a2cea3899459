/*
 * Home-screen card showing the recent average BG value with its unit, the number of tests and a
 * target bar. All of it comes from a RecentEntriesStatsViewModel passed to the constructor. Once
 * the view exists, the views are injected, fixed labels are set and the bar is filled. Two one-way
 * bindings then push AverageBgValue and TotalTests into their labels. Tapping anywhere on the card
 * runs ShowSevenDayTrendStatsCommand.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Presentation.Main;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;

namespace Telvimex.AccuChekConnect.Android.Presentation.Main
{
    public class SevenDayStatsFragment : BindableFragment
    {
        [InjectView(Resource.Id.my_summary_average_title)] private TextView _header;
        [InjectView(Resource.Id.my_summary_average_bg_value)] private TextView _averageValue;
        [InjectView(Resource.Id.my_summary_average_bg_unit)] private TextView _averageLabel;
        [InjectView(Resource.Id.my_summary_average_num_tests)] private TextView _testsValue;
        [InjectView(Resource.Id.my_summary_average_num_tests_title)] private TextView _testsLabel;
        [InjectView(Resource.Id.target_bar)] private TargetBar _targetBar;

        private readonly RecentEntriesStatsViewModel _viewModel;

        public SevenDayStatsFragment(RecentEntriesStatsViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.HomeSevenDayFragment, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Injection runs here, after OnCreateView has returned the inflated view, so the
            // fields are set before the lines below use them.
            this.InjectViews();
            _header.Text = AppResources.BgSummaryTitle;
            _averageLabel.Text = AppResources.BgSummaryAverage;
            _testsLabel.Text = AppResources.BgSummaryTotalTests;
            _targetBar.SetData(_viewModel);

            // OnViewCreated can run again for the same fragment when its view is recreated.
            // Clearing first stops bindings from an old view piling up.
            Bindings.Clear();

            Bindings.OneWayBind(_viewModel, vm => vm.AverageBgValue, UpdateAverageLabel);
            Bindings.OneWayBind(_viewModel, vm => vm.TotalTests, UpdateTotalTests);

            View.Click += Section_Click;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // Detaches the handler added in OnViewCreated, so a recreated view ends up with only
            // one.
            View.Click -= Section_Click;
        }

        private void Section_Click(object sender, System.EventArgs e)
        {
            _viewModel.ShowSevenDayTrendStatsCommand.Execute(null);
        }

        private void UpdateAverageLabel(Core.DomainModel.BgValue bgValue)
        {
            // A null value leaves the previous text in place. Otherwise, for example, DisplayValue
            // "112" and a converted unit "mg/dL" give "112 mg/dL".
            if (bgValue != null)
            {
                _averageValue.Text = $"{bgValue.DisplayValue()} {BloodGlucoseUnitToStringConverter.Convert(bgValue.GetBgDisplayUnit())}";
            }
        }

        private void UpdateTotalTests(int numberOfTests)
        {
            _testsValue.Text = numberOfTests.ToString();
        }
    }
}
