// Stand-in for android.widget.ImageView and ImageButton: keep the drawable, resource, bitmap or URI they
// show, the scale type and the level; nothing is drawn.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Widget
{
    public class ImageView : Android.Views.View
    {
        public enum ScaleType
        {
            Matrix = 0,
            FitXy = 1,
            FitStart = 2,
            FitCenter = 3,
            FitEnd = 4,
            Center = 5,
            CenterCrop = 6,
            CenterInside = 7,
        }

        public ImageView(Context context)
            : base(context)
        {
        }

        protected ImageView(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public ImageView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            var src = attrs?.GetAttributeResourceValue(XmlAttributeSet.AndroidNamespace, "src", 0) ?? 0;
            if (src != 0)
            {
                SetImageResource(src);
            }
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs)
        {
        }

        public Drawable Drawable { get; private set; }

        public Android.Net.Uri ImageUri { get; private set; }

        public ScaleType ImageScaleType { get; private set; } = ScaleType.FitCenter;

        public int ImageLevel { get; private set; }

        public void SetImageDrawable(Drawable drawable)
        {
            Drawable = drawable;
            ImageUri = null;
            drawable?.SetLevel(ImageLevel);
        }

        public void SetImageResource(int resId)
        {
            SetImageDrawable(resId == 0 ? null : new ResourceDrawable(resId));
        }

        public void SetImageBitmap(Bitmap bm)
        {
            SetImageDrawable(bm == null ? null : new BitmapDrawable(bm));
        }

        public void SetImageURI(Android.Net.Uri uri)
        {
            // The drawable stays null after a URI is set, because nothing is loaded here. Android
            // decodes the URI into a drawable that it then shows.
            SetImageDrawable(null);
            ImageUri = uri;
        }

        public void SetScaleType(ScaleType scaleType)
        {
            ImageScaleType = scaleType;
        }

        public void SetImageLevel(int level)
        {
            ImageLevel = level;
            Drawable?.SetLevel(level);
        }

        public void SetColorFilter(Color color)
        {
            // Only the current drawable is filtered here. Android keeps the filter and applies it
            // to drawables set later as well.
            Drawable?.SetColorFilter(new PorterDuffColorFilter(color, PorterDuff.Mode.SrcAtop));
        }

        public bool AdjustViewBounds { get; set; }

        public override string HostText
        {
            get { return Drawable is ResourceDrawable r ? r.ToString() : ImageUri?.ToString(); }
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context)
            : base(context)
        {
            Clickable = true;
            Focusable = true;
        }

        public ImageButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Clickable = true;
            Focusable = true;
        }
    }
}
