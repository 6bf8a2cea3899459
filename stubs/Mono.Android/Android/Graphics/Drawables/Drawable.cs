// Stand-in for android.graphics.drawable.Drawable and its plain kinds (colour, bitmap, placeholder): they
// keep their bounds, level, alpha and colour filter; drawing records nothing.
using Android.Content.Res;

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        Rect bounds = new Rect();

        public Rect Bounds
        {
            get { return bounds; }
            set { SetBounds(value.Left, value.Top, value.Right, value.Bottom); }
        }

        public void SetBounds(int left, int top, int right, int bottom)
        {
            if (bounds.Left != left || bounds.Top != top || bounds.Right != right || bounds.Bottom != bottom)
            {
                bounds = new Rect(left, top, right, bottom);
                OnBoundsChange(bounds);
            }
        }

        protected virtual void OnBoundsChange(Rect bounds)
        {
        }

        public virtual int IntrinsicWidth
        {
            get { return -1; }
        }

        public virtual int IntrinsicHeight
        {
            get { return -1; }
        }

        public int Level { get; private set; }

        public bool SetLevel(int level)
        {
            if (Level == level)
            {
                return false;
            }
            Level = level;
            return OnLevelChange(level);
        }

        protected virtual bool OnLevelChange(int level)
        {
            return false;
        }

        public virtual int Alpha { get; set; } = 255;

        public virtual Drawable Mutate()
        {
            return this;
        }

        public void InvalidateSelf()
        {
        }

        public abstract void Draw(Canvas canvas);

        public abstract void SetAlpha(int alpha);

        public abstract void SetColorFilter(ColorFilter colorFilter);

        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
            SetColorFilter(new PorterDuffColorFilter(color, mode));
        }

        public abstract int Opacity { get; }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable()
        {
        }

        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }

        public override void Draw(Canvas canvas)
        {
        }

        public override void SetAlpha(int alpha)
        {
            Color = new Color(Color.R, Color.G, Color.B, alpha);
        }

        public override void SetColorFilter(ColorFilter colorFilter)
        {
        }

        public override int Opacity
        {
            get { return Color.A == 255 ? -1 : Color.A == 0 ? -2 : -3; }
        }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public BitmapDrawable(Resources res, Bitmap bitmap)
            : this(bitmap)
        {
        }

        public Bitmap Bitmap { get; }

        public override int IntrinsicWidth
        {
            get { return Bitmap?.Width ?? -1; }
        }

        public override int IntrinsicHeight
        {
            get { return Bitmap?.Height ?? -1; }
        }

        public override void Draw(Canvas canvas)
        {
        }

        public override void SetAlpha(int alpha)
        {
            Alpha = alpha;
        }

        public override void SetColorFilter(ColorFilter colorFilter)
        {
        }

        public override int Opacity
        {
            get { return -3; }
        }
    }

    /// <summary>A drawable resource on the stand-in host: a blank placeholder that knows its resource id.</summary>
    public sealed class ResourceDrawable : BitmapDrawable
    {
        public ResourceDrawable(int resourceId)
            : base(Bitmap.CreateBitmap(48, 48, Bitmap.Config.Argb8888))
        {
            ResourceId = resourceId;
        }

        public int ResourceId { get; }

        public override string ToString()
        {
            return "@drawable/" + (ResourceTable.NameOf("drawable", ResourceId) ?? ResourceId.ToString());
        }
    }
}
