using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Telvimex.AccuChekConnect.Android.Platform;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Android.Presentation.Logbook
{
    /// <summary>
    /// Loads a logbook row's photo off the UI thread and shows it when done, unless the load was
    /// cancelled because the row moved on to another entry.
    /// </summary>
    public class LoadPicture : AsyncTask
    {
        private readonly Picture _picture;
        private readonly ImageView _imageView;
        private readonly Context _context;

        public LoadPicture(Picture picture, ImageView imageView, Context context)
        {
            _picture = picture;
            _imageView = imageView;
            _context = context;
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] native_parms)
        {
            return PictureHelper.GetSmallThumbnail(_picture, _context);
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            if (!IsCancelled)
            {
                _imageView.SetImageBitmap(result as Bitmap);
            }
        }
    }
}
