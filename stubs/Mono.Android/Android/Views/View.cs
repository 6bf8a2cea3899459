// Stand-in for android.view.View: a view keeps its state (id, visibility, enabled, tag, layout parameters …)
// and raises its events (click, long click, touch, focus, layout change) when the host or the code performs
// them; nothing is measured or drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public interface IViewParent
    {
        IViewParent Parent { get; }
    }

    public class View : Java.Lang.Object
    {
        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public interface IOnLongClickListener
        {
            bool OnLongClick(View v);
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public interface IOnLayoutChangeListener
        {
            void OnLayoutChange(View v, int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom);
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }

        static Handler uiHandler;
        readonly List<IOnLayoutChangeListener> layoutChangeListeners = new List<IOnLayoutChangeListener>();
        IOnClickListener clickListener;
        IOnLongClickListener longClickListener;
        IOnTouchListener touchListener;
        bool focused;
        readonly Dictionary<int, Java.Lang.Object> keyedTags = new Dictionary<int, Java.Lang.Object>();

        public View(Context context)
        {
            Context = context;
        }

        /// <summary>The wrapper constructor of a Java peer; a view made so has no context.</summary>
        protected View(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public View(Context context, IAttributeSet attrs)
            : this(context)
        {
            ReadAttributes(attrs);
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : this(context, attrs)
        {
        }

        /// <summary>The layout attributes every view takes: id, visibility, enabled, clickable, tag, description.</summary>
        void ReadAttributes(IAttributeSet attrs)
        {
            if (attrs == null)
            {
                return;
            }
            // Only these few attributes are read. Android's View also takes padding, background,
            // alpha, minimum size and others from the layout, and this stub ignores them.
            const string ns = XmlAttributeSet.AndroidNamespace;
            Id = attrs.GetAttributeResourceValue(ns, "id", 0);
            ApplyVisibility(this, attrs.GetAttributeValue(ns, "visibility"));
            Enabled = attrs.GetAttributeBooleanValue(ns, "enabled", true);
            Clickable = attrs.GetAttributeBooleanValue(ns, "clickable", false);
            Focusable = attrs.GetAttributeBooleanValue(ns, "focusable", false);
            var tag = attrs.GetAttributeValue(ns, "tag");
            if (tag != null)
            {
                Tag = new Java.Lang.String(Android.Content.Res.ResourceTable.ResolveText(tag));
            }
            ContentDescription = Android.Content.Res.ResourceTable.ResolveText(attrs.GetAttributeValue(ns, "contentDescription"));
            var onClick = attrs.GetAttributeValue(ns, "onClick");
            if (onClick != null)
            {
                SetOnClickListener(new ExportedClick(onClick));
            }
        }

        /// <summary>A layout's android:onClick: calls the context's method of that [Export] name (or name) taking the view.</summary>
        sealed class ExportedClick : Java.Lang.Object, IOnClickListener
        {
            readonly string name;

            public ExportedClick(string name)
            {
                this.name = name;
            }

            public void OnClick(View v)
            {
                object target = v.Context;
                while (target is ContextWrapper wrapper && !(target is Android.App.Activity) && wrapper.BaseContext != null)
                {
                    target = wrapper.BaseContext;
                }
                foreach (var method in target.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                {
                    var export = (Java.Interop.ExportAttribute)Attribute.GetCustomAttribute(method, typeof(Java.Interop.ExportAttribute));
                    var parameters = method.GetParameters();
                    if ((export?.Name ?? method.Name) == name && parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(typeof(View)))
                    {
                        method.Invoke(target, new object[] { v });
                        return;
                    }
                }
                throw new InvalidOperationException("Could not find method " + name + "(View) in " + target.GetType().Name + " for onClick handler");
            }
        }

        internal static void ApplyVisibility(View view, string visibility)
        {
            switch (visibility)
            {
                case "gone":
                    view.Visibility = ViewStates.Gone;
                    break;
                case "invisible":
                    view.Visibility = ViewStates.Invisible;
                    break;
                case "visible":
                    view.Visibility = ViewStates.Visible;
                    break;
            }
        }

        static Handler UiHandler
        {
            get { return uiHandler ?? (uiHandler = new Handler(Looper.MainLooper)); }
        }

        public Context Context { get; }

        public Android.Content.Res.Resources Resources
        {
            get { return Context?.Resources; }
        }

        public virtual int Id { get; set; }

        public int GetId()
        {
            return Id;
        }

        public void SetId(int id)
        {
            Id = id;
        }

        public virtual ViewStates Visibility { get; set; }

        /// <summary>Shown: visible itself and in every parent.</summary>
        public bool IsShown
        {
            get
            {
                // A view with no parent counts as shown when it and its ancestors are visible,
                // unlike Android, where a view not attached to a window is never shown.
                for (var view = this; view != null; view = view.Parent as View)
                {
                    if (view.Visibility != ViewStates.Visible)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public virtual bool Enabled { get; set; } = true;

        public void SetEnabled(bool enabled)
        {
            Enabled = enabled;
        }

        public bool Clickable { get; set; }

        public bool LongClickable { get; set; }

        public bool Focusable { get; set; }

        public bool FocusableInTouchMode { get; set; }

        public virtual bool Selected { get; set; }

        public virtual bool Activated { get; set; }

        public float Alpha { get; set; } = 1f;

        public float ScaleX { get; set; } = 1f;

        public float ScaleY { get; set; } = 1f;

        public float TranslationX { get; set; }

        public float TranslationY { get; set; }

        public float Rotation { get; set; }

        public float Elevation { get; set; }

        public Java.Lang.Object Tag { get; set; }

        public Java.Lang.Object GetTag(int key)
        {
            return keyedTags.TryGetValue(key, out var tag) ? tag : null;
        }

        public void SetTag(int key, Java.Lang.Object tag)
        {
            keyedTags[key] = tag;
        }

        public string ContentDescription { get; set; }

        public IViewParent Parent { get; internal set; }

        public View RootView
        {
            get
            {
                var view = this;
                while (view.Parent is View parent)
                {
                    view = parent;
                }
                return view;
            }
        }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public virtual Drawable Background { get; set; }

        public void SetBackgroundColor(Color color)
        {
            Background = new ColorDrawable(color);
        }

        public void SetBackgroundResource(int resid)
        {
            Background = resid == 0 ? null : new ResourceDrawable(resid);
        }

        public void SetBackgroundDrawable(Drawable background)
        {
            Background = background;
        }

        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public int MinimumHeight { get; private set; }

        public int MinimumWidth { get; private set; }

        public void SetMinimumHeight(int minHeight)
        {
            MinimumHeight = minHeight;
        }

        public void SetMinimumWidth(int minWidth)
        {
            MinimumWidth = minWidth;
        }

        // ---- size and position: nothing is laid out, so a view has the size it is given ----

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }

        public int Width
        {
            get { return Right - Left; }
        }

        public int Height
        {
            get { return Bottom - Top; }
        }

        public float GetX()
        {
            return Left + TranslationX;
        }

        public float GetY()
        {
            return Top + TranslationY;
        }

        public void SetX(float x)
        {
            TranslationX = x - Left;
        }

        public void SetY(float y)
        {
            TranslationY = y - Top;
        }

        /// <summary>Places the view; tells the layout-change listeners when its bounds move.</summary>
        public void Layout(int l, int t, int r, int b)
        {
            // Only the bounds are stored and the listeners told. There is no OnLayout step and no
            // measuring as in Android, so children are not placed by this call.
            int oldL = Left, oldT = Top, oldR = Right, oldB = Bottom;
            bool changed = l != oldL || t != oldT || r != oldR || b != oldB;
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
            if (changed)
            {
                foreach (var listener in layoutChangeListeners.ToArray())
                {
                    listener.OnLayoutChange(this, l, t, r, b, oldL, oldT, oldR, oldB);
                }
            }
        }

        /// <summary>
        /// Empty, unlike Android, where a layout pass follows. Bounds change only through explicit
        /// Layout calls.
        /// </summary>
        public virtual void RequestLayout()
        {
        }

        /// <summary>
        /// Empty, unlike Android, which schedules a redraw. OnDraw runs only through an explicit
        /// Draw call.
        /// </summary>
        public void Invalidate()
        {
        }

        public void PostInvalidate()
        {
        }

        /// <summary>Draws nothing: the canvas records nothing; the view's own OnDraw still runs.</summary>
        public virtual void Draw(Canvas canvas)
        {
            OnDraw(canvas);
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        public void AddOnLayoutChangeListener(IOnLayoutChangeListener listener)
        {
            layoutChangeListeners.Add(listener);
        }

        public void RemoveOnLayoutChangeListener(IOnLayoutChangeListener listener)
        {
            layoutChangeListeners.Remove(listener);
        }

        // ---- the view tree ----

        public View FindViewById(int id)
        {
            return FindViewTraversal(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewTraversal(id);
        }

        protected internal virtual View FindViewTraversal(int id)
        {
            return id == Id && id != 0 ? this : null;
        }

        public View FindViewWithTag(Java.Lang.Object tag)
        {
            return FindViewWithTagTraversal(tag);
        }

        protected internal virtual View FindViewWithTagTraversal(Java.Lang.Object tag)
        {
            return tag != null && Equals(tag, Tag) ? this : null;
        }

        public static View Inflate(Context context, int resource, ViewGroup root)
        {
            return LayoutInflater.From(context).Inflate(resource, root);
        }

        /// <summary>Called once the inflater has created this view and its children.</summary>
        protected internal virtual void OnFinishInflate()
        {
        }

        protected internal virtual void OnAttachedToWindow()
        {
        }

        protected internal virtual void OnDetachedFromWindow()
        {
        }

        /// <summary>The token of the window the view is in: its activity's window (an object the keyboard manager takes).</summary>
        public IBinder WindowToken
        {
            get { return RootView.Parent as IBinder; }
        }

        static int nextGeneratedId = 1;

        /// <summary>An id for a view made in code, below the range of the app's own ids.</summary>
        public static int GenerateViewId()
        {
            return System.Threading.Interlocked.Increment(ref nextGeneratedId);
        }

        // ---- events ----

        /// <summary>
        /// As in Xamarin, adding a Click handler sets the view's click listener to one that raises Click
        /// (replacing a listener set before), and SetOnClickListener replaces it in turn.
        /// </summary>
        public event EventHandler Click
        {
            add
            {
                if (!(clickListener is ClickEvents))
                {
                    SetOnClickListener(new ClickEvents());
                }
                ((ClickEvents)clickListener).Handlers += value;
            }
            remove
            {
                if (clickListener is ClickEvents events)
                {
                    events.Handlers -= value;
                }
            }
        }

        sealed class ClickEvents : Java.Lang.Object, IOnClickListener
        {
            public EventHandler Handlers;

            public void OnClick(View v)
            {
                Handlers?.Invoke(v, EventArgs.Empty);
            }
        }

        public event EventHandler<LongClickEventArgs> LongClick
        {
            add
            {
                if (!(longClickListener is LongClickEvents))
                {
                    SetOnLongClickListener(new LongClickEvents());
                }
                ((LongClickEvents)longClickListener).Handlers += value;
            }
            remove
            {
                if (longClickListener is LongClickEvents events)
                {
                    events.Handlers -= value;
                }
            }
        }

        sealed class LongClickEvents : Java.Lang.Object, IOnLongClickListener
        {
            public EventHandler<LongClickEventArgs> Handlers;

            public bool OnLongClick(View v)
            {
                var args = new LongClickEventArgs(true);
                Handlers?.Invoke(v, args);
                return args.Handled;
            }
        }

        public event EventHandler<TouchEventArgs> Touch;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public void SetOnClickListener(IOnClickListener l)
        {
            clickListener = l;
            Clickable = true;
        }

        public void SetOnLongClickListener(IOnLongClickListener l)
        {
            longClickListener = l;
            LongClickable = true;
        }

        public void SetOnTouchListener(IOnTouchListener l)
        {
            touchListener = l;
        }

        public bool HasOnClickListeners
        {
            get { return clickListener != null; }
        }

        /// <summary>Raises the click: the click listener (and so the Click handlers). True when there is one.</summary>
        public virtual bool PerformClick()
        {
            if (clickListener == null)
            {
                return false;
            }
            clickListener.OnClick(this);
            return true;
        }

        public virtual bool PerformLongClick()
        {
            return longClickListener != null && longClickListener.OnLongClick(this);
        }

        /// <summary>Hands a touch to the listener, the Touch handlers, then OnTouchEvent.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (touchListener != null && Enabled && touchListener.OnTouch(this, e))
            {
                return true;
            }
            if (Touch != null && Enabled)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled)
                {
                    return true;
                }
            }
            return OnTouchEvent(e);
        }

        /// <summary>A tap (up) on an enabled clickable view performs the click.</summary>
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            // A disabled clickable view returns false here, whereas Android's disabled clickable
            // view still consumes the touch and returns true.
            if (!Enabled || !(Clickable || HasOnClickListeners))
            {
                return false;
            }
            // The click fires on any up, with no pressed state, bounds check or long-press timing
            // as Android has. A long click never comes from touch in this stub.
            if (e.Action == MotionEventActions.Up)
            {
                PerformClick();
            }
            return true;
        }

        public bool IsFocused
        {
            get { return focused; }
        }

        public virtual bool HasFocus
        {
            get { return focused; }
        }

        /// <summary>
        /// Focusable, visibility and enabled are not checked and the result is always true, unlike
        /// Android, which refuses focus to a view that cannot take it and returns false.
        /// </summary>
        public bool RequestFocus()
        {
            if (focused)
            {
                return true;
            }
            (RootView.FindFocus())?.ClearFocus();
            focused = true;
            OnFocusChanged(true);
            return true;
        }

        public void ClearFocus()
        {
            if (focused)
            {
                focused = false;
                OnFocusChanged(false);
            }
        }

        protected virtual void OnFocusChanged(bool gainFocus)
        {
            FocusChange?.Invoke(this, new FocusChangeEventArgs(gainFocus));
        }

        public virtual View FindFocus()
        {
            return focused ? this : null;
        }

        // ---- posting to the UI thread ----

        public bool Post(Action action)
        {
            // Goes straight to a shared main-looper handler whether or not the view is attached.
            // Android holds such an action until the view is attached.
            return UiHandler.Post(action);
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            return UiHandler.PostDelayed(action, delayMillis);
        }

        public bool RemoveCallbacks(Action action)
        {
            UiHandler.RemoveCallbacks(action);
            return true;
        }

        /// <summary>For the host: the text the view shows, or null for a view without text.</summary>
        public virtual string HostText
        {
            get { return null; }
        }
    }
}
