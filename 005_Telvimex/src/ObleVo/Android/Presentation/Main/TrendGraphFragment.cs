/*
 * Fragment that shows a titled graph area whose background is a TrendGraphDrawable. One
 * constructor takes the seven-day trend view model and the other the three-day profile view model.
 * Each sets the content description, the header and the command to run on tap. OnViewCreated
 * injects the views, fills the display metrics, installs the drawable and wires the tap to that
 * command.
 */
namespace Telvimex.ObleVo.Android.Presentation.Main
{
    using global::Android.Graphics;
    using global::Android.Graphics.Drawables;
    using global::Android.OS;
    using global::Android.Util;
    using global::Android.Views;
    using global::Android.Widget;
    using global::Android.App;
    using Telvimex.AccuChekConnect.Android.Extensions;
    using Telvimex.AccuChekConnect.Presentation.Graphing;
    using Telvimex.AccuChekConnect.Presentation.Main;
    using System.Windows.Input;

    public class TrendGraphFragment : BindableFragment
    {
        /// <summary>
        /// Filled by InjectViews in OnViewCreated and null before that.
        /// </summary>
        [InjectView(Resource.Id.text_trendGraph_title)]
        protected TextView _title;

        [InjectView(Resource.Id.view_trendGraph_graph)]
        protected View _graphView;

        private readonly string _viewContentDescription;
        private readonly IGraphViewModel _viewModel;
        private readonly string _graphHeader;
        private readonly ICommand _clickCommand;
        /// <summary>
        /// A single instance, filled in OnViewCreated and passed to the drawable, which uses it for
        /// every dp-to-pixel conversion.
        /// </summary>
        private readonly DisplayMetrics _displayMetrics = new DisplayMetrics();

        public TrendGraphFragment(TrendGraphViewModel trendGraphViewModel)
        {
            _viewModel = trendGraphViewModel;
            _viewContentDescription = "home_trend_graph";
            _graphHeader = trendGraphViewModel.GraphHeader;
            _clickCommand = trendGraphViewModel.ShowSevenDayTrendGraphCommand;
        }

        public TrendGraphFragment(ThreeDayHomeScreenGraphViewModel viewModel)
        {
            _viewModel = viewModel;
            _viewContentDescription = "home_three_day_profile_trend";
            _graphHeader = viewModel.GraphHeader;
            _clickCommand = viewModel.ShowThreeDayReportsCommand;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_trend_graph, container, false);
            view.ContentDescription = _viewContentDescription;
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Must run before _title and _graphView are used below.
            this.InjectViews();
            // The metrics are filled before the drawable is created, so its first Draw converts
            // sizes for this display.
            Activity.WindowManager.DefaultDisplay.GetMetrics(_displayMetrics);
            
            _title.Text = _graphHeader;
            _graphView.Background = new TrendGraphDrawable(_viewModel, _displayMetrics);

            // A tap anywhere on the fragment's view runs the command chosen by the constructor,
            // with a null parameter.
            View.Click += (o, e) => _clickCommand.Execute(null);
        }
    }
}
