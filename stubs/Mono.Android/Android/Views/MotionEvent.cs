// Stand-in for android.view.MotionEvent, ViewConfiguration, GestureDetector and ScaleGestureDetector: touch
// events the host makes (a tap, a swipe, a pinch) and the detectors that turn them into flings and scales.
using System;
using Android.Content;

namespace Android.Views
{
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Outside = 4,
        PointerDown = 5,
        PointerUp = 6,
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        readonly float[] xs;
        readonly float[] ys;

        MotionEvent(long downTime, long eventTime, MotionEventActions action, float[] xs, float[] ys)
        {
            DownTime = downTime;
            EventTime = eventTime;
            Action = action;
            this.xs = xs;
            this.ys = ys;
        }

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            return new MotionEvent(downTime, eventTime, action, new[] { x }, new[] { y });
        }

        /// <summary>Host hook: an event with several pointers (for a pinch).</summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float[] xs, float[] ys)
        {
            return new MotionEvent(downTime, eventTime, action, xs, ys);
        }

        public MotionEventActions Action { get; }

        /// <summary>
        /// Action never carries a pointer index in its upper bits here, so this equals Action. In
        /// Android, Action for a pointer down or up also encodes the pointer index, and only
        /// ActionMasked strips it.
        /// </summary>
        public MotionEventActions ActionMasked
        {
            get { return Action; }
        }

        public long DownTime { get; }

        public long EventTime { get; }

        public int PointerCount
        {
            get { return xs.Length; }
        }

        public float GetX()
        {
            return xs[0];
        }

        public float GetY()
        {
            return ys[0];
        }

        public float GetX(int pointerIndex)
        {
            return xs[pointerIndex];
        }

        public float GetY(int pointerIndex)
        {
            return ys[pointerIndex];
        }

        /// <summary>
        /// RawX and RawY equal GetX and GetY in this stub, whereas in Android they are screen
        /// coordinates rather than coordinates relative to the view.
        /// </summary>
        public float RawX
        {
            get { return xs[0]; }
        }

        public float RawY
        {
            get { return ys[0]; }
        }

        public void Recycle()
        {
        }
    }

    /// <summary>The touch distances of a medium-density phone.</summary>
    public sealed class ViewConfiguration : Java.Lang.Object
    {
        static readonly ViewConfiguration instance = new ViewConfiguration();

        /// <summary>
        /// The context is ignored and the distances below are fixed pixel counts, unlike Android,
        /// which scales them to the display density.
        /// </summary>
        public static ViewConfiguration Get(Context context)
        {
            return instance;
        }

        public int ScaledTouchSlop
        {
            get { return 8; }
        }

        public int ScaledPagingTouchSlop
        {
            get { return 16; }
        }

        public int ScaledMinimumFlingVelocity
        {
            get { return 50; }
        }
    }

    public class GestureDetector : Java.Lang.Object
    {
        public interface IOnGestureListener
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
        {
            public virtual bool OnDown(MotionEvent e) { return false; }
            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) { return false; }
            public virtual void OnLongPress(MotionEvent e) { }
            public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) { return false; }
            public virtual void OnShowPress(MotionEvent e) { }
            public virtual bool OnSingleTapUp(MotionEvent e) { return false; }
        }

        readonly IOnGestureListener listener;
        MotionEvent down;
        MotionEvent last;

        public GestureDetector(Context context, IOnGestureListener listener)
        {
            this.listener = listener;
        }

        /// <summary>Down, moves, up: a scroll on each move beyond the slop, a fling or a tap on the up.</summary>
        public bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    down = last = e;
                    return listener.OnDown(e);
                case MotionEventActions.Move:
                    if (down == null)
                    {
                        return false;
                    }
                    // OnScroll fires on every move after a down, whereas Android's detector waits
                    // until the pointer has passed the touch slop; OnLongPress and OnShowPress are
                    // never called in this stub.
                    var handled = listener.OnScroll(down, e, last.GetX() - e.GetX(), last.GetY() - e.GetY());
                    last = e;
                    return handled;
                case MotionEventActions.Up:
                    if (down == null)
                    {
                        return false;
                    }
                    var start = down;
                    down = null;
                    float dx = e.GetX() - start.GetX(), dy = e.GetY() - start.GetY();
                    if (Math.Abs(dx) <= ViewConfiguration.Get(null).ScaledTouchSlop && Math.Abs(dy) <= ViewConfiguration.Get(null).ScaledTouchSlop)
                    {
                        return listener.OnSingleTapUp(e);
                    }
                    // The fling velocity is the average from down to up in pixels per second (200
                    // px in 100 ms gives 2000), unlike Android's velocity tracked near the lift.
                    float seconds = Math.Max(1, e.EventTime - start.EventTime) / 1000f;
                    float vx = dx / seconds, vy = dy / seconds;
                    if (Math.Max(Math.Abs(vx), Math.Abs(vy)) > ViewConfiguration.Get(null).ScaledMinimumFlingVelocity)
                    {
                        return listener.OnFling(start, e, vx, vy);
                    }
                    return false;
                default:
                    down = null;
                    return false;
            }
        }
    }

    public class ScaleGestureDetector : Java.Lang.Object
    {
        public interface IOnScaleGestureListener
        {
            bool OnScale(ScaleGestureDetector detector);
            bool OnScaleBegin(ScaleGestureDetector detector);
            void OnScaleEnd(ScaleGestureDetector detector);
        }

        public class SimpleOnScaleGestureListener : Java.Lang.Object, IOnScaleGestureListener
        {
            public virtual bool OnScale(ScaleGestureDetector detector) { return false; }
            public virtual bool OnScaleBegin(ScaleGestureDetector detector) { return true; }
            public virtual void OnScaleEnd(ScaleGestureDetector detector) { }
        }

        readonly IOnScaleGestureListener listener;
        bool inProgress;
        float previousSpan;
        float currentSpan;

        public ScaleGestureDetector(Context context, IOnScaleGestureListener listener)
        {
            this.listener = listener;
        }

        public bool IsInProgress
        {
            get { return inProgress; }
        }

        /// <summary>The current span between the two pointers over the span at the last accepted scale.</summary>
        public float ScaleFactor
        {
            get { return previousSpan > 0 ? currentSpan / previousSpan : 1f; }
        }

        /// <summary>Two pointers down start a scale; each move with both changes the span; a pointer lifted ends it.</summary>
        public bool OnTouchEvent(MotionEvent e)
        {
            if (e.PointerCount < 2)
            {
                return End();
            }
            float dx = e.GetX(1) - e.GetX(0), dy = e.GetY(1) - e.GetY(0);
            float span = (float)Math.Sqrt(dx * dx + dy * dy);
            switch (e.Action)
            {
                case MotionEventActions.PointerDown:
                case MotionEventActions.Down:
                    previousSpan = currentSpan = span;
                    inProgress = listener.OnScaleBegin(this);
                    return true;
                case MotionEventActions.Move:
                    if (!inProgress)
                    {
                        return false;
                    }
                    currentSpan = span;
                    if (listener.OnScale(this))
                    {
                        previousSpan = currentSpan;
                    }
                    return true;
                default:
                    return End();
            }
        }

        bool End()
        {
            if (!inProgress)
            {
                return false;
            }
            inProgress = false;
            listener.OnScaleEnd(this);
            return true;
        }
    }
}
