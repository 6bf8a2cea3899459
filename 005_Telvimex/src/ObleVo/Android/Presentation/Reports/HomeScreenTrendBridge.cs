/*
 * Feeds the home screen's three-day test chart in a HighChartsWebView. Size, time bounds and the
 * range setting are read by the script through exported methods, and LoadThreeDayTrendGraph pushes
 * the points. Each entry's x position comes from its day and meal event. GetPoint picks a y value
 * and a marker image by comparing the reading with the target range from IBgRangeCalculator. The
 * point texts are collected into a JSONArray and passed to the page's plotThreeDayData function.
 */
using System;
using System.Globalization;
using Android.Content;
using Android.Runtime;
using Android.Webkit;
using Java.Interop;
using Org.Json;
using Telvimex.AccuChekConnect.Android.Presentation.Reports.Highcharts;
using Telvimex.AccuChekConnect.Presentation.Graphing;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Presentation.Main;
using Telvimex.AccuChekConnect.Presentation.Reports;
using Telvimex.AccuChekConnect.Core;

namespace Telvimex.ObleVo.Android.Presentation.Reports
{
    public class HomeScreenTrendBridge : HighChartsBridge
    {
        private readonly HighChartsWebView _container;
        private readonly HomeScreenGraphViewModel _viewModel;
        /// <summary>
        /// Its ThreeDayRangesEnabled flag chooses which range calculation GetPoint uses and is also
        /// reported to the script.
        /// </summary>
        private readonly IUserSettings _userSettings;
        private readonly IBgRangeCalculator _bgRangeCalculator;

