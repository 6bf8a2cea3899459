/*
 * Draws a bitmap clipped to a rounded rectangle that is inset by a margin on every side. The
 * bitmap fills the paint through a clamped shader. The rectangle is recomputed whenever the bounds
 * change, so Draw only paints the stored rectangle.
 */
using Android.Graphics.Drawables;
using Android.Graphics;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    /// <summary>
    /// Drawable to create rounded disclosures for lists. Sets the rounding on the corners to the default shape
    /// </summary>
    public class RoundedDrawable : Drawable
    {
        private readonly RectF _rect = new RectF();

        private readonly Paint _paint;
        private readonly float _cornerRadius;
        private readonly int _margin;

        public RoundedDrawable(Bitmap bitmap, float cornerRadius, int margin)
        {
            _cornerRadius = cornerRadius;
            _margin = margin;
            // The shader is not scaled to the bounds; Clamp repeats the edge pixels wherever the
            // rectangle is larger than the bitmap.
            var shader = new BitmapShader(bitmap, Shader.TileMode.Clamp, Shader.TileMode.Clamp);
            _paint = new Paint
            {
                AntiAlias = true
            };
            _paint.SetShader(shader);
        }

        protected override void OnBoundsChange(Rect bounds)
        {
            base.OnBoundsChange(bounds);
            // Example: bounds 100 by 60 with margin 4 give a rectangle from (4,4) to (96,56).
            _rect.Set(_margin, _margin, bounds.Width() - _margin, bounds.Height() - _margin);
        }


        public override void Draw(Canvas canvas)
        {
            canvas.DrawRoundRect(_rect, _cornerRadius, _cornerRadius, _paint);
        }

        public override void SetAlpha(int alpha)
        {
            _paint.Alpha = alpha;
        }

        public override void SetColorFilter(ColorFilter colorFilter)
        {
            _paint.SetColorFilter(colorFilter);
        }

        public override int Opacity
        {
            get { return 0; }
        }
    }
}
