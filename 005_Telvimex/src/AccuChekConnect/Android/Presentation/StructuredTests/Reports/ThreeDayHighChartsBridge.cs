/*
 * Exposes three-day structured test chart data to the JavaScript chart page and builds the script
 * call that plots the test. The page calls the exported getters for tick interval, start and end
 * time and the three-day flag, while subclasses call GetThreeDayGraphJsCall. That method collects
 * the test's days and their readings and builds the target band, first computing the low points
 * and then deriving the high points from them. Horizontal and shared layouts cover three days and
 * the vertical layout covers one, so both band methods must be given the same orientation for
 * their point counts to line up.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Webkit;
using Java.Interop;
using Telvimex.AccuChekConnect.Android.Presentation.Reports.Highcharts;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Presentation.Graphing;
using Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports;

namespace Telvimex.AccuChekConnect.Android.Presentation.StructuredTests.Reports
{
    public abstract class ThreeDayHighChartsBridge : HighChartsBridge
    {
        /// <summary>
        /// Band points per day: six values alternating pre-event and post-event, then one closing
        /// post-event value.
        /// </summary>
        private const int PointsPerDay = 7;

        protected readonly WebView Container;
        /// <summary>
        /// Kept typed as the three-day view model so the getters can reach its dates, ranges and
        /// test; the base class receives the same object.
        /// </summary>
        protected readonly ThreeDayTestGraphViewModel ViewModel;

        protected ThreeDayHighChartsBridge(WebView graph, ThreeDayTestGraphViewModel viewModel, Context context)
            : base(viewModel, context)
        {
            Container = graph;
            ViewModel = viewModel;
        }

        /// <summary>
        /// Gets the tick interval base on selected unit.
        /// </summary>
        /// <returns>The tick interval.</returns>
        [Export("getTickInterval"), JavascriptInterface]
        public double GetTickInterval()
        {
            return ViewModel.GetTickInterval();
        }

        /// <summary>
        /// Gets the start time.
        /// </summary>
        /// <returns>The start time.</returns>
        [Export("getStartTime"), JavascriptInterface]
        public virtual long GetStartTime()
        {
            // Milliseconds since the Unix epoch, the unit JavaScript dates are built from.
            return ViewModel.StartDate.TimeInMillisSinceJan1970;
        }

        /// <summary>
        /// Gets the end time.
        /// </summary>
        /// <returns>The end time.</returns>
        [Export("getEndTime"), JavascriptInterface]
        public virtual long GetEndTime()
        {
            return ViewModel.EndDate.TimeInMillisSinceJan1970;
        }

        /// <summary>
        /// Gets a flag that indicates whether creating the three day ranges is enabled.
        /// </summary>
        /// <returns><c>true</c> if three day ranges are enabled; otherwise, <c>false</c>.</returns>
        [Export("areThreeDayRangesEnabled"), JavascriptInterface]
        public bool AreThreeDayRangesEnabled()
        {
            return ViewModel.ThreeDayRangesEnabled;
        }

        /// <summary>
        /// Builds the lower edge of the target band, seven values per day. Even positions 0, 2 and
        /// 4 get the pre-event low, while positions 1, 3 and 5 and the closing seventh get the
        /// post-event low. With pre 70 and post 80, one day is 70, 80, 70, 80, 70, 80, 80, and the
        /// horizontal layout repeats that three times for 21 values.
        /// </summary>
        public List<double> GetTargetRangeLowPoints(bool isHorizontal)
        {
            var numberOfDays = GetNumberOfDays(isHorizontal);

            var lowPoints = new List<double>(PointsPerDay * numberOfDays);

            var preEventLow = ViewModel.GetLowRangeBg(true);
            var postEventLow = ViewModel.GetLowRangeBg(false);

            for (var i = 0; i < numberOfDays; i++)
            {
                for (var j = 0; j < PointsPerDay - 1; j++)
                {
                    if (j % 2 == 0)
                    {
                        lowPoints.Add(preEventLow);
                        continue;
                    }

                    lowPoints.Add(postEventLow);
                }

                // Closing point of the day, always post-event, bringing the day to seven points.
                lowPoints.Add(postEventLow);
            }

            return lowPoints;
        }

        /// <summary>
        /// Builds the upper band as the distance above the matching low point rather than as
        /// absolute levels: a pre-event high of 140 over a low of 70 gives 70. lowPoints must come
        /// from GetTargetRangeLowPoints with the same orientation, since day i reads indexes i*7 to
        /// i*7+6 and a shorter list throws.
        /// </summary>
        public List<double> GetTargetRangeHighPoints(List<double> lowPoints, bool isHorizontal)
        {
            var numberOfDays = GetNumberOfDays(isHorizontal);

            var highPoints = new List<double>(PointsPerDay * numberOfDays);

            var preEventHigh = ViewModel.GetHighRangeBg(true);
            var postEventHigh = ViewModel.GetHighRangeBg(false);

            for (var i = 0; i < numberOfDays; i++)
            {
                for (var j = 0; j < PointsPerDay - 1; j++)
                {
                    var lowPoint = lowPoints[i * PointsPerDay + j];
                    if (j % 2 == 0)
                    {
                        highPoints.Add(preEventHigh - lowPoint);
                        continue;
                    }

                    highPoints.Add(postEventHigh - lowPoint);
                }

                var lastLowPoint = lowPoints[(i * PointsPerDay) + (PointsPerDay - 1)];
                highPoints.Add(postEventHigh - lastLowPoint);
            }

            return highPoints;
        }

        /// <summary>
        /// The script that plots the test's three days with the target band on the chart page. The
        /// shared report always lays the days side by side.
        /// </summary>
        protected string GetThreeDayGraphJsCall(bool isHorizontal, bool isSharing)
        {
            // A missing view model or test yields no days, and the helpers below then return empty
            // entries and empty dates for every slot.
            var days = ViewModel.ThreeDayViewModel?.Test?.GetDays().ToList() ?? new List<Day>();
            // Only entries with a blood glucose value are plotted. A day index past the end gives
            // no entries, so a test with fewer than three days still fills all three slots.
            IEnumerable<LogBookEntry> EntriesOf(int day) =>
                day < days.Count ? days[day].GetEntries().Where(entry => entry.BgValue.HasBgValue) : Enumerable.Empty<LogBookEntry>();
            string DateOf(int day) => day < days.Count ? days[day].GetDate().DateTimeWrapperToDateString() : string.Empty;

            // Sharing always uses the three-day band, whatever the orientation.
            var lowPoints = GetTargetRangeLowPoints(isHorizontal || isSharing);
            var highPoints = GetTargetRangeHighPoints(lowPoints, isHorizontal || isSharing);

            if (isSharing)
            {
                // The shared report call takes no dates and no orientation flag.
                return JavascriptGraphHelper.BuildPlotThreeDaySharingJavascriptCall(ViewModel.GetRange, EntriesOf(0), EntriesOf(1), EntriesOf(2), lowPoints, highPoints);
            }

            return JavascriptGraphHelper.BuildPlotThreeDayTestJavascriptCall(ViewModel.GetRange, EntriesOf(0), EntriesOf(1), EntriesOf(2),
                DateOf(0), DateOf(1), DateOf(2), lowPoints, highPoints, isHorizontal);
        }

        private int GetNumberOfDays(bool isHorizontal)
        {
            const int numberOfDaysWhenVertical = 1;
            const int numberOfDaysWhenHorizontal = 3;

            return isHorizontal ? numberOfDaysWhenHorizontal : numberOfDaysWhenVertical;
        }
    }
}
