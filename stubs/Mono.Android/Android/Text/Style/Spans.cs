// Stand-in for android.text.style spans: each keeps the setting it was made with; nothing renders them.
using Android.Graphics;

namespace Android.Text.Style
{
    /// <summary>
    /// There is no UpdateDrawState here, unlike Android, where each character style applies itself
    /// to a TextPaint.
    /// </summary>
    public abstract class CharacterStyle : Java.Lang.Object
    {
    }

    public class ForegroundColorSpan : CharacterStyle
    {
        public ForegroundColorSpan(Color color)
        {
            ForegroundColor = color;
        }

        public ForegroundColorSpan(int color)
            : this(new Color(color))
        {
        }

        public Color ForegroundColor { get; }
    }

    public class BackgroundColorSpan : CharacterStyle
    {
        public BackgroundColorSpan(Color color)
        {
            BackgroundColor = color;
        }

        public BackgroundColorSpan(int color)
            : this(new Color(color))
        {
        }

        public Color BackgroundColor { get; }
    }

    public class RelativeSizeSpan : CharacterStyle
    {
        public RelativeSizeSpan(float proportion)
        {
            SizeChange = proportion;
        }

        public float SizeChange { get; }
    }

    public class StyleSpan : CharacterStyle
    {
        public StyleSpan(TypefaceStyle style)
        {
            Style = style;
        }

        public TypefaceStyle Style { get; }
    }
}
