// Stand-in for android.graphics.Rect, RectF, Point, PointF and Path: plain geometry values; a path keeps
// the points it was given.
using System.Collections.Generic;

namespace Android.Graphics
{
    public class Rect : Java.Lang.Object
    {
        public Rect()
        {
        }

        public Rect(int left, int top, int right, int bottom)
        {
            Set(left, top, right, bottom);
        }

        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public int Width() { return Right - Left; }

        public int Height() { return Bottom - Top; }

        /// <summary>
        /// Division here rounds toward zero, so left -3 and right 0 give -1; Android shifts right
        /// instead, which gives -2.
        /// </summary>
        public int CenterX() { return (Left + Right) / 2; }

        public int CenterY() { return (Top + Bottom) / 2; }

        public void Set(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public bool Contains(int x, int y)
        {
            return Left < Right && Top < Bottom && x >= Left && x < Right && y >= Top && y < Bottom;
        }
    }

    public class RectF : Java.Lang.Object
    {
        public RectF()
        {
        }

        public RectF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public RectF(Rect r)
            : this(r.Left, r.Top, r.Right, r.Bottom)
        {
        }

        public float Left;
        public float Top;
        public float Right;
        public float Bottom;

        public void Set(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public float Width() { return Right - Left; }

        public float Height() { return Bottom - Top; }

        public float CenterX() { return (Left + Right) / 2; }

        public float CenterY() { return (Top + Bottom) / 2; }

        public bool Contains(float x, float y)
        {
            return Left < Right && Top < Bottom && x >= Left && x < Right && y >= Top && y < Bottom;
        }
    }

    public class Point : Java.Lang.Object
    {
        public Point()
        {
        }

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X;
        public int Y;
    }

    public class PointF : Java.Lang.Object
    {
        public PointF()
        {
        }

        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X;
        public float Y;
    }

    public class Path : Java.Lang.Object
    {
        readonly List<PointF> points = new List<PointF>();

        public IList<PointF> Points
        {
            get { return points; }
        }

        public void MoveTo(float x, float y)
        {
            points.Add(new PointF(x, y));
        }

        public void LineTo(float x, float y)
        {
            points.Add(new PointF(x, y));
        }

        /// <summary>
        /// This stub adds nothing, unlike Android, which ends the contour with a line back to its
        /// first point.
        /// </summary>
        public void Close()
        {
        }

        public void Reset()
        {
            points.Clear();
        }
    }
}
