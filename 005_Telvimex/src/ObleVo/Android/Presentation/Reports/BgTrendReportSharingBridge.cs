using System;
using System.Collections.Generic;
using System.Linq;
using global::Android.Content;
using global::Android.Webkit;
using Java.Interop;
using Org.Json;
using Telvimex.AccuChekConnect.Android.Presentation.Reports.Highcharts;
using TrendGraphViewModel = Telvimex.AccuChekConnect.Presentation.Reports.TrendGraphViewModel;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Presentation.Graphing;
using Telvimex.AccuChekConnect.Presentation.Reports;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Android.Presentation.Reports;

namespace Telvimex.ObleVo.Android.Presentation.Reports
{
    /// <summary>
    ///     This class is a control for the User Interface that encapsulates the html web viewer as well
    ///     as custom code for the line graph.
    /// </summary>
    public class BgTrendReportSharingBridge : HighChartsBridge
    {
        private readonly WebView _container;
        private readonly TrendGraphViewModel _viewModel;
        private readonly IOnPageFinishedLoading _onPageFinishedLoading;
    
        public BgTrendReportSharingBridge(WebView container, IOnPageFinishedLoading onPageFinishedLoading, TrendGraphViewModel viewModel, Context context)
            : base(viewModel, context)
        {
            _container = container;
            _onPageFinishedLoading = onPageFinishedLoading;
            _viewModel = viewModel;
        }

        /// <summary>
        ///     Returns 0; this function should not be called.
        ///     WebView height depends on graph data and orientation.
        /// </summary>
        /// <returns>0</returns>
        [Export("getHeight")]
        [JavascriptInterface]
        public override int GetHeight()
        {
            return 0;
        }

        /// <summary>
        ///     Returns 0; this function should not be called.
        ///     WebView width depends on graph data and orientation.
        /// </summary>
        /// <returns>0</returns>
        [Export("getWidth")]
        [JavascriptInterface]
        public override int GetWidth()
        {
            return 0;
        }

        [Export("loadBgTrendReportGraph")]
        [JavascriptInterface]
        public void LoadBgTrendReportGraph()
        {
            // Starts empty so the chart script still gets called with an empty array if reading or
            // converting entries throws.
            var points = new JSONArray();

            try
            {
                // Runs on the JavaScript bridge thread; GetEntries blocks this thread until the UI
                // thread hands the entries back.
                points = GetPoints(GetEntries());
            }
            catch (Exception e)
            {
                System.Console.Error.WriteLine(e);
            }

            // The JSONArray's string form is spliced straight into the script call, so points must
            // serialise to a valid JavaScript literal.
            var javascript = "javascript:plotBgTrend(" + points + ")";
            // LoadUrl has to run on the WebView's own thread, so the call is posted rather than
            // made here.
            _container.Post(delegate()
                        {
                            _container.LoadUrl(javascript);
                        });
        }

        /// <summary>
        ///     Retrieves the logbook entries in the selected range on the UI thread
        /// </summary>
        public virtual IEnumerable<LogBookEntry> GetEntries()
        {
            // Ui rendering has to be on UI thread
            using (var resetEvent = new System.Threading.AutoResetEvent(false))
            {
                // Stays null if the UI thread does not finish within the wait; GetPoints treats a
                // null sequence as no points.
                List<LogBookEntry> entries = null;                

                // Must not be called from the UI thread itself: the post would only run after
                // WaitOne returns, so the call would block the full 60 seconds and then return
                // null.
                _container.Post(() =>
                {
                    entries = GetEntriesInSelectedRange().ToList();
                    resetEvent.Set();
                });

                // The return value of WaitOne is ignored, so a timeout is not distinguished from
                // success.
                resetEvent.WaitOne(TimeSpan.FromSeconds(60));
                return entries;
            }                        
        }

        /// <summary>
        /// Converts the logbook entries into Json points
        /// </summary>
        /// <param name="entries">Logbook entries from the database</param>
        /// <returns>A JSONArray of points</returns>
        public JSONArray GetPoints(IEnumerable<LogBookEntry> entries)
        {
            var points = new JSONArray();

            if (entries != null)
            {
                foreach (var entry in entries)
                {
                    // Entries without a meter reading are plotted only when they carry a BG value.
                    if (entry.MeterReading == null)
                    {
                        if (entry.BgValue.HasBgValue)
                        {
                            points.Put(JavascriptGraphHelper.GetReportTimestampedPoint(entry));
                        }
                    }
                    else
                    {
                        // Control-solution readings are never plotted.
                        if (entry.MeterReading.MeterControl)
                        {
                            continue;
                        }

                        // HI or LO flagged readings use a separate point builder from ordinary
                        // readings.
                        if(entry.MeterReading.MeterFlagHI || entry.MeterReading.MeterFlagLO)
                        {
                            points.Put(JavascriptGraphHelper.GetReportHILOTimeStampedPoint(entry.MeterReading, entry));
                        }
                        else
                        {
                            points.Put(JavascriptGraphHelper.GetReportTimestampedPoint(entry));
                        }
                    }
                }
            }

            return points;
        }

        public IEnumerable<LogBookEntry> GetEntriesInSelectedRange()
        {
            return _viewModel.Entries;
        }    

        /// <summary>
        ///     Javascript Bridge functions
        /// </summary>
        [Export("getTickInterval")]
        [JavascriptInterface]
        public double GetTickInterval()
        {
            return _viewModel.GetTickInterval();
        }

        /// <summary>
        ///     Javascript Bridge function
        /// </summary>
        [Export("getStartTime")]
        [JavascriptInterface]
        public long GetStartTime()
        {
            var startDate = _viewModel.StartDate;
            // Only the date parts are kept and read as UTC midnight, so any time of day in
            // StartDate is dropped.
            return new DateTimeWrapper(startDate.Year, startDate.Month, startDate.DayOfMonth, 0, 0, 0, 0, PclSupport.TimeZoneId.Utc).TimeInMillisSinceJan1970;
        }

        /// <summary>
        ///     Javascript Bridge function
        ///     Adds 6 hours onto the end time to create a buffer after the last data point, this
        ///     is used to make sure the graph always ends on a forewards/backwards interval.
        /// </summary>
        [Export("getEndTime")]
        [JavascriptInterface]
        public long GetEndTime()
        {
            // The 6 hours are added before the time is cut to midnight, so the end only moves to
            // the next day when EndDate is after 18:00; for example 20:00 on the 5th gives
            // midnight on the 6th, while 10:00 on the 5th stays at midnight on the 5th.
            var endDate = _viewModel.EndDate.Add(TimeSpan.FromHours(6));
            return new DateTimeWrapper(endDate.Year, endDate.Month, endDate.DayOfMonth, 0, 0, 0, 0, PclSupport.TimeZoneId.Utc).TimeInMillisSinceJan1970;
        }

        /// <summary>
        ///     Javascript bridge function called when the highcharts graph is finished rendering
        /// </summary>
        [Export("onGraphFinishedLoading")]
        [JavascriptInterface]
        public void OnGraphFinishedLoading()
        {
            // Posted so the listener always runs on the UI thread, not the bridge thread that
            // called it.
            _container.Post(() =>
            {
                _onPageFinishedLoading?.OnPageFinishedLoading(_container);
            });
        }
    }
}
