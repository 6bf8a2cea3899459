/*
 * Shows the blood-glucose trend graph and turns swipes and pinches on it into date-range changes
 * on a TrendGraphViewModel. OnCreate inflates the layout, hooks the BgTrendGraph view to the view
 * model, and builds a swipe detector and a zoom detector that DispatchTouchEvent feeds with every
 * touch. When the view model's TrendViewModel is assigned (BgTrendReportsActivity does this
 * through IHasTrendViewModelActivity), its LogBookEntries are bound so that each change reloads
 * the graph. Refresh re-inflates the layout and then reloads, because SetContentView replaces the
 * graph view the field points to.
 */
namespace Telvimex.AccuChekConnect.Android.Presentation.Reports
{
    using Telvimex.AccuChekConnect.Presentation.Graphing;
    using Telvimex.AccuChekConnect.Presentation.Menu;
    using Telvimex.AccuChekConnect.Presentation.Reports;
    using TrendGraphViewModel = Telvimex.AccuChekConnect.Presentation.Reports.TrendGraphViewModel;
    using global::Android.App;
    using global::Android.OS;
    using global::Android.Views;
    using global::Android.Webkit;
    using global::Android.Widget;
    using System;
    using System.ComponentModel;
    using System.Linq.Expressions;

    [Activity]
    public class BgTrendGraphActivity : ActivityBase, IHasTrendViewModelActivity
    {
        /// <summary>
        /// Re-fetched by each SetUpAndroidView call, since SetContentView builds a new view
        /// hierarchy and the previous instance is no longer shown.
        /// </summary>
        private BgTrendGraph _graph;
        private GestureDetector _swipeDetector;
        private ScaleGestureDetector _zoomDetector;
        private TrendGraphViewModel _viewModel;
    
        /// <summary>
        /// No back button and a null title, because this activity is shown as tab content inside
        /// BgTrendReportsActivity.
        /// </summary>
        protected override bool HasActionBarBackButton
        {
            get { return false; }
        }

        protected override string LabelTitle
        {
            get { return null; }
        }

        public TrendGraphViewModel ViewModel
        {
            // Created on first access, so OnCreate, both gesture listeners and the parent tab
            // activity all share one instance.
            get { return _viewModel ?? (_viewModel = CreateViewModel<TrendGraphViewModel>()); }
        }

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        /// <summary>
        /// The explicit implementation lets BgTrendReportsActivity reach the view model through the
        /// interface and assign its TrendViewModel without knowing this concrete type.
        /// </summary>
        IHasTrendViewModel IHasTrendViewModelActivity.ViewModel { get { return ViewModel; } }

        #region methods
        
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Runs before the detectors and bindings so that _graph is already set when a binding
            // callback calls ReloadGraph.
            SetUpAndroidView();

            _swipeDetector = new GestureDetector(this, new TrendGraphSwipeListener(this, ViewModel));
            _zoomDetector = new ScaleGestureDetector(this, new TrendGraphZoomListener(ViewModel));

            // The outer binding fires with each TrendViewModel value; null is skipped, and for a
            // non-null value the inner binding reloads the graph whenever its LogBookEntries
            // change. Each assignment adds a further inner binding on that object.
            Bindings.OneWayBind(ViewModel, vm => vm.TrendViewModel, trendViewModel =>
                {
                    if (trendViewModel != null)
                    {
                        Bindings.OneWayBind(trendViewModel, tvm => tvm.LogBookEntries, ReloadGraph);
                    }
                }
            );
        }
        
        /// <summary>
        /// Called by the parent tab activity after it hands over the shared view model, including
        /// after rotation; redoing the layout gives the graph a fresh view before its data is
        /// reloaded.
        /// </summary>
        public void Refresh()
        {
            SetUpAndroidView();

            ReloadGraph();
        }

        protected override MenuViewModel GetMenuItems()
        {
            return MenuHelper.DefaultMenu();
        }
        
        private void SetUpAndroidView()
        {
            SetContentView(Resource.Layout.reports_bg_trend_graph);

            FindViewById<TextView>(Resource.Id.graphLoadingBgTendGraphText).Text = Localization.App.AppResources.HomeLoading;

            _graph = FindViewById<BgTrendGraph>(Resource.Id.bg_trend_graph);
            _graph.SetupBgTrend(ViewModel);
        }
        
        private void ReloadGraph()
        {
            // Data is loaded into the view model first so that the graph draws current entries;
            // the graph itself is only loaded when WebViewDatabase.GetInstance returns an
            // instance.
            ViewModel.LoadData();

            if (WebViewDatabase.GetInstance(this) != null)
            {
                _graph.LoadBgTrendGraph();
            }
        }

