namespace Telvimex.AccuChekConnect.Presentation
{
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// Text built from pieces that each keep their own colour and may be struck through, for the
    /// platform view to draw in order.
    /// </summary>
    public class TextRun
    {
        private readonly List<SpanInfo> _spans = new List<SpanInfo>();

        public IEnumerable<SpanInfo> Spans
        {
            get { return _spans; }
        }

        public void AddText(string text, Color textColor)
        {
            _spans.Add(new SpanInfo(text, textColor, false, Color.Empty));
        }

        public void AddStrikeThroughText(string text, Color textColor, Color strikeThroughColor)
        {
            _spans.Add(new SpanInfo(text, textColor, true, strikeThroughColor));
        }

        public override string ToString()
        {
            return string.Concat(_spans.ConvertAll(span => span.Text));
        }
    }

    /// <summary>
    /// One piece of a TextRun.
    /// </summary>
    public class SpanInfo
    {
        public SpanInfo(string text, Color textColor, bool hasStrikeThrough, Color strikeThroughColor)
        {
            Text = text;
            TextColor = textColor;
            HasStrikeThrough = hasStrikeThrough;
            StrikeThroughColor = strikeThroughColor;
        }

        public string Text { get; }

        public Color TextColor { get; }

        public bool HasStrikeThrough { get; }

        public Color StrikeThroughColor { get; }
    }
}
