// Stand-in for android.graphics.Paint, Typeface, shaders, path effects and colour filters: they keep the
// settings they are given; text is measured as half the text size per character.
using System;
using Android.Content.Res;

namespace Android.Graphics
{
    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3,
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        FilterBitmap = 2,
        Dither = 4,
        UnderlineText = 8,
        StrikeThruText = 16,
        FakeBoldText = 32,
    }

    public class Typeface : Java.Lang.Object
    {
        Typeface(string family, TypefaceStyle style)
        {
            Family = family;
            Style = style;
        }

        public string Family { get; }

        public TypefaceStyle Style { get; }

        public bool IsBold
        {
            get { return (Style & TypefaceStyle.Bold) != 0; }
        }

        public static readonly Typeface Default = new Typeface("sans-serif", TypefaceStyle.Normal);
        public static readonly Typeface DefaultBold = new Typeface("sans-serif", TypefaceStyle.Bold);
        public static readonly Typeface SansSerif = new Typeface("sans-serif", TypefaceStyle.Normal);
        public static readonly Typeface Monospace = new Typeface("monospace", TypefaceStyle.Normal);

        public static Typeface Create(string familyName, TypefaceStyle style)
        {
            return new Typeface(familyName, style);
        }

        public static Typeface Create(Typeface family, TypefaceStyle style)
        {
            return new Typeface(family?.Family ?? Default.Family, style);
        }

        /// <summary>A font shipped in the app's assets: named by its file.</summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            // The asset is never opened, so a missing file still gives a typeface here, whereas
            // Android throws.
            return new Typeface(path, TypefaceStyle.Normal);
        }
    }

    public class Shader : Java.Lang.Object
    {
        public enum TileMode
        {
            Clamp = 0,
            Repeat = 1,
            Mirror = 2,
        }
    }

    public class BitmapShader : Shader
    {
        /// <summary>
        /// The tile modes are ignored here; Android's shader keeps and uses them.
        /// </summary>
        public BitmapShader(Bitmap bitmap, TileMode tileX, TileMode tileY)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }
    }

    public class PathEffect : Java.Lang.Object
    {
    }

    public class DashPathEffect : PathEffect
    {
        public DashPathEffect(float[] intervals, float phase)
        {
            Intervals = intervals;
            Phase = phase;
        }

        public float[] Intervals { get; }

        public float Phase { get; }
    }

    public class ColorFilter : Java.Lang.Object
    {
    }

    public static class PorterDuff
    {
        public enum Mode
        {
            Clear = 0,
            Src = 1,
            Dst = 2,
            SrcOver = 3,
            DstOver = 4,
            SrcIn = 5,
            DstIn = 6,
            SrcOut = 7,
            DstOut = 8,
            SrcAtop = 9,
            DstAtop = 10,
            Xor = 11,
            Multiply = 13,
            Screen = 14,
        }
    }

    public class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode)
        {
            Color = color;
            Mode = mode;
        }

        public Color Color { get; }

        public PorterDuff.Mode Mode { get; }
    }

    public class Paint : Java.Lang.Object
    {
        public enum Style
        {
            Fill = 0,
            Stroke = 1,
            FillAndStroke = 2,
        }

        public enum Align
        {
            Left = 0,
            Center = 1,
            Right = 2,
        }

        public enum Cap
        {
            Butt = 0,
            Round = 1,
            Square = 2,
        }

        public enum Join
        {
            Miter = 0,
            Round = 1,
            Bevel = 2,
        }

        public Paint()
        {
        }

        public Paint(PaintFlags flags)
        {
            Flags = flags;
        }

        /// <summary>
        /// Shader, path effect and colour filter are not copied here, whereas Android's copy
        /// constructor copies every setting.
        /// </summary>
        public Paint(Paint paint)
        {
            Flags = paint.Flags;
            Color = paint.Color;
            StrokeWidth = paint.StrokeWidth;
            TextSize = paint.TextSize;
            TextAlign = paint.TextAlign;
            StrokeCap = paint.StrokeCap;
            StrokeJoin = paint.StrokeJoin;
            TextScaleX = paint.TextScaleX;
            Typeface = paint.Typeface;
            paintStyle = paint.paintStyle;
        }

        Style paintStyle;

        public PaintFlags Flags { get; set; }

        public bool AntiAlias
        {
            get { return (Flags & PaintFlags.AntiAlias) != 0; }
            set { Flags = value ? Flags | PaintFlags.AntiAlias : Flags & ~PaintFlags.AntiAlias; }
        }

        public Color Color { get; set; } = Color.Black;

        public int Alpha
        {
            get { return Color.A; }
            set { Color = new Color(Color.R, Color.G, Color.B, value); }
        }

        public float StrokeWidth { get; set; }

        public float TextSize { get; set; } = 12f;

        public float TextScaleX { get; set; } = 1f;

        public Align TextAlign { get; set; }

        public Cap StrokeCap { get; set; }

        public Join StrokeJoin { get; set; }

        public Typeface Typeface { get; private set; }

        public Shader Shader { get; private set; }

        public PathEffect PathEffect { get; private set; }

        public ColorFilter ColorFilter { get; private set; }

        public void SetARGB(int a, int r, int g, int b)
        {
            Color = new Color(r, g, b, a);
        }

        public void SetStyle(Style style)
        {
            paintStyle = style;
        }

        public Style GetStyle()
        {
            return paintStyle;
        }

        public Typeface SetTypeface(Typeface typeface)
        {
            Typeface = typeface;
            return typeface;
        }

        public Shader SetShader(Shader shader)
        {
            Shader = shader;
            return shader;
        }

        public PathEffect SetPathEffect(PathEffect effect)
        {
            PathEffect = effect;
            return effect;
        }

        public ColorFilter SetColorFilter(ColorFilter filter)
        {
            ColorFilter = filter;
            return filter;
        }

        /// <summary>The width of the text: half the text size per character, scaled.</summary>
        public float MeasureText(string text)
        {
            // A null text measures 0 here, whereas Android throws; widths are not taken from font
            // metrics.
            return text == null ? 0 : text.Length * TextSize * 0.5f * TextScaleX;
        }

        public float MeasureText(string text, int start, int end)
        {
            return MeasureText(text.Substring(start, end - start));
        }

        public float MeasureText(Java.Lang.ICharSequence text, int start, int end)
        {
            return MeasureText(text.ToString().Substring(start, end - start));
        }

        public void GetTextBounds(string text, int start, int end, Rect bounds)
        {
            // The box here always spans the text size above the baseline, not the glyphs' real
            // bounds as on Android.
            bounds.Set(0, (int)-TextSize, (int)MeasureText(text.Substring(start, end - start)), 0);
        }
    }
}
