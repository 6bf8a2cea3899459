using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Telvimex.AccuChekConnect.Android.JavaHelpers
{
    /// <summary>
    /// Reads drawables and colours from the resources with no theme applied.
    /// </summary>
    public static class ResourcesHelper
    {
        public static Drawable GetDrawable(int id, Resources resources)
        {
            return resources.GetDrawable(id, null);
        }

        public static Color GetColor(int id, Resources resources)
        {
            return new Color(resources.GetColor(id, null));
        }
    }
}
