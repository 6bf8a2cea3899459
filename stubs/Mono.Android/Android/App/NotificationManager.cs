// Stand-in for android.app.NotificationManager: keeps the channels and the notifications shown; the host
// reads what is shown and can tap or dismiss one (which sends its content or delete intent).
using System.Collections.Generic;
using System.Linq;

namespace Android.App
{
    public class NotificationManager : Java.Lang.Object
    {
        /// <summary>One notification on show, under its tag (may be null) and id.</summary>
        public sealed class Shown
        {
            internal Shown(string tag, int id, Notification notification)
            {
                Tag = tag;
                Id = id;
                Notification = notification;
            }

            public string Tag { get; }
            public int Id { get; }
            public Notification Notification { get; }
        }

        readonly object gate = new object();
        readonly List<Shown> shown = new List<Shown>();
        readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();

        internal NotificationManager()
        {
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (gate)
            {
                channels[channel.Id] = channel;
            }
        }

        public void Notify(int id, Notification notification)
        {
            Notify(null, id, notification);
        }

        /// <summary>Shows the notification, replacing one shown under the same tag and id.</summary>
        public void Notify(string tag, int id, Notification notification)
        {
            lock (gate)
            {
                shown.RemoveAll(s => s.Tag == tag && s.Id == id);
                shown.Add(new Shown(tag, id, notification));
            }
        }

        public void Cancel(int id)
        {
            Cancel(null, id);
        }

        public void Cancel(string tag, int id)
        {
            lock (gate)
            {
                shown.RemoveAll(s => s.Tag == tag && s.Id == id);
            }
        }

        /// <summary>Host hook: the notifications on show, oldest first.</summary>
        public IList<Shown> ActiveNotifications
        {
            get { lock (gate) { return shown.ToList(); } }
        }

        Shown Take(string tag, int id, bool remove)
        {
            lock (gate)
            {
                var found = shown.FirstOrDefault(s => s.Tag == tag && s.Id == id);
                if (found != null && remove)
                {
                    shown.Remove(found);
                }
                return found;
            }
        }

        /// <summary>Host hook: the user swipes the notification away; its delete intent is sent.</summary>
        public bool Dismiss(string tag, int id)
        {
            var found = Take(tag, id, true);
            found?.Notification.DeleteIntent?.Send();
            return found != null;
        }

        /// <summary>Host hook: the user taps the notification; its content intent is sent, and it goes if auto-cancel.</summary>
        public bool Tap(string tag, int id)
        {
            var found = Take(tag, id, false);
            if (found == null)
            {
                return false;
            }
            if ((found.Notification.Flags & NotificationFlags.AutoCancel) != 0)
            {
                Take(tag, id, true);
            }
            found.Notification.ContentIntent?.Send();
            return true;
        }
    }
}
