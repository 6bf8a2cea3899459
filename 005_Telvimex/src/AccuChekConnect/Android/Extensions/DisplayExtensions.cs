/*
 * Converts density-independent sizes to pixels using the display's scale factors.
 */
using Android.Util;

namespace Telvimex.AccuChekConnect.Android.Extensions
{
    public static class DisplayExtensions
    {
        public static float ToPixels(this DisplayMetrics displayMetrics, float desiredDp)
        {
            // With Density 2.0, 16 dp gives 32 px.
            return displayMetrics.Density * desiredDp;
        }

        public static float ToTextSize(this DisplayMetrics displayMetrics, float desiredSp)
        {
            // ScaledDensity also reflects the user's font-size setting, so text grows with it.
            return displayMetrics.ScaledDensity * desiredSp;
        }
    }
}
