/*
 * Translates a BgRange into a colour resource id for text, or into a small image shown in an
 * ImageView. Low and Hypo share the low colour and the same image, and High has its own of each.
 * None is coloured like InRange but hides the image.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Views;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    /// <summary>
    /// Helper for handling translations of bg values to colors or images.
    /// </summary>
    public static class BgRangeDisplayHelper
    {
        /// <summary>
        /// Unset is shown in the in-range colour, hypo in the low colour.
        /// </summary>
        public static int TranslateBgRangeToColor(BgRange range)
        {
            // Stays 0 for any range none of the branches below match, so callers then get 0
            // instead of a colour id.
            var textColorID = 0;
            if (range.Equals(BgRange.InRange) || range.Equals(BgRange.None))
            {
                textColorID = Resource.Color.BgInRangeTextColor;
            }
            else if (range.Equals(BgRange.Low) || range.Equals(BgRange.Hypo))
            {
                textColorID = Resource.Color.BgLowTextColor;
            }
            else if (range.Equals(BgRange.High))
            {
                textColorID = Resource.Color.BgHighTextColor;
            }
            return textColorID;
        }

        public static void SetSmallBgImage(ImageView dot, BgRange range)
        {
            if (range.Equals(BgRange.Low) || range.Equals(BgRange.Hypo))
            {
                dot.Visibility = ViewStates.Visible;
                dot.SetImageResource(Resource.Drawable.ic_bgHypoSmall);
            }
            else if (range.Equals(BgRange.InRange))
            {
                dot.Visibility = ViewStates.Visible;
                dot.SetImageResource(Resource.Drawable.ic_bgInRangeSmall);
            }
            else if (range.Equals(BgRange.High))
            {
                dot.Visibility = ViewStates.Visible;
                dot.SetImageResource(Resource.Drawable.ic_bgHyperSmall);
            }
            else
            {
                // Invisible, not Gone, so the dot keeps the space it takes in the layout while
                // showing nothing.
                dot.Visibility = ViewStates.Invisible;
            }
        }
    }
}
