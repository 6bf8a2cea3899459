// Stand-in for androidx.drawerlayout.widget.DrawerLayout: a layout whose children with a layout_gravity of
// start/left/end/right are drawers, open or closed; opening and closing tell the drawer listeners.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.DrawerLayout.Widget
{
    /// <summary>
    /// Opening and closing take effect at once: listeners get a single slide callback at 1 or 0 and
    /// never OnDrawerStateChanged, where AndroidX animates the drawer and reports dragging and
    /// settling states.
    /// </summary>
    public class DrawerLayout : ViewGroup
    {
        public interface IDrawerListener
        {
            void OnDrawerClosed(View drawerView);
            void OnDrawerOpened(View drawerView);
            void OnDrawerSlide(View drawerView, float slideOffset);
            void OnDrawerStateChanged(int newState);
        }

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

            public GravityFlags Gravity { get; set; }
        }

        public class DrawerOpenedEventArgs : EventArgs
        {
            public DrawerOpenedEventArgs(View drawerView)
            {
                DrawerView = drawerView;
            }

            public View DrawerView { get; }
        }

        public class DrawerClosedEventArgs : EventArgs
        {
            public DrawerClosedEventArgs(View drawerView)
            {
                DrawerView = drawerView;
            }

            public View DrawerView { get; }
        }

        readonly List<IDrawerListener> listeners = new List<IDrawerListener>();
        readonly HashSet<View> open = new HashSet<View>();

        public DrawerLayout(Context context)
            : base(context)
        {
        }

        public DrawerLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs)
        {
            var gravity = GravityFlags.NoGravity;
            // Only a bare start, left, end or right counts, and left is treated as start whatever
            // the layout direction; AndroidX reads combined gravity flags and resolves them
            // against layout direction.
            switch (attrs?.GetAttributeValue(XmlAttributeSet.AndroidNamespace, "layout_gravity"))
            {
                case "start":
                case "left":
                    gravity = GravityFlags.Start;
                    break;
                case "end":
                case "right":
                    gravity = GravityFlags.End;
                    break;
            }
            return ReadMargins(new LayoutParams(Size(attrs, "layout_width"), Size(attrs, "layout_height"), gravity), attrs);
        }

        public void AddDrawerListener(IDrawerListener listener)
        {
            listeners.Add(listener);
        }

        public void RemoveDrawerListener(IDrawerListener listener)
        {
            listeners.Remove(listener);
        }

        public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;

        public event EventHandler<DrawerClosedEventArgs> DrawerClosed;

        /// <summary>True for a child laid out at a side (a drawer).</summary>
        public bool IsDrawerView(View child)
        {
            return child.LayoutParameters is LayoutParams p && (p.Gravity == GravityFlags.Start || p.Gravity == GravityFlags.End);
        }

        View DrawerAt(GravityFlags gravity)
        {
            for (int i = 0; i < ChildCount; i++)
            {
                var child = GetChildAt(i);
                if (IsDrawerView(child) && ((LayoutParams)child.LayoutParameters).Gravity == gravity)
                {
                    return child;
                }
            }
            return null;
        }

        static GravityFlags Side(int gravity)
        {
            return (gravity & (int)GravityFlags.End) == (int)GravityFlags.End || gravity == (int)GravityFlags.Right ? GravityFlags.End : GravityFlags.Start;
        }

        public bool IsDrawerOpen(View drawer)
        {
            return open.Contains(drawer);
        }

        public bool IsDrawerOpen(int drawerGravity)
        {
            var drawer = DrawerAt(Side(drawerGravity));
            return drawer != null && open.Contains(drawer);
        }

        public void OpenDrawer(View drawerView)
        {
            // Any view is accepted here, drawer or not; AndroidX throws for a view that is not a
            // sliding drawer.
            if (drawerView == null || !open.Add(drawerView))
            {
                return;
            }
            foreach (var listener in listeners.ToArray())
            {
                listener.OnDrawerSlide(drawerView, 1f);
                listener.OnDrawerOpened(drawerView);
            }
            DrawerOpened?.Invoke(this, new DrawerOpenedEventArgs(drawerView));
        }

        public void OpenDrawer(int gravity)
        {
            // With no drawer on that side this does nothing, where AndroidX throws;
            // CloseDrawer(int) below behaves the same way.
            OpenDrawer(DrawerAt(Side(gravity)));
        }

        public void CloseDrawer(View drawerView)
        {
            if (drawerView == null || !open.Remove(drawerView))
            {
                return;
            }
            foreach (var listener in listeners.ToArray())
            {
                listener.OnDrawerSlide(drawerView, 0f);
                listener.OnDrawerClosed(drawerView);
            }
            DrawerClosed?.Invoke(this, new DrawerClosedEventArgs(drawerView));
        }

        public void CloseDrawer(int gravity)
        {
            CloseDrawer(DrawerAt(Side(gravity)));
        }

        public void CloseDrawers()
        {
            foreach (var drawer in new List<View>(open))
            {
                CloseDrawer(drawer);
            }
        }

        /// <summary>Opens the start drawer when it is closed, closes it when it is open (the drawer toggle's tap).</summary>
        internal void ToggleStartDrawer()
        {
            var drawer = DrawerAt(GravityFlags.Start);
            if (drawer == null)
            {
                return;
            }
            if (open.Contains(drawer))
            {
                CloseDrawer(drawer);
            }
            else
            {
                OpenDrawer(drawer);
            }
        }
    }
}
