/*
 * Paints a multi-day blood glucose trend graph from a graph view model onto whatever canvas it is
 * drawn into. Each Draw recomputes the maximum display value and the dp-based sizes, then paints
 * layers in a fixed order: background, day columns with date headers, high, low and hypo target
 * lines, and finally the readings. Readings appear as coloured dots joined by white lines, with
 * chevron markers for readings that are not dots. Y positions scale linearly from the canvas
 * bottom (zero) up to the top gutter (maximum display value), and any higher value is held at the
 * gutter. X positions come from TrendGraphHelper.
 */
namespace Telvimex.ObleVo.Android.Presentation.Main
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::Android.Graphics;
    using global::Android.Graphics.Drawables;
    using global::Android.OS;
    using global::Android.Text;
    using global::Android.Text.Style;
    using global::Android.Util;
    using Telvimex.AccuChekConnect.Android.Extensions;
    using Telvimex.AccuChekConnect.Core.DomainModel;
    using Core = Telvimex.AccuChekConnect.Core;
    using Telvimex.AccuChekConnect.Core.Presentation.Converters;
    using Telvimex.AccuChekConnect.Presentation;
    using Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters.Bg;
    using Telvimex.AccuChekConnect.Presentation.Graphing;
    using Splat;

    public class TrendGraphDrawable : Drawable
    {
        /// <summary>
        /// Sizes are in density-independent units and are converted for the display at draw time.
        /// </summary>
        private const float GridLineWidth = 1.5f;
        private const int DayFontSize = 14;
        private const int IndicatorFontSize = 8;

        private readonly DisplayMetrics _displayMetrics;
        private readonly IGraphViewModel _viewModel;
        /// <summary>
        /// Set at the start of every Draw and used as the divisor when scaling y, so it must be set
        /// before any position is calculated.
        /// </summary>
        private float _maxValueInDisplayUnit;
        private float _dotRadius;
        /// <summary>
        /// Space reserved at the top for the day headers. A value at or above the maximum is drawn
        /// on this line.
        /// </summary>
        private float _topGutterHeight;
        private float _lineWidth;

        /// <summary>
        /// Size of the coloured tag that holds each target value at the left edge.
        /// </summary>
        public float _labelWidth;
        public float _labelHeight;

        public override int Opacity => Color.Transparent.A;

        public TrendGraphDrawable(IGraphViewModel viewModel, DisplayMetrics displayMetrics)
        {
            _viewModel = viewModel;
            _displayMetrics = displayMetrics;
        }

        public override void Draw(Canvas canvas)
        {
            // Converted to the user's display unit, so it compares directly with entry values
            // converted the same way in CalculateYPosition.
            _maxValueInDisplayUnit = BgToFloatConverter.Convert(_viewModel.MaxDisplayBg, _viewModel.BgUnit);
            _dotRadius = _displayMetrics.ToPixels(6f);
            _topGutterHeight = _displayMetrics.ToPixels(28f);
            _lineWidth = _displayMetrics.ToPixels(2f);
            _labelWidth = _displayMetrics.ToPixels(30f);
            _labelHeight = _displayMetrics.ToPixels(16f);

            // The order decides what lies on top. Target lines are drawn before the readings, so
            // dots and connecting lines cover them.
            DrawBackground(canvas);
            DrawXAxisLabels(canvas);
            DrawHighRange(canvas);
            DrawLowRange(canvas);
            DrawHypoRange(canvas);
            DrawBgPoints(canvas);
        }

        public override void SetAlpha(int alpha)
        {
        }

        public override void SetColorFilter(ColorFilter colorFilter)
        {
        }

        private void DrawBackground(Canvas canvas)
        {
            var backgroundArea = new Paint
                                     {
                                         Color = AppColors.HomeScreenTrendGraphBackgroundColor.ToNative()
                                     };
            canvas.DrawRect(0, 0, canvas.Width, canvas.Height, backgroundArea);
        }

        private void DrawXAxisLabels(Canvas canvas)
        {
            var numberOfDays = _viewModel.NumberOfDays;

            // Splits the width into equal day columns. For example, a width of 700 with 7 days
            // gives 100 and column starts 0, 100, ..., 600.
            var columnWidth = (float)canvas.Width / numberOfDays;
            var xAxisLabelCoordinates =
                Enumerable.Repeat(columnWidth, numberOfDays)
                          .Select((width, columnIndex) => width * columnIndex)
                          .ToList();

            this.DrawStaticGraphElements(canvas, xAxisLabelCoordinates);
        }

        private void DrawStaticGraphElements(Canvas canvas, IList<float> xCoordinates)
        {
            var gridLineWidth = _displayMetrics.ToPixels(GridLineWidth);
            var gridLinePaint = new Paint
                                    {
                                        Color = AppColors.TrendGraphGridLine.ToNative()
                                    };

            var textXOffset = _displayMetrics.ToPixels(5f);
            var textYOffset = _displayMetrics.ToPixels(17f);
            var dayPaint = this.CreateTextPaint(Color.White, Paint.Align.Left, DayFontSize, "sans-serif-light");

            // One horizontal grid line runs across the full top edge. The vertical separators
            // below skip column 0 (the left edge) and start under that line.
            canvas.DrawRect(0, 0, canvas.Width, gridLineWidth, gridLinePaint);
            for (var i = 0; i < xCoordinates.Count; i++)
            {
                var xCoordinate = xCoordinates[i];

                if (i > 0)
                {
                    canvas.DrawRect(xCoordinate, gridLineWidth, xCoordinate + gridLineWidth, canvas.Height, gridLinePaint);
                }

                // Dates must hold at least as many entries as there are columns, or ElementAt
                // throws.
                var labelDate = _viewModel.Dates.ElementAt(i).Date;
                canvas.DrawText(
                    labelDate.ZonedDateTime.ToString(Telvimex.ObleVo.Localization.DateFormats.DateFormats.TrendGraphDayHeader),
                    xCoordinate + textXOffset,
                    textYOffset,
                    dayPaint);
            }
        }

        private void DrawBgPoints(Canvas canvas)
        {
            // Positions are calculated once and reused for dots, connecting lines and special
            // indicators.
            var bgPoints = _viewModel.Entries.Select(e => CalculateBgPosition(e, canvas)).ToList();

            var bgPointsToConnect = bgPoints.Where(point => point.IsIndicatorType(IndicatorType.Dot));

            foreach (var bgPoint in bgPointsToConnect)
            {
                DrawBgDot(canvas, bgPoint);
            }

            // Connecting lines pass through every point, hi/lo markers included, and are drawn
            // after the dots, so they lie over them.
            ConnectBgDots(canvas, bgPoints);
            DrawSpecialIndicators(canvas, bgPoints);
        }

        private void DrawBgDot(Canvas canvas, BgPointInfo pointInfo)
        {
            var dotPaint = new Paint { Color = pointInfo.PointColor.ToNative(), AntiAlias = true };
            canvas.DrawCircle(pointInfo.X, pointInfo.Y, _dotRadius, dotPaint);
        }

        private BgPointInfo CalculateBgPosition(LogBookEntry entry, Canvas canvas)
        {
            var xPos = TrendGraphHelper.CalculateXPosition(_viewModel, entry, canvas.Width, _dotRadius);
            var yPos = CalculateYPosition(entry, canvas);
            return new BgPointInfo(xPos, yPos, entry, _viewModel);
        }

        private float CalculateYPosition(LogBookEntry entry, Canvas canvas)
        {
            // A meter reading flagged HI or LO has no usable value. HI is pinned to the top gutter
            // and LO to the canvas bottom.
            if (entry.FromMeter && entry.MeterReading.HasHiOrLoFlag)
            {
                return entry.MeterReading.MeterFlagHI ? _topGutterHeight : canvas.Height;
            }

            return this.CalculateYPosition(entry.BgValue.DomainValue, canvas);
        }

        private float CalculateYPosition(Core.DomainModel.Bg bg, Canvas canvas)
        {
            var doubleBgValue = (float)BgToFloatConverter.Convert(bg, _viewModel.BgUnit);
            // Values above the maximum are held at the top gutter rather than drawn off the top.
            if (doubleBgValue > _maxValueInDisplayUnit)
            {
                return _topGutterHeight;
            }

            // For example, maximum 300, value 150, height 228 and gutter 28 give 228 − 0.5 × 200 =
            // 128. A value of 0 lands on the bottom edge.
            return canvas.Height - (doubleBgValue / _maxValueInDisplayUnit * (canvas.Height - _topGutterHeight));
        }

        private void ConnectBgDots(Canvas canvas, IList<BgPointInfo> points)
        {
            if (points.Count > 1)
            {
                // Builds one flat array of x0, y0, x1, y1 for each neighbouring pair. After
                // Skip(1), index k belongs to point k+1, so points[k] is its predecessor.
                // DrawLines takes each group of four floats as a separate segment, so 3 points
                // give 2 segments and 8 floats.
                DrawConnectingLines(canvas, Color.White, points.Skip(1)
                                                               .SelectMany((p, indexMinusOne) => new[]{points[indexMinusOne].X, points[indexMinusOne].Y, p.X, p.Y}).ToArray());
            }
        }

        private void DrawSpecialIndicators(Canvas canvas, IList<BgPointInfo> bgPoints)
        {
            // Every point that is not a plain dot gets a chevron instead of a circle.
            var indicatorsToConnect = bgPoints.Where(p => !p.IsIndicatorType(IndicatorType.Dot));
            foreach (var bgPoint in indicatorsToConnect)
            {
                DrawHiLowIndicator(canvas, bgPoint);
            }
        }

        private void DrawHiLowIndicator(Canvas canvas, BgPointInfo pointInfo)
        {
            // Canvas y grows downward. For Hi the arms sit below the point, making an
            // upward-pointing chevron; otherwise they sit above it, making one that points down.
            var offset = pointInfo.IsIndicatorType(IndicatorType.Hi)
                               ? _dotRadius
                               : -_dotRadius;

            // Gives the apex twice so that DrawLines, which pairs points, draws two segments
            // meeting at the reading.
            DrawConnectingLines(
                canvas,
                pointInfo.PointColor.ToNative(),
                pointInfo.X - _dotRadius, pointInfo.Y + offset,
                pointInfo.X, pointInfo.Y,
                pointInfo.X, pointInfo.Y,
                pointInfo.X + _dotRadius, pointInfo.Y + offset);
        }

        private void DrawConnectingLines(Canvas canvas, Color lineColor, params float[] points)
        {
            var linePaint = this.CreatePaintForConnectingLines(lineColor);
            canvas.DrawLines(points, linePaint);
        }

        private void DrawHighRange(Canvas canvas)
        {
            // With dual ranges the pre-event and post-event targets are compared. Equal values
            // fall back to one plain line.
            if (_viewModel.HasDualRanges)
            {
                var preEventRange = _viewModel.GetThreeDayBgTargetHigh(isPreEvent: true);
                var postEventRange = _viewModel.GetThreeDayBgTargetHigh(isPreEvent: false);
                if (preEventRange.Equals(postEventRange))
                {
                    this.DrawSingleRangeIndicator(canvas, AppColors.TargetBarBlue.ToNative(), preEventRange);
                    return;
                }

                this.DrawDualRangeIndicator(canvas, AppColors.TargetBarBlue.ToNative(), preEventRange, postEventRange);
            }
            else
            {
                this.DrawSingleRangeIndicator(canvas, AppColors.TargetBarBlue.ToNative(), range: _viewModel.TargetHigh);
            }
        }

        private void DrawLowRange(Canvas canvas)
        {
            // TrendGraphHelper decides whether the low target appears at all. The high and hypo
            // lines are drawn on every call.
            if (!TrendGraphHelper.ShouldShowLowRangeLine(_viewModel))
            {
                return;
            }

            if (_viewModel.HasDualRanges)
            {
                var preEventRange = _viewModel.GetThreeDayBgTargetLow(isPreEvent: true);
                var postEventRange = _viewModel.GetThreeDayBgTargetLow(isPreEvent: false);
                if (preEventRange.Equals(postEventRange))
                {
                    this.DrawSingleRangeIndicator(canvas, AppColors.TargetBarYellow.ToNative(), preEventRange);
                    return;
                }

                this.DrawDualRangeIndicator(canvas, AppColors.TargetBarYellow.ToNative(), preEventRange, postEventRange);
            }
            else
            {
                this.DrawSingleRangeIndicator(canvas, AppColors.TargetBarYellow.ToNative(), range: _viewModel.TargetLow);
            }
        }

        private void DrawHypoRange(Canvas canvas)
        {
            this.DrawSingleRangeIndicator(canvas, AppColors.TargetBarRed.ToNative(), _viewModel.TargetHypo);
        }

        /// <summary>
        /// Draws a full-width line at the target's y. A tag of _labelWidth × _labelHeight is
        /// centred vertically on that line at the left edge, with the value centred inside it.
        /// </summary>
        private void DrawSingleRangeIndicator(Canvas canvas, Color color, Core.DomainModel.Bg range)
        {
            var position = this.CalculateYPosition(range, canvas);

            var linePaint = this.CreatePaintForConnectingLines(color);
            canvas.DrawLine(0, position, canvas.Width, position, linePaint); // Connecting line

            // Coloured rectangle containing range value:
            var top = position - (_labelHeight / 2);
            // Uses the line paint, whose FillAndStroke style makes this a solid tag in the line's
            // colour.
            canvas.DrawRect(0, top, _labelWidth, top + _labelHeight, linePaint);

            // The actual value:
            var textPaint = this.CreateTextPaint(Color.Black, Paint.Align.Center, IndicatorFontSize, "sans-serif-medium");
            // Shifting the baseline down by half of (text size − line width) roughly centres the
            // digits on the line.
            canvas.DrawText(
                BgToStringConverter.ConvertToDisplay(range, _viewModel.BgUnit),
                _labelWidth / 2,
                position + ((textPaint.TextSize - _lineWidth) / 2),
                textPaint);
        }

        /// <summary>
        /// Draws a stepped line that switches between the pre-event and post-event heights within
        /// each day.
        /// </summary>
        private void DrawDualRangeIndicator(Canvas canvas, Color color, Core.DomainModel.Bg preEvent, Core.DomainModel.Bg postEvent)
        {
            var preEventY = this.CalculateYPosition(preEvent, canvas);
            var postEventY = this.CalculateYPosition(postEvent, canvas);

            var linePaint = this.CreatePaintForConnectingLines(color);
            foreach (var lineSegmentCoordinate in GetLineSegmentCoordinates(canvas, preEventY, postEventY))
            {
                canvas.DrawLine(
                    lineSegmentCoordinate.Item1.X, lineSegmentCoordinate.Item1.Y,
                    lineSegmentCoordinate.Item2.X, lineSegmentCoordinate.Item2.Y,
                    linePaint);
            }
        }

        private IEnumerable<Tuple<PointF, PointF>> GetLineSegmentCoordinates(Canvas canvas, float preEvent, float postEvent)
        {
            // Each day is split into 7 equal slots. Slots 0, 2 and 4 sit at the pre-event height,
            // slots 1, 3, 5 and 6 at the post-event height, and a vertical joins neighbouring
            // slots wherever the height changes. For example, width 700 with 3 days gives 21 slots
            // of about 33.3 px.
            var totalEvents = _viewModel.NumberOfDays * 7;
            var pixelsPerEvent = (float)canvas.Width / totalEvents;

            for (var i = 0; i < totalEvents; i++)
            {
                switch (i % 7)
                {
                    case 0:
                        yield return CreateHorizontalLineSegment(pixelsPerEvent * i, pixelsPerEvent * (i + 1), preEvent);
                        yield return CreateVerticalLineSegment(pixelsPerEvent * (i + 1), preEvent, postEvent);
                        break;
                    case 1:
                        yield return CreateHorizontalLineSegment(pixelsPerEvent * i, pixelsPerEvent * (i + 1), postEvent);
                        yield return CreateVerticalLineSegment(pixelsPerEvent * (i + 1), postEvent, preEvent);
                        break;
                    case 2:
                        yield return CreateHorizontalLineSegment(pixelsPerEvent * i, pixelsPerEvent * (i + 1), preEvent);
                        yield return CreateVerticalLineSegment(pixelsPerEvent * (i + 1), preEvent, postEvent);
                        break;
                    case 3:
                        yield return CreateHorizontalLineSegment(pixelsPerEvent * i, pixelsPerEvent * (i + 1), postEvent);
                        yield return CreateVerticalLineSegment(pixelsPerEvent * (i + 1), postEvent, preEvent);
                        break;
                    case 4:
                        yield return CreateHorizontalLineSegment(pixelsPerEvent * i, pixelsPerEvent * (i + 1), preEvent);
                        yield return CreateVerticalLineSegment(pixelsPerEvent * (i + 1), preEvent, postEvent);
                        break;
                    case 5:
                        yield return CreateHorizontalLineSegment(pixelsPerEvent * i, pixelsPerEvent * (i + 1), postEvent);
                        break;
                    case 6:
                        yield return CreateHorizontalLineSegment(pixelsPerEvent * i, pixelsPerEvent * (i + 1), postEvent);
                        // The last slot gets no closing vertical, because nothing follows it at
                        // the right edge.
                        if (i + 1 < totalEvents)
                        {
                            yield return CreateVerticalLineSegment(pixelsPerEvent * (i + 1), postEvent, preEvent);
                        }

                        break;
                }
            }
        }

        private static Tuple<PointF, PointF> CreateVerticalLineSegment(float x, float yStart, float yEnd)
        {
            return new Tuple<PointF, PointF>(new PointF(x, yStart), new PointF(x, yEnd));
        }

        private static Tuple<PointF, PointF> CreateHorizontalLineSegment(float xStart, float xEnd, float y)
        {
            return new Tuple<PointF, PointF>(new PointF(xStart, y), new PointF(xEnd, y));
        }

        /// <summary>
        /// Creates a new paint on each call. Square caps extend line ends by half the stroke, and
        /// FillAndStroke lets the same paint also fill the value tags.
        /// </summary>
        private Paint CreatePaintForConnectingLines(Color color)
        {
            var linePaint = new Paint
                                {
                                    Color = color,
                                    StrokeWidth = _lineWidth,
                                    StrokeJoin = Paint.Join.Miter,
                                    StrokeCap = Paint.Cap.Square,
                                    AntiAlias = true
                                };
            linePaint.SetStyle(Paint.Style.FillAndStroke);

            return linePaint;
        }

        /// <summary>
        /// The font size is converted with ToTextSize, and the typeface is created from the given
        /// family name in normal style.
        /// </summary>
        private TextPaint CreateTextPaint(Color fontColour, Paint.Align align, int fontSize, string typeface)
        {
            var paint = new TextPaint
                            {
                                AntiAlias = true,
                                Color = fontColour,
                                TextAlign = align,
                                TextSize = _displayMetrics.ToTextSize(fontSize)
                            };

            paint.SetStyle(Paint.Style.Fill);

            paint.SetTypeface(Typeface.Create(typeface, TypefaceStyle.Normal));

            return paint;
        }
    }
}
