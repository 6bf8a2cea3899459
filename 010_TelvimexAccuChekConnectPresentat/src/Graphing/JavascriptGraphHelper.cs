/*
 * Turns log book entries into javascript: URLs that call the page functions plotBgTrend and
 * plotThreeDayData. Each point is built as the text of a parenthesized object literal holding y,
 * x, an optional bg value, the entry id and a marker symbol. Lists of these strings are serialized
 * by Json.NET into JSON arrays of strings and spliced into the call. Trend points use a Date.UTC
 * timestamp for x, while three-day points use an integer slot taken from the BG event ordering.
 * Values above MaxBgValue are drawn at that cap with their own marker, and HI/LO meter readings
 * are placed at fixed heights.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Utilities;

namespace Telvimex.AccuChekConnect.Presentation.Graphing
{
    public static class JavascriptGraphHelper
    {
        public static class GraphingConstants
        {
            
            /// <summary>
            /// Marker values already include their single quotes, so they go into the generated
            /// script as string literals.
            /// </summary>
            public const string MaxBgIcon = "'url(markers/carrot.png)'";
            public const string XIcon = "'url(markers/x.png)'";
            public const string XIconWhite = "'url(markers/x_white.png)'";
            public const string HyperIconPoint = "'url(markers/graphdot_blue.png)'";
            public const string HypoIconPoint = "'url(markers/graphdot_red.png)'";
            public const string InRangeIconPoint = "'url(markers/graphdot_green.png)'";
            public const string LowIconPoint = "'url(markers/graphdot_yellow.png)'";

            public const string HyperIconPointBig = "'url(markers/big_blue_dot.png)'";
            public const string HypoIconPointBig = "'url(markers/big_red_dot.png)'";
            public const string InRangeIconPointBig = "'url(markers/big_green_dot.png)'";
            public const string LowIconPointBig = "'url(markers/big_yellow_dot.png)'";

            public const string HyperIconPointFaded = "'url(markers/big_blue_dot_faded.png)'";
            public const string HypoIconPointFaded = "'url(markers/big_red_dot_faded.png)'";
            public const string InRangeIconPointFaded = "'url(markers/big_green_dot_faded.png)'";
            public const string LowIconPointFaded = "'url(markers/big_yellow_dot_faded.png)'";

            public const string HeartIcon = "'url(markers/heart_large.png)'";

            public const string HIIcon = "'url(markers/high.png)'";
            public const string LOIcon = "'url(markers/low.png)'";

            /// <summary>
            /// Top of the plotted y scale in mg/dL; larger readings are drawn at this height with
            /// MaxBgIcon, while their bg field keeps the true value.
            /// </summary>
            public const decimal MaxBgValue = 300.0m;
            /// <summary>
            /// Added to MaxBgValue to place hearts above the cap: 300 + 25 = 325.
            /// </summary>
            public const decimal HeartIconYOffset = 25.0m;

            /// <summary>
            /// Fixed y positions used for HI and LO flagged meter readings in place of a measured
            /// value.
            /// </summary>
            public const float HIValue = 295f;
            public const float LOValue = 5f;

            public const float HIValueHome = 295f;
            public const float LOValueHome = 15f;
        }

        public static string BuildPlotPointsJavascriptCall(
            [NotNull] Func<LogBookEntry, BgRange> getBgRange,
            [NotNull] IEnumerable<LogBookEntry> entries)
        {
            var bgPoints = GetBgPoints(entries, getBgRange);
            return "javascript:plotBgTrend(" + JsonConvert.SerializeObject(bgPoints) + ")";
        }

        public static string BuildPlotPointsJavascriptCall([NotNull] Func<LogBookEntry, BgRange> getBgRange, [NotNull] IEnumerable<LogBookEntry> entries, [NotNull] IEnumerable<LogBookEntry> entriesWithHearts)
        {
            var bgPoints = GetBgPoints(entries, getBgRange);
            // Hearts are built only from entriesWithHearts, whether or not those entries also
            // appear in entries.
            var heartPoints = entriesWithHearts.Select(MakeHeartPoint);

            // The heart array is the second argument; otherwise the call matches the one-argument
            // overload.
            return "javascript:plotBgTrend(" + JsonConvert.SerializeObject(bgPoints) + ", " + JsonConvert.SerializeObject(heartPoints) + ")";
        }

        public static string BuildPlotThreeDayTestJavascriptCall(
            [NotNull] Func<LogBookEntry, BgRange> getBgRange,
            [NotNull] IEnumerable<LogBookEntry> dayOneEntries,
            [NotNull] IEnumerable<LogBookEntry> dayTwoEntries,
            [NotNull] IEnumerable<LogBookEntry> dayThreeEntries,
            [NotNull] string dayOneString,
            [NotNull] string dayTwoString,
            [NotNull] string dayThreeString,
            [NotNull] List<double> lowPoints,
            [NotNull] List<double> highPoints,
            bool horizontal)
        {
            // Offsets 0, 7 and 14 move days two and three into their own x blocks only when
            // horizontal is true; otherwise all three days share the same x slots.
            var bgPointsDayOne = GetBgPointsForThreeDay(dayOneEntries, getBgRange, 0, horizontal, false);
            var bgPointsDayTwo = GetBgPointsForThreeDay(dayTwoEntries, getBgRange, 7, horizontal, false);
            var bgPointsDayThree = GetBgPointsForThreeDay(dayThreeEntries, getBgRange, 14, horizontal, false);
            var lowPointsString = JsonConvert.SerializeObject(lowPoints);
            var highPointsString = JsonConvert.SerializeObject(highPoints);
            // Day labels are inserted inside double quotes as string arguments, placed between the
            // point arrays and the low and high lists.
            return "javascript:plotThreeDayData(" 
                + JsonConvert.SerializeObject(bgPointsDayOne) 
                + "," + JsonConvert.SerializeObject(bgPointsDayTwo) 
                + "," + JsonConvert.SerializeObject(bgPointsDayThree) 
                + ",\"" + dayOneString + "\""
                + ",\"" + dayTwoString + "\""
                + ",\"" + dayThreeString + "\""
                + "," + lowPointsString
                + "," + highPointsString
                + ")";
        }

        public static string BuildPlotThreeDaySharingJavascriptCall(
            [NotNull] Func<LogBookEntry, BgRange> getBgRange,
            [NotNull] IEnumerable<LogBookEntry> dayOneEntries,
            [NotNull] IEnumerable<LogBookEntry> dayTwoEntries,
            [NotNull] IEnumerable<LogBookEntry> dayThreeEntries,
            [NotNull] List<double> lowPoints,
            [NotNull] List<double> highPoints)
        {
            // The sharing layout is always horizontal and sets sharing, which replaces in-scale
            // range colors with the X marker; it sends no day labels.
            var bgPointsDayOne = JsonConvert.SerializeObject(GetBgPointsForThreeDay(dayOneEntries, getBgRange, 0, horizontal: true, sharing: true));
            var bgPointsDayTwo = JsonConvert.SerializeObject(GetBgPointsForThreeDay(dayTwoEntries, getBgRange, 7, horizontal: true, sharing: true));
            var bgPointsDayThree = JsonConvert.SerializeObject(GetBgPointsForThreeDay(dayThreeEntries, getBgRange, 14, horizontal: true, sharing: true));

            var lowPointsString = JsonConvert.SerializeObject(lowPoints);
            var highPointsString = JsonConvert.SerializeObject(highPoints);

            return "javascript:plotThreeDayData("
                + bgPointsDayOne
                + "," + bgPointsDayTwo
                + "," + bgPointsDayThree
                + "," + lowPointsString
                + "," + highPointsString
                + ")";
        }

        /// <summary>
        /// Maps a range to its big dot marker; None gets the X marker, and any other enum value
        /// throws InvalidOperationException.
        /// </summary>
        private static string GetBgRangeColor(BgRange range)
        {
            switch (range)
            {
                case BgRange.High:
                    return GraphingConstants.HyperIconPointBig;

                case BgRange.Hypo:
                    return GraphingConstants.HypoIconPointBig;

                case BgRange.InRange:
                    return GraphingConstants.InRangeIconPointBig;

                case BgRange.Low:
                    return GraphingConstants.LowIconPointBig;

                case BgRange.None:
                    return GraphingConstants.XIcon;

                default:
                    throw new InvalidOperationException("Unknown bg range: " + range);
            }
        }

        private static string MakeHeartPoint(LogBookEntry entry)
        {
            var timestampJs = CreateJavascriptUtcDate(entry.Timestamp);
            var heartIcon = GraphingConstants.HeartIcon;
            // A fixed height of 325, above every capped BG point.
            var yAxisHeart = GraphingConstants.MaxBgValue + GraphingConstants.HeartIconYOffset;
            // Doubled braces are format escapes, so entry 12 yields a parenthesized object literal
            // with y 325, the Date.UTC call as x, the heart marker and entryId 12.
            return string.Format(
                CultureInfo.InvariantCulture,
                "({{ y: {0}, x: {1}, marker: {{ symbol: {2} }}, entryId: {3} }})",
                yAxisHeart,
                timestampJs,
                heartIcon,
                entry.Id);
        }

        /// <summary>
        /// Returns point strings in the order the entries are given; no sorting happens here.
        /// </summary>
        private static List<string> GetBgPoints(IEnumerable<LogBookEntry> entries, Func<LogBookEntry, BgRange> getBgRange)
        {
            var bgPoints = new List<string>();

            foreach (var entry in entries)
            {
                // Entries with a meter reading are judged by the reading alone: control readings
                // are skipped, HI or LO flagged ones get fixed-height points, and the rest are
                // plotted without any HasBgValue check.
                var reading = entry.MeterReading;
                if (reading != null)
                {
                    if (!reading.MeterControl)
                    {
                        if (reading.MeterFlagHI || reading.MeterFlagLO)
                        {
                            bgPoints.Add(GetHILOTimeStampedPoint(reading, entry));
                        }
                        else
                        {
                            bgPoints.Add(GetTimestampedPoint(entry, getBgRange(entry)));
                        }
                    }
                }
                else if (entry.BgValue.HasBgValue)
                {
                    bgPoints.Add(GetTimestampedPoint(entry, getBgRange(entry)));
                }
            }
            return bgPoints;
        }

        public static List<string> GetBgPointsForThreeDay(IEnumerable<LogBookEntry> entries, Func<LogBookEntry, BgRange> getBgRange, int offset, bool horizontal, bool sharing)
        {
            var bgPoints = new List<string>();

            // Sorting by BG event ordering puts each day's points in event order, and the same
            // ordering value becomes the x slot.
            foreach (var entry in entries.OrderBy(entry => entry.BgEventValue.GetOrderingForBgEvent()))
            {
                bgPoints.Add(GetThreeDayPoint(entry, getBgRange(entry), horizontal ? offset : 0, sharing));
            }

            return bgPoints;
        }

        private static string GetThreeDayPoint(LogBookEntry entry, BgRange bgRange, int i, bool sharing)
        {
            decimal bgValue = entry.BgValue.DomainValue.ValueInMgdl();
            // The x slot is the offset plus the ordering; for example, offset 7 with ordering 2
            // gives slot 9.
            string xIndex = (i + entry.BgEventValue.GetOrderingForBgEvent()).ToString();
            string yAxis = GraphingConstants.MaxBgValue.ToString(CultureInfo.InvariantCulture);
            string symbol = GraphingConstants.MaxBgIcon;
            // A value of exactly 300 is still plotted at its real height; above that, y stays at
            // the cap with MaxBgIcon, and sharing does not change that marker.
            if (bgValue <= GraphingConstants.MaxBgValue)
            {
                yAxis = bgValue.ToString(CultureInfo.InvariantCulture);
                symbol = GetBgRangeColor(bgRange);
                if (sharing)
                {
                    symbol = GraphingConstants.XIcon;
                }
            }

            return MakeBgPoint(yAxis, xIndex, bgValue.ToString(CultureInfo.InvariantCulture), entry.Id, symbol);
        }

        private static string GetTimestampedPoint(LogBookEntry entry, BgRange bgRange)
        {
            var bgValue = entry.BgValue.DomainValue.ValueInMgdl();
            var xAxis = CreateJavascriptUtcDate(entry.Timestamp);
            // Capped the same way as three-day points, but x is a UTC timestamp and the marker
            // always follows the range.
            var yAxis = GraphingConstants.MaxBgValue.ToString(CultureInfo.InvariantCulture);
            var symbol = GraphingConstants.MaxBgIcon;
            if (bgValue <= GraphingConstants.MaxBgValue)
            {
                yAxis = bgValue.ToString(CultureInfo.InvariantCulture);
                symbol = GetBgRangeColor(bgRange);
            }

            return MakeBgPoint(yAxis, xAxis, bgValue.ToString(CultureInfo.InvariantCulture), entry.Id, symbol);
        }

        /// <summary>
        /// Report variant: in-scale values always get the X marker instead of a range color, so no
        /// range function is needed.
        /// </summary>
        public static string GetReportTimestampedPoint(LogBookEntry entry)
        {
            var bgValue = entry.BgValue.DomainValue.ValueInMgdl();
            var xAxis = CreateJavascriptUtcDate(entry.Timestamp);
            var yAxis = GraphingConstants.MaxBgValue.ToString(CultureInfo.InvariantCulture);
            var symbol = GraphingConstants.MaxBgIcon;
            if (bgValue <= GraphingConstants.MaxBgValue)
            {
                yAxis = bgValue.ToString(CultureInfo.InvariantCulture);
                symbol = GraphingConstants.XIcon;
            }

            return MakeBgPoint(yAxis, xAxis, bgValue.ToString(CultureInfo.InvariantCulture), entry.Id, symbol);
        }

        /// <summary>
        /// Starts as LO and switches to HI when the HI flag is set, so a reading with both flags
        /// plots as HI; bg holds the fixed height, not a measurement.
        /// </summary>
        public static string GetHILOTimeStampedPoint(MeterReading reading, LogBookEntry entry)
        {
            double bgValue = GraphingConstants.LOValue;
            string symbol = GraphingConstants.LOIcon;
            if (reading.MeterFlagHI)
            {
                bgValue = GraphingConstants.HIValue;
                symbol = GraphingConstants.HIIcon;
            }

            string xAxis = CreateJavascriptUtcDate(entry.Timestamp);

            return "({ y: " + bgValue.ToString() + ", x: " + xAxis + ", bg: " + bgValue.ToString() + ", entryId: " + entry.Id.ToString() + ", marker: { symbol: " + symbol + " } })";
        }

        /// <summary>
        /// Same placement as GetHILOTimeStampedPoint, but without a bg field.
        /// </summary>
        public static string GetReportHILOTimeStampedPoint(MeterReading reading, LogBookEntry entry)
        {
            double bgValue = GraphingConstants.LOValue;
            string symbol = GraphingConstants.LOIcon;
            if (reading.MeterFlagHI)
            {
                bgValue = GraphingConstants.HIValue;
                symbol = GraphingConstants.HIIcon;
            }

            string xAxis = CreateJavascriptUtcDate(entry.Timestamp);

            return "({ y: " + bgValue.ToString() + ", x: " + xAxis + ", entryId: " + entry.Id.ToString() + ", marker: { symbol: " + symbol + " } })";
        }

        private static string CreateJavascriptUtcDate(DateTimeWrapper timestamp)
        {
            // JavaScript Date.UTC counts months from 0, so month 3 becomes 2; seconds are not
            // passed and default to zero.
            var javascriptMonth = timestamp.Month - 1;
            return string.Format("Date.UTC({0},{1},{2},{3},{4})", timestamp.Year, javascriptMonth, timestamp.DayOfMonth, timestamp.HourOfDay, timestamp.Minute);
        }

        /// <summary>
        /// bGvalue arrives as text already formatted by the caller, so here the invariant culture
        /// only affects entryId.
        /// </summary>
        private static string MakeBgPoint(string yAxis, string xAxis, string bGvalue, int entryId, string symbol)
        {
            return string.Format(
                CultureInfo.InvariantCulture,
                "({{ y: {0}, x: {1}, bg: {2}, entryId: {3}, marker: {{ symbol: {4} }} }})",
                yAxis,
                xAxis,
                bGvalue,
                entryId,
                symbol);
        }
    }
}
