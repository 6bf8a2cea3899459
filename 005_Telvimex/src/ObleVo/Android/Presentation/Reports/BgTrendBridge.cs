/*
 * Exposes a trend graph's size, date window, tick spacing and point taps to the chart script in a
 * HighChartsWebView, each under its method's Export name. The size calls read the live view. The
 * other calls and both selection callbacks go through the TrendGraphViewModel.
 */
using System;
using Android.Content;
using Android.Webkit;
using Java.Interop;
using Telvimex.AccuChekConnect.Android.Presentation.Reports.Highcharts;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Presentation.Reports;

namespace Telvimex.ObleVo.Android.Presentation.Reports
{
    public class BgTrendBridge : HighChartsBridge
    {
        private readonly HighChartsWebView _container;
        private readonly TrendGraphViewModel _viewModel;

        public BgTrendBridge(HighChartsWebView graph, TrendGraphViewModel viewModel, Context context)
            : base(viewModel, context)
        {
            _container = graph;
            _viewModel = viewModel;
        }

        [Export("getHeight")]
        [JavascriptInterface]
        public override int GetHeight()
        {
            return _container.Height;
        }

        [Export("getWidth")]
        [JavascriptInterface]
        public override int GetWidth()
        {
            return _container.Width;
        }

        [Export("onPointSelected")]
        [JavascriptInterface]
        public void OnPointSelected(int bgValue)
        {
            // The tapped value from the chart goes unchanged to ViewPointCommand;
            // OnHealthEventSelected does the same with ViewEventCommand.
            _viewModel.ViewPointCommand.Execute(bgValue);
        }

        [Export("onHealthEventSelected")]
        [JavascriptInterface]
        public void OnHealthEventSelected(int bgValue)
        {
            _viewModel.ViewEventCommand.Execute(bgValue);
        }

        [Export("getTickInterval")]
        [JavascriptInterface]
        public double GetTickInterval()
        {
            return _viewModel.GetTickInterval();
        }

        [Export("getStartTime")]
        [JavascriptInterface]
        public virtual long GetStartTime()
        {
            var startDate = _viewModel.StartDate;
            // Keeps only StartDate's calendar date and rebuilds it as midnight UTC before taking
            // milliseconds, so any time of day is dropped.
            return new DateTimeWrapper(startDate.Year, startDate.Month, startDate.DayOfMonth, 0, 0, 0, 0, PclSupport.TimeZoneId.Utc).TimeInMillisSinceJan1970;
        }

        [Export("getEndTime")]
        [JavascriptInterface]
        public virtual long GetEndTime()
        {
            // The 6 hours only reach the next day when EndDate is 18:00 or later: 20:00 becomes
            // 02:00 and truncates to the next midnight, while 09:00 becomes 15:00 and stays on its
            // own day.
            var endDate = _viewModel.EndDate.Add(TimeSpan.FromHours(6));
            return new DateTimeWrapper(endDate.Year, endDate.Month, endDate.DayOfMonth, 0, 0, 0, 0, PclSupport.TimeZoneId.Utc).TimeInMillisSinceJan1970;
        }
    }
}