        /// <summary>
        /// Called when [touch event].
        /// </summary>
        /// <param name="ev">The <see cref="MotionEvent"/> instance containing the event data.</param>
        /// <returns>Returns <see cref="Boolean"/> value.</returns>
        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            // use a couple different event routers to capture slide/fling and zoom gesture
            var swipeHandled = _swipeDetector.OnTouchEvent(ev);
            // Each result is stored before the || is evaluated, so both detectors and the base
            // dispatch always see every event and a detector's result cannot keep the event from
            // the child views.
            var zoomHandled = _zoomDetector.OnTouchEvent(ev);
            var parentHandled = base.DispatchTouchEvent(ev);
            return swipeHandled || zoomHandled || parentHandled;
        }
        #endregion

        /// <summary>
        /// Applies at most one zoom step per pinch gesture: OnScale only records a direction, and
        /// OnScaleEnd acts on it.
        /// </summary>
        private sealed class TrendGraphZoomListener : ScaleGestureDetector.SimpleOnScaleGestureListener
        {
            private readonly TrendGraphViewModel _viewModel;

            /// <summary>
            /// ScaleFactor is the ratio of the current finger span to the span at the last handled
            /// event, so 1 means no change; with both thresholds at 1, any movement counts.
            /// </summary>
            private const float PinchOutwardThreshold = 1;
            private const float PinchInwardThreshold = 1;
            private bool _zoomOut;
            private bool _shouldZoom;
            
            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="TrendGraphZoomListener"/> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public TrendGraphZoomListener(TrendGraphViewModel viewModel)
            {
                _viewModel = viewModel;
            }
            
            #endregion

            #region Methods

            #region Overrides of SimpleOnScaleGestureListener

            public override bool OnScaleBegin(ScaleGestureDetector detector)
            {
                // Reset at the start of each pinch so that a gesture whose scale factor never
                // leaves 1 ends without zooming.
                _shouldZoom = false;
                return true;
            }

            public override bool OnScale(ScaleGestureDetector detector)
            {
                var percentChange = detector.ScaleFactor;

                // Example: fingers spreading from 200 to 210 px give ScaleFactor 1.05, recorded as
                // zoom in; closing to 190 px gives 0.95, recorded as zoom out. The last event that
                // differs from 1 decides the direction.
                if (percentChange > PinchOutwardThreshold)
                {
                    // zoom in
                    _zoomOut = false;
                    _shouldZoom = true;
                    return true;
                }
                else if (percentChange < PinchInwardThreshold)
                {
                    // zoom out
                    _zoomOut = true;
                    _shouldZoom = true;
                    return true;
                }

                // Returning false for a factor of exactly 1 leaves the event unhandled, so the
                // detector keeps measuring against the earlier span.
                return false;
            }

            public override void OnScaleEnd(ScaleGestureDetector detector)
            {
                // Example: a pinch whose last recorded factor was 0.95 calls ZoomDateRangeOut
                // exactly once when the fingers lift.
                if (_shouldZoom)
                {
                    if (_zoomOut)
                    {
                        _viewModel.ZoomDateRangeOut();
                    }
                    else
                    {
                        _viewModel.ZoomDateRangeIn();
                    }
                }
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// Slides the date range left or right on a horizontal fling; flings with too much vertical
        /// travel are ignored.
        /// </summary>
        private sealed class TrendGraphSwipeListener : GestureDetector.SimpleOnGestureListener
        {
            private readonly BgTrendGraphActivity _context;
            private readonly TrendGraphViewModel _viewModel;

            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="TrendGraphSwipeListener"/> class.
            /// </summary>
            /// <param name="context">The context.</param>
            /// <param name="viewModel">The view model.</param>
            public TrendGraphSwipeListener(BgTrendGraphActivity context, TrendGraphViewModel viewModel)
            {
                _context = context;
                _viewModel = viewModel;
            }
            
            #endregion

            #region Methods

            public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
            {
                // Vertical travel beyond the system touch slop means the gesture is not treated as
                // horizontal, and the fling is left unconsumed.
                if (UserSwipedTooFar(e1, e2))
                {
                    return false;
                }

                // Left is tested first, but the two tests cannot both pass because they require
                // opposite signs of horizontal travel.
                if (UserSwipedLeft(e1, e2, velocityX))
                {
                    _viewModel.SlideDateRangeLeft();
                    return true;
                }
                else if (UserSwipedRight(e1, e2, velocityX))
                {
                    _viewModel.SlideDateRangeRight();
                    return true;
                }
                return false;
            }

            private bool UserSwipedRight(MotionEvent e1, MotionEvent e2, float velocityX)
            {
                // Thresholds come from ViewConfiguration, so they scale with screen density.
                var configuration = ViewConfiguration.Get(_context);

                var distanceThreshold = configuration.ScaledPagingTouchSlop;
                var velocityThreshold = configuration.ScaledMinimumFlingVelocity;

                // Example: start x 100 and end x 400 give 300, which counts as a right swipe if it
                // exceeds ScaledPagingTouchSlop and |velocityX| exceeds
                // ScaledMinimumFlingVelocity; the sign of the velocity is not checked.
                return (e2.GetX() - e1.GetX()) > distanceThreshold && Math.Abs(velocityX) > velocityThreshold;
            }

            private bool UserSwipedLeft(MotionEvent e1, MotionEvent e2, float velocityX)
            {
                var configuration = ViewConfiguration.Get(_context);

                var distanceThreshold = configuration.ScaledPagingTouchSlop;
                var velocityThreshold = configuration.ScaledMinimumFlingVelocity;

                // Mirror of UserSwipedRight: start x 400 and end x 100 give 300 of leftward
                // travel.
                return (e1.GetX() - e2.GetX()) > distanceThreshold && Math.Abs(velocityX) > velocityThreshold;
            }

            private bool UserSwipedTooFar(MotionEvent e1, MotionEvent e2)
            {
                var touchSlop = ViewConfiguration.Get(_context).ScaledTouchSlop;

                // Only the vertical distance between the first and last event is compared;
                // horizontal travel plays no part here.
                return Math.Abs(e1.GetY() - e2.GetY()) > touchSlop;
            }
            
            #endregion
        }
    }
}
