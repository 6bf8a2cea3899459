// Stand-in for android.view.ViewGroup: a view holding child views in order, with the layout parameter
// classes; finding a view by id searches the children.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public enum DescendantFocusability
    {
        BeforeDescendants = 131072,
        AfterDescendants = 262144,
        BlockDescendants = 393216,
    }

    public class ViewGroup : View, IViewParent
    {
        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int FillParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source)
                : this(source.Width, source.Height)
            {
            }

            /// <summary>
            /// The attributes are ignored and both sizes wrap content in this stub, unlike Android,
            /// which reads layout_width and layout_height from them.
            /// </summary>
            public LayoutParams(Context c, IAttributeSet attrs)
                : this(WrapContent, WrapContent)
            {
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public MarginLayoutParams(LayoutParams source)
                : base(source)
            {
                if (source is MarginLayoutParams margins)
                {
                    SetMargins(margins.LeftMargin, margins.TopMargin, margins.RightMargin, margins.BottomMargin);
                }
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }

        readonly List<View> children = new List<View>();

        public DescendantFocusability DescendantFocusability { get; set; } = DescendantFocusability.BeforeDescendants;

        public ViewGroup(Context context)
            : base(context)
        {
        }

        protected ViewGroup(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        IViewParent IViewParent.Parent
        {
            get { return Parent; }
        }

        public int ChildCount
        {
            get { return children.Count; }
        }

        public View GetChildAt(int index)
        {
            return index >= 0 && index < children.Count ? children[index] : null;
        }

        public int IndexOfChild(View child)
        {
            return children.IndexOf(child);
        }

        public virtual void AddView(View child)
        {
            AddView(child, -1, child.LayoutParameters ?? GenerateDefaultLayoutParams());
        }

        public virtual void AddView(View child, int index)
        {
            AddView(child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams());
        }

        public virtual void AddView(View child, LayoutParams @params)
        {
            AddView(child, -1, @params);
        }

        /// <summary>
        /// Android builds these params with GenerateDefaultLayoutParams and then sets the two
        /// sizes; this stub makes plain LayoutParams, so a subclass's own params type is not used
        /// here.
        /// </summary>
        public virtual void AddView(View child, int width, int height)
        {
            AddView(child, -1, new LayoutParams(width, height));
        }

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child.Parent != null)
            {
                throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }
            child.LayoutParameters = @params;
            child.Parent = this;
            // A negative index or one past the child count appends here; Android appends only for
            // a negative index and throws for one past the count.
            if (index < 0 || index > children.Count)
            {
                children.Add(child);
            }
            else
            {
                children.Insert(index, child);
            }
            // Attach is reported on every add, even when this group is in no window; Android
            // reports it to a child only when the parent is attached.
            child.OnAttachedToWindow();
            OnViewAdded(child);
        }

        /// <summary>The layout parameters a child's layout element asks for: width, height and margins.</summary>
        public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs)
        {
            return ReadMargins(new MarginLayoutParams(Size(attrs, "layout_width"), Size(attrs, "layout_height")), attrs);
        }

        internal static int Size(IAttributeSet attrs, string name)
        {
            return attrs is XmlAttributeSet xml ? xml.GetDimension(name, LayoutParams.WrapContent) : LayoutParams.WrapContent;
        }

        internal static T ReadMargins<T>(T layoutParams, IAttributeSet attrs) where T : MarginLayoutParams
        {
            if (attrs is XmlAttributeSet xml)
            {
                // Here a side's own margin wins over layout_margin, and start or end fill left or
                // right; in Android layout_margin, when set, overrides every side.
                int all = xml.GetDimension("layout_margin", 0);
                layoutParams.SetMargins(xml.GetDimension("layout_marginLeft", xml.GetDimension("layout_marginStart", all)),
                    xml.GetDimension("layout_marginTop", all),
                    xml.GetDimension("layout_marginRight", xml.GetDimension("layout_marginEnd", all)),
                    xml.GetDimension("layout_marginBottom", all));
            }
            return layoutParams;
        }

        protected virtual LayoutParams GenerateDefaultLayoutParams()
        {
            return new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        }

        public virtual void OnViewAdded(View child)
        {
        }

        public virtual void OnViewRemoved(View child)
        {
        }

        public virtual void RemoveView(View view)
        {
            RemoveViewAt(children.IndexOf(view));
        }

        public virtual void RemoveViewAt(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                return;
            }
            var child = children[index];
            children.RemoveAt(index);
            child.Parent = null;
            child.OnDetachedFromWindow();
            OnViewRemoved(child);
        }

        public virtual void RemoveAllViews()
        {
            while (children.Count > 0)
            {
                RemoveViewAt(children.Count - 1);
            }
        }

        protected internal override View FindViewTraversal(int id)
        {
            if (id == Id && id != 0)
            {
                return this;
            }
            foreach (var child in children.ToArray())
            {
                var found = child.FindViewTraversal(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        protected internal override View FindViewWithTagTraversal(Java.Lang.Object tag)
        {
            var found = base.FindViewWithTagTraversal(tag);
            for (int i = 0; found == null && i < children.Count; i++)
            {
                found = children[i].FindViewWithTagTraversal(tag);
            }
            return found;
        }

        public override View FindFocus()
        {
            var found = base.FindFocus();
            for (int i = 0; found == null && i < children.Count; i++)
            {
                found = children[i].FindFocus();
            }
            return found;
        }

        public override bool HasFocus
        {
            get { return FindFocus() != null; }
        }

        public override void Draw(Android.Graphics.Canvas canvas)
        {
            base.Draw(canvas);
            DispatchDraw(canvas);
        }

        protected virtual void DispatchDraw(Android.Graphics.Canvas canvas)
        {
            foreach (var child in children.ToArray())
            {
                if (child.Visibility == ViewStates.Visible)
                {
                    child.Draw(canvas);
                }
            }
        }
    }
}