        public HomeScreenTrendBridge(HighChartsWebView graph, HomeScreenGraphViewModel viewModel, IUserSettings userSettings, IBgRangeCalculator bgRangeCalculator, Context context)
            : base(viewModel, context)
        {
            _container = graph;
            _viewModel = viewModel;
            _userSettings = userSettings;
            _bgRangeCalculator = bgRangeCalculator;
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

        [Export("getBgTrendStartTime")]
        [JavascriptInterface]
        public virtual long GetStartTime()
        {
            // Unlike BgTrendBridge, these return the raw instants of StartDate and EndDate without
            // truncating them to midnight.
            return _viewModel.StartDate.TimeInMillisSinceJan1970;
        }

        [Export("getBgTrendEndTime")]
        [JavascriptInterface]
        public virtual long GetEndTime()
        {
            return _viewModel.EndDate.TimeInMillisSinceJan1970;
        }    

        [Export("loadThreeDayTrendGraph")]
        [JavascriptInterface]
        public void LoadThreeDayTrendGraph()
        {
            var bloodGlucosePoints = new JSONArray();
            var calculatedAverages = new JSONArray();
            var manualAverages = new JSONArray();

            // With no active test nothing is built or posted.
            if (_viewModel.ActiveThreeDayTest != null)
            {
                // Each day takes a block of 7 x slots, one per meal event from
                // BgEventToIndexConverter; for example a LunchAfter reading on the second day
                // lands at 3 + 7 = 10.
                var xValue = 0;
                foreach (var day in _viewModel.ActiveThreeDayTest.GetDays())
                {
                    foreach (var entry in day.GetEntries())
                    {
                        // An event outside the seven mapped values throws ArgumentException, which
                        // ends the whole load before anything is posted.
                        var index = BgEventToIndexConverter(entry.BgEventValue);
                        var point = GetPoint(entry, index + xValue);
                        // GetPoint returns a string, so each element goes into the array as a
                        // quoted JavaScript object literal, not as a JSON object.
                        bloodGlucosePoints.Put(point);
                    }
                    xValue = xValue + 7;
                }

                // The text form of each JSONArray is spliced straight into the javascript: URL as
                // a call argument.
                var javascript = "javascript:plotThreeDayData(" + bloodGlucosePoints + "," + calculatedAverages + "," + manualAverages + ")";
                // Posted so that it runs on the WebView's thread.
                _container.Post(() => _container.LoadUrl(javascript));
           }
        }

        public string GetPoint(LogBookEntry entry, int xValue)
        {
            // The value is converted to mg/dL once and used for both the plotted y and the bg
            // field.
            var valueMgdl = entry.BgValue.DomainValue.ValueInMgdl();

            // Readings above 300 mg/dL are pinned at y 300 with a carrot marker while bg keeps the
            // real value, so 412 plots at 300 with bg 412; no range is calculated for them, and
            // exactly 300 is not pinned.
            if (valueMgdl > 300.0M)
            {
                // InvariantCulture keeps a dot as the decimal separator, so the generated script
                // parses in every locale.
                return "({ y: " + 300.0M.ToString(CultureInfo.InvariantCulture) + ", x: " + xValue + ", bg: " + valueMgdl.ToString(CultureInfo.InvariantCulture) + ", entryId: " + entry.Id + ", marker: { symbol: 'url(markers/carrot.png)' } })";
            }
            
            BgRange calculatedBgRange;
            // The three-day calculation also takes whether the entry is a pre-meal event; the
            // other path uses the value alone.
            if (_userSettings.ThreeDayRangesEnabled)
            {
                // Calculate the 3DP range
                calculatedBgRange = _bgRangeCalculator.Calculate3DPTargetRange(entry.BgValue.DomainValue, entry.IsPreMealEvent(false));
            }
            else
            {
                calculatedBgRange = _bgRangeCalculator.CalculateTargetRange(entry.BgValue.DomainValue);
            }

            if (calculatedBgRange == BgRange.Hypo)
            {
                // Blue if below range
                return "({ y: " + valueMgdl.ToString(CultureInfo.InvariantCulture) + ", x: " + xValue + ", bg: " + valueMgdl.ToString(CultureInfo.InvariantCulture) + ", entryId: " + entry.Id + ", marker: { symbol: 'url(markers/graphdot_blue.png)' } })";
            }
            
            if (calculatedBgRange == BgRange.High)
            {
                // Red if high
                return "({ y: " + valueMgdl.ToString(CultureInfo.InvariantCulture) + ", x: " + xValue + ", bg: " + valueMgdl.ToString(CultureInfo.InvariantCulture) + ", entryId: " + entry.Id + ", marker: { symbol: 'url(markers/graphdot_red.png)' } })";
            }
            
            if (calculatedBgRange == BgRange.InRange)
            {
                // Green if in range
                return "({ y: " + valueMgdl.ToString(CultureInfo.InvariantCulture) + ", x: " + xValue + ", bg: " + valueMgdl.ToString(CultureInfo.InvariantCulture) + ", entryId: " + entry.Id + ", marker: { symbol: 'url(markers/graphdot_green.png)' } })";
            }

            if (calculatedBgRange == BgRange.Low)
            {
                // Yellow if Three day slightly low
                return "({ y: " + valueMgdl.ToString(CultureInfo.InvariantCulture) + ", x: " + xValue + ", bg: " + valueMgdl.ToString(CultureInfo.InvariantCulture) + ", entryId: " + entry.Id + ", marker: { symbol: 'url(markers/graphdot_yellow.png)' } })";
            }

            // Any range not matched above falls back to the white x marker.
            return "({ y: " + valueMgdl.ToString(CultureInfo.InvariantCulture) + ", x: " + xValue + ", bg: " + valueMgdl.ToString(CultureInfo.InvariantCulture) + ", entryId: " + entry.Id + ", marker: { symbol: 'url(markers/x_white.png)' } })";           
        }

        [Export("areThreeDayRangesEnabled")]
        [JavascriptInterface]
        public bool AreThreeDayRangesEnabled()
        {
            return _userSettings.ThreeDayRangesEnabled;
        }

        private int BgEventToIndexConverter(BgEvent bgEvent)
        {
            // Maps meal events to slots 0 to 6 within a day, from breakfast before to bedtime.
            switch (bgEvent)
            {
                case BgEvent.BreakfastBefore:
                    return 0;
                case BgEvent.BreakfastAfter:
                    return 1;
                case BgEvent.LunchBefore:
                    return 2;
                case BgEvent.LunchAfter:
                    return 3;
                case BgEvent.DinnerBefore:
                    return 4;
                case BgEvent.DinnerAfter:
                    return 5;
                case BgEvent.Bedtime:
                    return 6;
                default:
                    throw new ArgumentException("Invalid value for arguement bgEvent");
            }
        }
    }
}
