// Stand-in for android.graphics.Canvas: a canvas of a size that records nothing (nothing is rendered).
namespace Android.Graphics
{
    public class Canvas : Java.Lang.Object
    {
        public Canvas()
        {
        }

        public Canvas(Bitmap bitmap)
        {
            Width = bitmap.Width;
            Height = bitmap.Height;
        }

        /// <summary>Host hook: a canvas of a size, for drawing a view or drawable.</summary>
        public Canvas(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }

        public int Save() { return 1; }
        public void Restore() { }
        public void Translate(float dx, float dy) { }
        public void Scale(float sx, float sy) { }
        public void Rotate(float degrees) { }
        public bool ClipRect(Rect rect) { return true; }
        public bool ClipRect(RectF rect) { return true; }
        public void DrawColor(Color color) { }
        public void DrawRect(Rect r, Paint paint) { }
        public void DrawRect(RectF rect, Paint paint) { }
        public void DrawRect(float left, float top, float right, float bottom, Paint paint) { }
        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint) { }
        public void DrawCircle(float cx, float cy, float radius, Paint paint) { }
        public void DrawOval(RectF oval, Paint paint) { }
        public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) { }
        public void DrawLines(float[] pts, Paint paint) { }
        public void DrawPath(Path path, Paint paint) { }
        public void DrawText(string text, float x, float y, Paint paint) { }
        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) { }
        public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint) { }
        public void DrawBitmap(Bitmap bitmap, Rect src, RectF dst, Paint paint) { }
    }
}
