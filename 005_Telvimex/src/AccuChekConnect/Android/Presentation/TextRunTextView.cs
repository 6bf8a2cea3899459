/*
 * A TextView that shows either a plain string or a TextRun of coloured spans, some struck through
 * with a line in their own colour. SetText(TextRun) joins the spans into one spannable string,
 * colours each character range and records the ranges to strike. OnDraw then measures those ranges
 * and draws a line across each. The mode keeps recorded strikes from being drawn once plain text
 * has replaced the run.
 */
using System.Collections.Generic;
using System.Drawing;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Widget;
using Java.Lang;
using Telvimex.AccuChekConnect.Presentation;
using SplatColorExtensions = Splat.ColorExtensions;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    /// <summary>
    /// A TextView implemented to display TextRun objects.
    /// </summary>
    [Register("telvimex.accuchekconnect.android.presentation.TextRunTextView")]
    public class TextRunTextView : TextView
    {
        private TextMode _mode;
        /// <summary>
        /// In dp; OnDraw multiplies it by the display density, so 2 dp at density 3 gives a 6 px
        /// stroke.
        /// </summary>
        private const int StrikethroughHeight = 2;

        private readonly List<StrikethroughInfo> _strikethroughs = new List<StrikethroughInfo>();

        public TextRunTextView(System.IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public TextRunTextView(Context context) : base(context)
        {
        }

        public TextRunTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public TextRunTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public TextRunTextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        public void SetText(string text)
        {
            // Switching the mode is enough to hide the old strikes; the list itself is only
            // cleared by the next SetText(TextRun).
            _mode = TextMode.Text;
            Text = text;
        }

        public void SetText(TextRun textRun)
        {
            _mode = TextMode.TextRun;
            _strikethroughs.Clear();

            var textBuilder = new SpannableStringBuilder();
            int offset = 0;
            foreach (SpanInfo spanInfo in textRun.Spans)
            {
                // Spans are laid end to end, so each range starts where the last one ended: spans
                // "ab" and "cde" give ranges 0 to 2 and 2 to 5.
                int start = offset;
                int end = offset + spanInfo.Text.Length;

                textBuilder.Append(spanInfo.Text);

                if (spanInfo.HasStrikeThrough)
                    _strikethroughs.Add(new StrikethroughInfo(start, end, spanInfo.StrikeThroughColor));

                // InclusiveExclusive lets the colour cover text inserted at the span's start but
                // not at its end.
                textBuilder.SetSpan(new ForegroundColorSpan(SplatColorExtensions.ToNative(spanInfo.TextColor)), start, end, SpanTypes.InclusiveExclusive);

                offset = end;
            }

            TextFormatted = textBuilder;
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            
            if (_mode == TextMode.TextRun)
            {
                float strokeWidthPx = StrikethroughHeight * Resources.DisplayMetrics.Density;
                // Half a line height below the top padding, moved down by one stroke width. It is
                // computed once and shared by every strike, so all strikes are drawn at the same
                // height.
                float lineOffset = TotalPaddingTop + LineHeight / 2.0f + strokeWidthPx;
                
                foreach(var strikethrough in _strikethroughs)
                {
                    // The start x is the measured width of the text before the range; a range 2 to
                    // 5 starts at the width of characters 0 to 2.
                    float strikethroughStart = Paint.MeasureText(TextFormatted, 0, strikethrough.Start);
                    float strikethroughEnd = Paint.MeasureText(TextFormatted, strikethrough.Start, strikethrough.End);
                    // The end x is the start plus the width of the range itself scaled by
                    // TextScaleX.
                    canvas.DrawLine(strikethroughStart, lineOffset, strikethroughStart + strikethroughEnd * Paint.TextScaleX, lineOffset, new Paint
                    {
                        Color = SplatColorExtensions.ToNative(strikethrough.Color),
                        StrokeWidth = strokeWidthPx,
                        StrokeCap = global::Android.Graphics.Paint.Cap.Round,
                    });
                }
            }
        }

        #region Strikethrough metadata
        /// <summary>
        /// A character range, start inclusive and end exclusive, within TextFormatted, together
        /// with the colour of its line.
        /// </summary>
        private class StrikethroughInfo
        {
            public int Start { get; }
            public int End { get; }

            public System.Drawing.Color Color { get; }

            public StrikethroughInfo(int start, int end, System.Drawing.Color color)
            {
                Start = start;
                End = end;
                Color = color;
            }
        } 
        #endregion

        private enum TextMode
        {
            Text,
            TextRun
        }
    }
}
