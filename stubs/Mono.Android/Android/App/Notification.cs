// Stand-in for android.app.Notification and its Builder: what a shown notification holds (nothing is drawn).
using System;

namespace Android.App
{
    [Flags]
    public enum NotificationDefaults
    {
        All = -1,
        Sound = 1,
        Vibrate = 2,
        Lights = 4,
    }

    [Flags]
    public enum NotificationFlags
    {
        ShowLights = 0x1,
        OngoingEvent = 0x2,
        Insistent = 0x4,
        OnlyAlertOnce = 0x8,
        AutoCancel = 0x10,
        NoClear = 0x20,
        ForegroundService = 0x40,
    }

    public enum NotificationImportance
    {
        Unspecified = -1000,
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5,
    }

    public enum NotificationVisibility
    {
        Secret = -1,
        Private = 0,
        Public = 1,
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; set; }
        public string ContentTitle { get; set; }
        public string ContentText { get; set; }
        /// <summary>The long text of a big-text style, or null.</summary>
        public string BigText { get; set; }
        public string TickerText { get; set; }
        public int SmallIcon { get; set; }
        public long When { get; set; }
        public NotificationDefaults Defaults { get; set; }
        public NotificationFlags Flags { get; set; }
        public Android.Net.Uri Sound { get; set; }
        public PendingIntent ContentIntent { get; set; }
        public PendingIntent DeleteIntent { get; set; }
        public int Priority { get; set; }
        public string Category { get; set; }

        public class Style : Java.Lang.Object
        {
            internal virtual void Apply(Notification notification)
            {
            }
        }

        public class BigTextStyle : Style
        {
            string text;

            public BigTextStyle BigText(string cs)
            {
                text = cs;
                return this;
            }

            internal override void Apply(Notification notification)
            {
                notification.BigText = text ?? notification.ContentText;
            }
        }

        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();
            Style style;

            /// <summary>
            /// The context is ignored in this stub; Android's builder uses it for the app's package
            /// and resources.
            /// </summary>
            public Builder(Android.Content.Context context, string channelId)
            {
                notification.ChannelId = channelId;
                notification.When = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            }

            public Builder SetContentTitle(string title) { notification.ContentTitle = title; return this; }
            public Builder SetContentText(string text) { notification.ContentText = text; return this; }
            public Builder SetSmallIcon(int icon) { notification.SmallIcon = icon; return this; }
            public Builder SetTicker(string text) { notification.TickerText = text; return this; }
            public Builder SetWhen(long when) { notification.When = when; return this; }
            public Builder SetSound(Android.Net.Uri sound) { notification.Sound = sound; return this; }
            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Builder SetDeleteIntent(PendingIntent intent) { notification.DeleteIntent = intent; return this; }
            public Builder SetDefaults(int defaults) { notification.Defaults = (NotificationDefaults)defaults; return this; }
            public Builder SetOngoing(bool ongoing) { return SetFlag(NotificationFlags.OngoingEvent, ongoing); }
            public Builder SetAutoCancel(bool autoCancel) { return SetFlag(NotificationFlags.AutoCancel, autoCancel); }
            public Builder SetOnlyAlertOnce(bool onlyAlertOnce) { return SetFlag(NotificationFlags.OnlyAlertOnce, onlyAlertOnce); }
            public Builder SetStyle(Style value) { style = value; return this; }

            Builder SetFlag(NotificationFlags flag, bool on)
            {
                notification.Flags = on ? notification.Flags | flag : notification.Flags & ~flag;
                return this;
            }

            public Notification Build()
            {
                var built = (Notification)notification.MemberwiseClone();
                style?.Apply(built);
                return built;
            }
        }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; set; }
        public string Description { get; set; }
        public NotificationImportance Importance { get; set; }
        public int LightColor { get; set; }
        public NotificationVisibility LockscreenVisibility { get; set; }
        public bool ShouldVibrate { get; private set; }
        public bool CanShowBadge { get; private set; } = true;

        public void EnableVibration(bool vibration)
        {
            ShouldVibrate = vibration;
        }

        public void SetShowBadge(bool show)
        {
            CanShowBadge = show;
        }
    }
}
