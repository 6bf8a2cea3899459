// Stand-in for android.widget layouts (LinearLayout, RelativeLayout, FrameLayout, ScrollView, TableLayout,
// TableRow): view groups that keep their children and
// layout parameters; nothing is measured.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public class LinearLayout : ViewGroup
    {
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight)
                : base(width, height)
            {
                Weight = weight;
            }

            public LayoutParams(ViewGroup.LayoutParams source)
                : base(source)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs)
                : base(Size(attrs, "layout_width"), Size(attrs, "layout_height"))
            {
                ReadMargins(this, attrs);
                Weight = attrs?.GetAttributeFloatValue(XmlAttributeSet.AndroidNamespace, "layout_weight", 0) ?? 0;
            }

            public float Weight { get; set; }

            /// <summary>
            /// This defaults to no gravity (0) here, while Android starts it at -1, meaning
            /// unspecified.
            /// </summary>
            public GravityFlags Gravity { get; set; }
        }

        public LinearLayout(Context context)
            : base(context)
        {
        }

        protected LinearLayout(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Orientation = attrs?.GetAttributeValue(XmlAttributeSet.AndroidNamespace, "orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs)
        {
        }

        public Orientation Orientation { get; set; }

        public GravityFlags Gravity { get; set; }

        public float WeightSum { get; set; }

        public void SetGravity(GravityFlags gravity)
        {
            Gravity = gravity;
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs)
        {
            return new LayoutParams(Context, attrs);
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams()
        {
            return Orientation == Orientation.Horizontal ? new LayoutParams(-2, -2) : new LayoutParams(-1, -2);
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams source)
                : base(source)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs)
                : base(Size(attrs, "layout_width"), Size(attrs, "layout_height"))
            {
                ReadMargins(this, attrs);
            }
        }

        public RelativeLayout(Context context)
            : base(context)
        {
        }

        protected RelativeLayout(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs)
        {
            return new LayoutParams(Context, attrs);
        }
    }

    public class FrameLayout : ViewGroup
    {
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public LayoutParams(int width, int height, GravityFlags gravity)
                : base(width, height)
            {
                Gravity = gravity;
            }

            public LayoutParams(ViewGroup.LayoutParams source)
                : base(source)
            {
            }

            /// <summary>
            /// This is also 0 by default here, where Android uses -1 for unspecified gravity.
            /// </summary>
            public GravityFlags Gravity { get; set; }
        }

        public FrameLayout(Context context)
            : base(context)
        {
        }

        protected FrameLayout(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context)
            : base(context)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public class TableLayout : LinearLayout
    {
        public new class LayoutParams : LinearLayout.LayoutParams
        {
            /// <summary>
            /// The given width is kept here. Android's table layout parameters always use match
            /// parent for the width, whatever width is passed.
            /// </summary>
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public LayoutParams()
                : base(-1, -2)
            {
            }
        }

        public TableLayout(Context context)
            : base(context)
        {
            Orientation = Orientation.Vertical;
        }

        public TableLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
        }

        /// <summary>
        /// Does nothing in this stub. Android marks the column to stretch (or, below, to shrink) to
        /// fit the table's width and lays the table out again.
        /// </summary>
        public void SetColumnStretchable(int columnIndex, bool isStretchable)
        {
        }

        public void SetColumnShrinkable(int columnIndex, bool isShrinkable)
        {
        }
    }

    public class TableRow : LinearLayout
    {
        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams()
                : base(-1, -2)
            {
            }

            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float initWeight)
                : base(width, height, initWeight)
            {
            }

            public LayoutParams(int column)
                : base(-1, -2)
            {
                Column = column;
            }

            public int Column { get; set; } = -1;

            public int Span { get; set; } = 1;
        }

        public TableRow(Context context)
            : base(context)
        {
        }

        public TableRow(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        /// <summary>
        /// Returns the i-th child as it is. Android maps the index through the children's columns
        /// and spans, so a skipped column can give null.
        /// </summary>
        public View GetVirtualChildAt(int i)
        {
            return GetChildAt(i);
        }
    }

    /// <summary>A tool bar (the window's action bar among them): a view group whose children are its title and actions.</summary>
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context)
            : base(context)
        {
        }

        public Toolbar(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }
}
