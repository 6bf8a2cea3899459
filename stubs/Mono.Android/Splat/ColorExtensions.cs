// Stand-in for Splat's Android colour extensions (Splat.ColorExtensions in Splat's Android build, which the
// net10 Splat package lacks): System.Drawing colours to and from Android.Graphics.Color.
using Android.Graphics;

namespace Splat
{
    public static class ColorExtensions
    {
        public static Color ToNative(this System.Drawing.Color value)
        {
            return new Color(value.R, value.G, value.B, value.A);
        }

        public static System.Drawing.Color FromNative(this Color value)
        {
            return System.Drawing.Color.FromArgb(value.A, value.R, value.G, value.B);
        }
    }
}
