// Stand-in for android.media.RingtoneManager and Ringtone: the phone's tones are the three system
// defaults (content://settings/system/…), each with its title; nothing is played.
using Android.Content;

namespace Android.Media
{
    public enum RingtoneType
    {
        Ringtone = 1,
        Notification = 2,
        Alarm = 4,
        All = 7,
    }

    public class RingtoneManager : Java.Lang.Object
    {
        public const string ExtraRingtonePickedUri = "android.intent.extra.ringtone.PICKED_URI";

        /// <summary>As on Android, the default for several types is the ringtone's.</summary>
        public static Android.Net.Uri GetDefaultUri(RingtoneType type)
        {
            switch (type)
            {
                case RingtoneType.Notification:
                    return Android.Net.Uri.Parse("content://settings/system/notification_sound");
                case RingtoneType.Alarm:
                    return Android.Net.Uri.Parse("content://settings/system/alarm_alert");
                default:
                    return Android.Net.Uri.Parse("content://settings/system/ringtone");
            }
        }

        public static Ringtone GetRingtone(Context context, Android.Net.Uri ringtoneUri)
        {
            return ringtoneUri == null ? null : new Ringtone(ringtoneUri);
        }
    }

    public class Ringtone : Java.Lang.Object
    {
        readonly Android.Net.Uri uri;

        internal Ringtone(Android.Net.Uri uri)
        {
            this.uri = uri;
        }

        /// <summary>The tone's title: the system defaults by their kind, another tone by the last part of its URI.</summary>
        public string GetTitle(Context context)
        {
            switch (uri.ToString())
            {
                case "content://settings/system/ringtone": return "Default ringtone";
                case "content://settings/system/notification_sound": return "Default notification sound";
                case "content://settings/system/alarm_alert": return "Default alarm sound";
            }
            return uri.LastPathSegment ?? uri.ToString();
        }
    }
}
