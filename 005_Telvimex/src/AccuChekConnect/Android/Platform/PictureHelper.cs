/*
 * Loads images referenced by a Picture's content URI and turns them into scaled bitmaps or
 * compressed bytes. GetPicture opens the URI twice, first to read only the dimensions and then to
 * decode a downsampled bitmap. GetThumbnail can crop that bitmap to a centered square before
 * scaling it to a fixed width. GetPictureInBytes compresses a 1000-wide thumbnail as PNG or JPEG,
 * chosen by the path's extension. Failures while loading or transforming are logged and replaced
 * by a bundled error image scaled the same way, so callers normally get a bitmap rather than an
 * exception.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Net;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Platform;
using Telvimex.AccuChekConnect.Core.Web;
using Telvimex.Logging;
using IOPath = System.IO.Path;
using Uri = Android.Net.Uri;

namespace Telvimex.AccuChekConnect.Android.Platform
{
    using System.IO;

    public class PictureHelper : IPictureHelper
    {
        /// <summary>
        /// The application context taken from the injected wrapper, used by the interface method.
        /// </summary>
        private readonly Context _context;

        public PictureHelper(ApplicationContext context)
        {
            _context = context.AppContext;
        }

        byte[] IPictureHelper.GetPictureInBytes(Picture picture)
        {
            return GetPictureInBytes(picture, _context);
        }

        public static byte[] GetPictureInBytes(Picture picture, Context context)
        {
            // Width 1000 with the aspect ratio kept and no cropping; the result is compressed at
            // quality 100, which JPEG uses and PNG ignores.
            var drawable = GetThumbnail(1000, picture, context, true, false);

            using (var stream = new MemoryStream())
            {
                drawable.Compress(GetCompressFormat(picture, context), 100, stream);
                return stream.ToArray();
            }
        }

        public static Bitmap GetPicture(Picture picture, Context context)
        {
            var resolver = context.ContentResolver;

            try
            {
                // The persistable permission is taken before reading; if that throws, the catch
                // below returns the error image.
                var uri = Uri.Parse(picture.PicturePath);
                if (picture.PicturePathRefreshType == Picture.UriRefreshType.PersistablePermission)
                {
                    context.ContentResolver.TakePersistableUriPermission(uri, ActivityFlags.GrantReadUriPermission);
                }

                // First decode with inJustDecodeBounds=true to check dimensions
                var bfo = new BitmapFactory.Options { InJustDecodeBounds = true };
                // This first decode only fills OutWidth and OutHeight and returns no pixels; the
                // using statement disposes whatever the call returns.
                using (var boundsStream = resolver.OpenInputStream(uri))
                using (BitmapFactory.DecodeStream(boundsStream, null, bfo))
                {
                    // Calculate inSampleSize
                    const int maxSize = 500;
                    // Both limits are 500, so the sample size is based on the image's larger
                    // reduction ratio against a 500 by 500 box.
                    bfo.InSampleSize = CalculateInSampleSize(bfo, maxSize, maxSize);

                    // Decode bitmap with inSampleSize set
                    bfo.InJustDecodeBounds = false;

                    // fetch, decode, and return the modified bitmap
                    using (var pictureStream = resolver.OpenInputStream(uri))
                    {
                        // The stream has to be reopened because the bounds pass consumed the first
                        // one.
                        return BitmapFactory.DecodeStream(pictureStream, null, bfo);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log<PictureHelper>("Failure while loading image: " + picture.PicturePath, e);
                // The error image is 500 wide with its aspect ratio kept.
                return GetErrorImage(500, true, context.Resources);
            }
        }

        public static Bitmap GetSmallThumbnail(Picture picture, Context context)
        {
            // 100 wide without keeping the aspect ratio, so the result is a 100 by 100 square
            // whatever the source shape.
            return GetThumbnail(100, picture, context, false, false);
        }

        public static Bitmap GetDetailThumbnail(Picture picture, Context context)
        {
            // 250 wide with the source aspect ratio kept.
            return GetThumbnail(250, picture, context, true, false);
        }

        /// <summary>
        /// Unlike GetPicture, a failure to take the persistable permission here is only logged and
        /// the format is still chosen.
        /// </summary>
        private static Bitmap.CompressFormat GetCompressFormat(Picture picture, Context context)
        {
            var uri = picture.PicturePath;

            if (picture.PicturePathRefreshType == Picture.UriRefreshType.PersistablePermission)
            {
                try
                {
                    context.ContentResolver.TakePersistableUriPermission(Uri.Parse(picture.PicturePath), ActivityFlags.GrantReadUriPermission);
                }
                catch (Exception e)
                {
                    Logger.Log<PictureHelper>("Failure while taking permission for image: " + picture.PicturePath, e);
                }
            }

            // The extension comes from the URI string passed through Path.GetFullPath; if the path
            // is null or that call fails, the extension is empty.
            return WebUtilities.IsPNG(IOPath.GetExtension(GetFilePathForUri(uri))) ? Bitmap.CompressFormat.Png : Bitmap.CompressFormat.Jpeg;
        }

        /// <summary>
        /// Loads through GetPicture, so its downsampling and error image apply first; then it crops
        /// and scales, and any failure there returns an error image of the requested size.
        /// </summary>
        public static Bitmap GetThumbnail(int size, Picture picture, Context context, bool keepAspectRatio, bool cropCenterAsSquare)
        {
            try
            {
                var thumbnail = GetPicture(picture, context);

                if (cropCenterAsSquare)
                {
                    // Only landscape bitmaps are cropped: for 800 by 600 the difference of 200
                    // gives an offset of 100 and a 600 by 600 center crop, while portrait and
                    // square bitmaps pass through.
                    var difference = thumbnail.Width - thumbnail.Height;
                    if (difference > 0)
                    {
                        var offset = difference / 2;
                        thumbnail = Bitmap.CreateBitmap(thumbnail, offset, 0, thumbnail.Width - difference, thumbnail.Height);
                    }
                }

                thumbnail = ScaleImage(thumbnail, size, keepAspectRatio);
                return thumbnail;
            }
            catch (Exception e)
            {
                Logger.Log<PictureHelper>("Failure while transforming image: " + picture.PicturePath, e);
                return GetErrorImage(size, keepAspectRatio, context.Resources);
            }
        }

        /// <summary>
        /// Returns 1 unless either dimension exceeds its target; otherwise it returns the smaller
        /// of the rounded height and width ratios. For example, 2000 by 1500 against 500 by 500
        /// gives a width ratio of 4 and a height ratio of 3, so 3; 600 by 400 gives round(1.2) and
        /// round(0.8), both 1, so 1.
        /// </summary>
        public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            var photoHeight = options.OutHeight;
            var photoWidth = options.OutWidth;

            var inSampleSize = 1;
            if (photoHeight > reqHeight || photoWidth > reqWidth)
            {
                var heightRatio = (int)Math.Round((float)photoHeight / (float)reqHeight);
                var widthRatio = (int)Math.Round((float)photoWidth / (float)reqWidth);

                inSampleSize = heightRatio < widthRatio ? heightRatio : widthRatio;
            }
            return inSampleSize;
        }

        /// <summary>
        /// Sets the width to size, and the height to size times height over width when
        /// keepAspectRatio is set, otherwise to size; for example, 1000 by 500 at size 250 becomes
        /// 250 by 125, with filtering on.
        /// </summary>
        private static Bitmap ScaleImage(Bitmap original, int size, bool keepAspectRatio)
        {
            float ratio = 1;

            var to = size;
            const bool filter = true;

            if (keepAspectRatio)
            {
                float width = original.Width;
                ratio = original.Height / width;
            }

            var bm = Bitmap.CreateScaledBitmap(original, to, (int) (to * ratio), filter);

            return bm;
        }

        private static Bitmap GetErrorImage(int size, bool keepAspectRatio, Resources res)
        {
            // Decodes a bundled drawable by its numeric resource id and scales it like a loaded
            // picture.
            return ScaleImage(BitmapFactory.DecodeResource(res, 2131099820), size, keepAspectRatio);
        }

        /// <summary>
        /// Returns an empty string for a null URI, or when Path.GetFullPath throws, in which case
        /// the failure is also logged.
        /// </summary>
        private static string GetFilePathForUri(string uri)
        {
            var path = String.Empty;

            if (uri != null)
            {
                try
                {
                    path = IOPath.GetFullPath(uri);
                }
                catch (Exception)
                {
                    Logger.Log<PictureHelper>("Failed to get the file path for the EntryPicture for URI: " + uri);
                    path = String.Empty;
                }
            }

            return path;
        }
    }
}
