using Android.App;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
	/// <summary>
	/// Helper for converting pixel values to measurements based on the current device.
	/// </summary>
    public static class PixelHelper
	{
        /// <summary>
        /// For example, 8 dp at density 2.0 gives 16 px.
        /// </summary>
        public static float PixelsFromDp(float dp)
        {
            return dp * global::Android.App.Application.Context.Resources.DisplayMetrics.Density;
        }
    }
}
