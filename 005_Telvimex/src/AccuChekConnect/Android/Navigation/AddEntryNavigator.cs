/*
 * Launches the add-entry screens: camera capture, an image picker, picture tagging and picture
 * details. It also creates the URI a captured photo is written to. Each result-returning launch
 * goes through the inherited StartActivityWithResult with its own request code, so the receiving
 * activity can tell which screen replied. GetUriForPicture produces the URI that a caller then
 * hands to StartCamera or StartCameraWithTagging. How that URI is made depends on the Android
 * version.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Provider;
using Telvimex.AccuChekConnect.Android.Presentation;
using Telvimex.AccuChekConnect.Android.Presentation.AddEntry;
using Telvimex.AccuChekConnect.Core;
using static Telvimex.AccuChekConnect.Core.DomainModel.Picture;
using Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels;
using File = Java.IO.File;
using Environment = Android.OS.Environment;
using ContentValues = Android.Content.ContentValues;

namespace Telvimex.AccuChekConnect.Android.Navigation
{
    public class AddEntryNavigator : NavigatorBase, IAddEntryNavigator
    {
        /// <summary>
        /// Kept separately from the base class so GetUriForPicture can reach the current activity's
        /// context and content resolver.
        /// </summary>
        private readonly IActivityTracker _activityTracker;

        public AddEntryNavigator(IActivityTracker activityTracker, IHomeNavigationHelper homeNavigationHelper) : base(activityTracker, homeNavigationHelper)
        {
            _activityTracker = activityTracker;
        }

        public void StartCamera(global::Android.Net.Uri pictureFileUri)
        {
            var intent = CreateCameraIntent(pictureFileUri);

            StartActivityWithResult(intent, false, null, 42, null);
        }

        /// <summary>
        /// Builds the same capture intent as StartCamera. Only the request code differs, so the
        /// result handler can take a different path for this capture.
        /// </summary>
        public void StartCameraWithTagging(global::Android.Net.Uri pictureFileUri)
        {
            var intent = CreateCameraIntent(pictureFileUri);

            StartActivityWithResult(intent, false, null, 43, null);
        }

        private Intent CreateCameraIntent(global::Android.Net.Uri pictureFileUri)
        {
            // The camera app writes the full image to the URI given as ExtraOutput rather than
            // returning it in the result.
            Intent intent = new Intent(MediaStore.ActionImageCapture);

            intent.PutExtra(MediaStore.ExtraOutput, pictureFileUri);

            return intent;
        }

        public void StartGallery()
        {
            // Uses the system document picker limited to openable image documents, so the chosen
            // URI can be opened as a stream.
            Intent intent = new Intent(Intent.ActionOpenDocument);
            intent.AddCategory(Intent.CategoryOpenable);
            intent.SetType("image/*");

            StartActivityWithResult(intent, false, null, 45, null);
        }

        public global::Android.Net.Uri GetUriForPicture()
        {
            // The file name is the current millisecond count followed by .jpg, so two captures
            // within the same millisecond get the same name.
            var name = DateTimeWrapper.Now.TimeInMillisSinceJan1970 + ".jpg";

            // API level 29 and above go through a MediaStore insert; older versions create a real
            // file in app-specific external storage.
            if ((int)Build.VERSION.SdkInt >= 29)
            {
                var path = MediaStore.Images.Media.GetContentUri("external_primary");
                ContentValues values = new ContentValues();
                values.Put(MediaStore.Images.ImageColumns.BucketDisplayName, name);
                // Inserting the row allocates a content URI in the primary external image
                // collection. That URI is returned for the camera to write into.
                return _activityTracker.CurrentActivity.Context.ContentResolver.Insert(path, values);
            }
            else
            {
                var doc = _activityTracker.CurrentActivity.Context.GetExternalFilesDir(null);
                var baseDir = new File(doc.Path);
                var fileDir = new File(baseDir, "acconnect");
                var subDir = new File(fileDir, "Images");
                var pictureFileUri = new File(subDir, name);
                // Parent directories must exist before CreateNewFile, which does not create them.
                // The file is created empty here so the camera has a target.
                pictureFileUri.ParentFile.Mkdirs();
                pictureFileUri.CreateNewFile();
               
                return global::Android.Net.Uri.FromFile(pictureFileUri);
            }
        }

        public void ViewPhoto(AddEntryNavigatorPictureData image)
        {
            StartActivity<PictureDetailsActivity>(data: image);
        }

        public void TagPicture(string pictureUri, UriRefreshType uriRefreshType, DataEntryMode mode, IEnumerable<PictureType> pictureTypesInUse, IActivity fromActivity)
        {
            var intent = new Intent(Context, typeof(PictureTaggingActivity));
            intent.PutExtra("entry_picture_uri", pictureUri);
            intent.PutExtra("entry_picture_refresh_type", uriRefreshType.ToString());
            // Picture types are sent as a list of their enum names, because an intent extra cannot
            // carry the enum values directly.
            intent.PutStringArrayListExtra("picture_types_in_use", pictureTypesInUse.Select(pt => pt.ToString()).ToList());

            // The mode and the calling activity are passed through to the base navigator along
            // with the request code.
            StartActivityWithResult(intent, false, mode, 44, fromActivity);
        }
    }
}
