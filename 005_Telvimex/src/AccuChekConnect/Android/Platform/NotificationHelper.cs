/*
 * Builds and posts local notifications on a single reminders channel and creates that channel on
 * Android 8.0 and later. SendNotification turns its optional arguments into NotificationCompat
 * builder settings, can cancel an earlier notification with the same tag and id, and posts through
 * the system NotificationManager. CreateNotificationChannels is called from
 * ApplicationProvider.OnCreate, so the channel exists before any reminder is posted.
 */
using Android.Content;
using Android.Media;
using Android.OS;
using AndroidX.Core.App;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Localization.App;
using Uri = System.Uri;

namespace Telvimex.AccuChekConnect.Android.Platform
{
    using global::Android.App;

    public static class NotificationHelper
    {
        /// <summary>
        /// Used by both the builder and the channel; the two must match, or on Android 8.0 and
        /// later the notifications have no channel to appear in.
        /// </summary>
        private const string NotificationChannelId = "ReminderNotifications";

        private static NotificationChannel _notificationChannel;
        private static NotificationManager _notificationManager;

        /// <summary>
        /// Only contentText is required: the title falls back to the short app name, while a null
        /// or blank ticker, a null when, a null sound and null intents leave those builder settings
        /// unset.
        /// </summary>
        public static void SendNotification(
            Context context,
            int notificationId,
            string contentText, 
            string contentTitle = null,
            int smallIcon = Resource.Drawable.ic_statusbar_alarm,
            NotificationDefaults defaults = NotificationDefaults.All,
            bool autoCancel = true,
            bool onlyAlertOnce = true,
            string ticker = null,
            DateTimeWrapper when = null,
            Uri sound = null,
            PendingIntent pendingIntent = null,
            PendingIntent deleteIntent = null,
            bool useBigTextStyle = false,
            string notificationTag = null,
            bool cancelPreviousNotification = false)
        {
            var builder = new NotificationCompat.Builder(
                    context,
                    NotificationChannelId)
                .SetContentText(contentText)
                .SetContentTitle(contentTitle ?? AppResources.ShortAppName)
                .SetSmallIcon(smallIcon)
                .SetDefaults((int)defaults)
                .SetAutoCancel(autoCancel)
                .SetOnlyAlertOnce(onlyAlertOnce);

            if (!string.IsNullOrWhiteSpace(ticker))
            {
                builder.SetTicker(ticker);
            }

            if (when != null)
            {
                // Passed as milliseconds since the Unix epoch, the unit the builder expects.
                builder.SetWhen(when.TimeInMillisSinceJan1970);
            }

            if (sound != null)
            {
                // From Android 8.0 the given sound is set directly; below that, the default
                // notification ringtone is used, and the given sound only if looking up that
                // default throws.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    builder.SetSound(sound.ToAndroid());
                }
                else
                {
                    try
                    {
                        builder.SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification));
                    }
                    catch (global::System.Exception)
                    {
                        builder.SetSound(sound.ToAndroid());
                    }
                }
            }

            if (pendingIntent != null)
            {
                builder.SetContentIntent(pendingIntent);
            }

            if (deleteIntent != null)
            {
                builder.SetDeleteIntent(deleteIntent);
            }

            // Big text style shows the full content text when expanded instead of a single
            // truncated line.
            if (useBigTextStyle)
            {
                builder.SetStyle(new NotificationCompat.BigTextStyle()
                    .BigText(contentText));
            }

            // Cancellation uses the same tag and id as the post below, so it removes the
            // notification this one replaces.
            if (cancelPreviousNotification)
            {
                CancelNotification(context, notificationTag, notificationId);
            }

            SendNotification(context, notificationTag, notificationId, builder.Build());
        }

        private static void CancelNotification(Context context, string tag, int notificationId)
        {
            // A null, empty or whitespace tag selects the id-only overload, so a notification
            // posted with a tag is cancelled only by that same tag and id.
            if (!string.IsNullOrWhiteSpace(tag))
            {
                GetNotificationManager(context).Cancel(tag, notificationId);
            }
            else
            {
                GetNotificationManager(context).Cancel(notificationId);
            }
        }

        private static void SendNotification(Context context, string tag, int notificationId, Notification notification)
        {
            // Tag handling mirrors CancelNotification, so both address the same notification.
            if (!string.IsNullOrWhiteSpace(tag))
            {
                GetNotificationManager(context).Notify(tag, notificationId, notification);
            }
            else
            {
                GetNotificationManager(context).Notify(notificationId, notification);
            }
        }

        private static NotificationManager GetNotificationManager(Context context)
        {
            return context.GetSystemService(Context.NotificationService) as NotificationManager;
        }

        public static void CreateNotificationChannels(Context context)
        {
            // Channels exist only from Android 8.0; on older versions this does nothing, and the
            // builder's channel id has no effect there.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                _notificationChannel = new NotificationChannel(
                    NotificationChannelId,
                    AppResources.Reminders,
                    NotificationImportance.High);
                _notificationChannel.Description = AppResources.Reminders;
                _notificationChannel.EnableVibration(true);
                _notificationChannel.Importance = NotificationImportance.High;

                _notificationManager =
                    (NotificationManager) context.GetSystemService(Context.NotificationService);
                // Creating a channel whose id already exists does not add a second one.
                _notificationManager.CreateNotificationChannel(_notificationChannel);
            }
        }
    }
}
