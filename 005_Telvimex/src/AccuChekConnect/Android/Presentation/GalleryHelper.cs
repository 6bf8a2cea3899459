/*
 * Fills a LinearLayout with one thumbnail ImageView for each picture that passes the filter, in
 * list order, after removing the views it held. Each view is sized to its thumbnail bitmap and
 * passes taps and long presses to the callbacks with its own picture.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Telvimex.AccuChekConnect.Android.Platform;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    /// <summary>
    /// Android implementation to load Pictures.
    /// </summary>
	public static class GalleryHelper
	{
        public static void LoadPictures(Context context, LinearLayout gallery, IReadOnlyList<Picture> pictures, System.Func<Picture, bool> pictureFilter,
                                        System.Action<Picture> pictureSelectedCallback, System.Action<Picture> pictureLongPressedCallback)
        {
            // Clearing first means a repeated call replaces the gallery contents instead of
            // appending to them.
            gallery.RemoveAllViews();

            pictures.Where(pictureFilter).ToList().ForEach(picture =>
            {
                Bitmap bitmap = PictureHelper.GetSmallThumbnail(picture, context);
                var imageview = new ImageView(context);
                imageview.SetImageBitmap(bitmap);
                imageview.LayoutParameters = new LinearLayout.LayoutParams(bitmap.Width, bitmap.Height);
                imageview.SetPadding(5, 5, 5, 5);
                imageview.SetScaleType(ImageView.ScaleType.CenterCrop);
                imageview.SetBackgroundColor(Color.Transparent);
                // Each lambda captures its own picture, so every view reports the picture it
                // shows.
                imageview.Click += (_, __) => pictureSelectedCallback(picture);
                imageview.LongClick += (_, __) => pictureLongPressedCallback(picture);
                gallery.AddView(imageview);                
            });
        }
	}
}
