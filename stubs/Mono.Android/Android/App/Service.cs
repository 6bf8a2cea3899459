// Stand-in for android.app.Service: a component the host creates on StartService and keeps until it stops.
using System;
using Android.Content;
using Android.OS;

namespace Android.App
{
    [Flags]
    public enum StartCommandFlags
    {
        None = 0,
        Redelivery = 1,
        Retry = 2,
    }

    public enum StartCommandResult
    {
        StickyCompatibility = 0,
        Sticky = 1,
        NotSticky = 2,
        RedeliverIntent = 3,
    }

    public abstract class Service : ContextWrapper
    {
        int lastStartId;
        int foregroundId;

        protected Service()
        {
        }

        public abstract IBinder OnBind(Intent intent);

        public virtual void OnCreate()
        {
        }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public virtual void OnDestroy()
        {
        }

        internal int NextStartId()
        {
            return ++lastStartId;
        }

        /// <summary>Shows the service's ongoing notification, as a foreground service does.</summary>
        public void StartForeground(int id, Notification notification)
        {
            // An id of 0 is accepted in this stub; Android requires a nonzero id for a foreground
            // notification and rejects 0.
            foregroundId = id;
            ((NotificationManager)GetSystemService(NotificationService)).Notify(id, notification);
        }

        public void StopForeground(bool removeNotification)
        {
            if (removeNotification && foregroundId != 0)
            {
                ((NotificationManager)GetSystemService(NotificationService)).Cancel(foregroundId);
            }
            foregroundId = 0;
        }

        public void StopSelf()
        {
            StopService(GetType());
        }
    }
}
