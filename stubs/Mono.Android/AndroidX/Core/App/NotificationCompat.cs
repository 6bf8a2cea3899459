// Stand-in for androidx.core.app.NotificationCompat: builds an Android.App.Notification.
using Android.App;
using Android.Content;

namespace AndroidX.Core.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public abstract class Style : Java.Lang.Object
        {
            internal abstract Notification.Style ToPlatform();
        }

        public class BigTextStyle : Style
        {
            readonly Notification.BigTextStyle style = new Notification.BigTextStyle();

            public BigTextStyle BigText(string cs)
            {
                style.BigText(cs);
                return this;
            }

            internal override Notification.Style ToPlatform()
            {
                return style;
            }
        }

        public class Builder : Java.Lang.Object
        {
            readonly Notification.Builder builder;

            public Builder(Context context, string channelId)
            {
                // Wraps the platform channel builder directly, without the version branches
                // AndroidX uses for systems older than notification channels.
                builder = new Notification.Builder(context, channelId);
            }

            public Builder SetContentTitle(string title) { builder.SetContentTitle(title); return this; }
            public Builder SetContentText(string text) { builder.SetContentText(text); return this; }
            public Builder SetSmallIcon(int icon) { builder.SetSmallIcon(icon); return this; }
            public Builder SetTicker(string text) { builder.SetTicker(text); return this; }
            public Builder SetWhen(long when) { builder.SetWhen(when); return this; }
            public Builder SetSound(Android.Net.Uri sound) { builder.SetSound(sound); return this; }
            public Builder SetContentIntent(PendingIntent intent) { builder.SetContentIntent(intent); return this; }
            public Builder SetDeleteIntent(PendingIntent intent) { builder.SetDeleteIntent(intent); return this; }
            public Builder SetDefaults(int defaults) { builder.SetDefaults(defaults); return this; }
            public Builder SetAutoCancel(bool autoCancel) { builder.SetAutoCancel(autoCancel); return this; }
            public Builder SetOnlyAlertOnce(bool onlyAlertOnce) { builder.SetOnlyAlertOnce(onlyAlertOnce); return this; }
            public Builder SetStyle(Style style) { builder.SetStyle(style?.ToPlatform()); return this; }

            public Notification Build()
            {
                return builder.Build();
            }
        }
    }
}
