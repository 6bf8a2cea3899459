// Stand-in for android.provider.MediaStore: the camera intent's names and the media collections' URIs
// (rows inserted into them through the ContentResolver stand for files in the app's data folder).
namespace Android.Provider
{
    public sealed class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
        public const string Authority = "media";

        public sealed class Audio
        {
            public sealed class Media
            {
                public static Android.Net.Uri GetContentUri(string volumeName)
                {
                    return Android.Net.Uri.Parse("content://" + Authority + "/" + volumeName + "/audio/media");
                }
            }
        }

        public sealed class Images
        {
            public sealed class Media
            {
                public static Android.Net.Uri GetContentUri(string volumeName)
                {
                    return Android.Net.Uri.Parse("content://" + Authority + "/" + volumeName + "/images/media");
                }
            }

            public static class ImageColumns
            {
                public const string BucketDisplayName = "bucket_display_name";
                public const string DisplayName = "_display_name";
            }
        }
    }
}
