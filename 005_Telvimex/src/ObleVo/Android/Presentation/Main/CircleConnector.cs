/*
 * Custom view that draws faint dashed vertical lines joining a list of other views, each line
 * running from the bottom of one view to the top of the next. SetCirclesToConnect stores the list
 * and asks for a redraw. Draw then builds every segment in one column, found by walking up each
 * view's parents until it reaches this connector's own parent. All constructors create the same
 * paint, so the drawing looks the same however the view is inflated.
 */
namespace Telvimex.ObleVo.Android.Presentation.Main
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::Android.Content;
    using global::Android.Graphics;
    using global::Android.Runtime;
    using global::Android.Util;
    using global::Android.Views;

    [Register("telvimex.oblevo.android.presentation.main.CircleConnector")]
    public class CircleConnector : View
    {
        /// <summary>
        /// Built once per instance by CreatePaint and reused on every draw.
        /// </summary>
        private readonly Paint _linePaint;
        /// <summary>
        /// Null until SetCirclesToConnect is called. Draw does nothing while it holds fewer than
        /// two views.
        /// </summary>
        private List<View> _circles;

        /// <summary>
        /// Constructor the Android runtime uses when it wraps an existing Java object. Like the
        /// others, it only adds the paint.
        /// </summary>
        public CircleConnector(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            _linePaint = CreatePaint();
        }

        public CircleConnector(Context context)
            : base(context)
        {
            _linePaint = CreatePaint();
        }

        public CircleConnector(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            _linePaint = CreatePaint();
        }

        public CircleConnector(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            _linePaint = CreatePaint();
        }

        public CircleConnector(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            _linePaint = CreatePaint();
        }

        public void SetCirclesToConnect(IEnumerable<View> circles)
        {
            // Copies the sequence into a list, so later changes to the caller's enumerable are not
            // drawn. Invalidate then schedules a new Draw.
            _circles = circles.ToList();
            Invalidate();
        }

        public override void Draw(Canvas canvas)
        {
            // With fewer than two views there is no gap to join.
            if (_circles == null || _circles.Count < 2)
            {
                return;
            }

            var lines = new Path();

            // Every segment shares one x, the horizontal centre of the first view. For example,
            // relative left 40 and width 20 give x = 50.
            var lineX = this.GetRelativeLeft(_circles[0]) + (_circles[0].Width / 2f);

            for (var i = 1; i < _circles.Count; i++)
            {
                var previousCircle = _circles[i - 1];
                var circle = _circles[i];

                // Each segment starts at the bottom edge of the previous view and ends at the top
                // edge of the current one.
                lines.MoveTo(lineX, this.GetRelativeTop(previousCircle) + previousCircle.Height);
                lines.LineTo(lineX, this.GetRelativeTop(circle));
            }

            canvas.DrawPath(lines, _linePaint);
        }

        /// <summary>
        /// Recursively adds each Top offset until it reaches a view whose parent is this
        /// connector's parent. For example, a circle at Top 10 inside a container at Top 100 gives
        /// 110. The view must sit somewhere below that shared parent.
        /// </summary>
        private int GetRelativeTop(View view)
        {
            if (view.Parent == Parent)
            {
                return view.Top;
            }

            return view.Top + this.GetRelativeTop(view.Parent as View);
        }

        /// <summary>
        /// Same walk as GetRelativeTop, but it sums Left offsets.
        /// </summary>
        private int GetRelativeLeft(View view)
        {
            if (view.Parent == Parent)
            {
                return view.Left;
            }

            return view.Left + this.GetRelativeLeft(view.Parent as View);
        }

        private Paint CreatePaint()
        {
            var paint = new Paint();
            // Alpha 102 out of 255 gives white at 40% opacity.
            paint.SetARGB(102, 255, 255, 255);
            paint.AntiAlias = true;
            paint.SetStyle(Paint.Style.Stroke);
            // Stroke width is 1 dp, converted to pixels for this display.
            paint.StrokeWidth = TypedValue.ApplyDimension(ComplexUnitType.Dip, 1, this.Resources.DisplayMetrics);
            // Dash pattern of 1 dp drawn, 1 dp gap, starting at phase 0.
            paint.SetPathEffect(new DashPathEffect(new[] { TypedValue.ApplyDimension(ComplexUnitType.Dip, 1, this.Resources.DisplayMetrics), TypedValue.ApplyDimension(ComplexUnitType.Dip, 1, this.Resources.DisplayMetrics) }, 0));
            return paint;
        }
    }
}
