// Stand-in for android.app.PendingIntent: an intent kept by the host to start an activity, a service or
// a broadcast later. As on Android, asking again for the same kind, request code and intent (extras
// aside) gives the same pending intent.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.App
{
    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
        NoCreate = 0x20000000,
        CancelCurrent = 0x10000000,
        UpdateCurrent = 0x08000000,
        Immutable = 0x04000000,
        Mutable = 0x02000000,
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        public enum Kind
        {
            Activity,
            Broadcast,
            Service,
        }

        static readonly List<PendingIntent> active = new List<PendingIntent>();

        readonly Context context;
        readonly PendingIntentFlags flags;
        bool cancelled;

        PendingIntent(Kind kind, Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            TargetKind = kind;
            this.context = context;
            RequestCode = requestCode;
            Intent = new Intent(intent);
            this.flags = flags;
        }

        public Kind TargetKind { get; }

        public int RequestCode { get; }

        /// <summary>A copy of the intent it sends (for the host to inspect).</summary>
        public Intent Intent { get; private set; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return Get(Kind.Activity, context, requestCode, intent, flags);
        }

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return Get(Kind.Broadcast, context, requestCode, intent, flags);
        }

        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return Get(Kind.Service, context, requestCode, intent, flags);
        }

        /// <summary>
        /// Immutable and Mutable are stored but never checked in this stub; Android throws when an
        /// app targeting Android 12 or later passes neither flag.
        /// </summary>
        static PendingIntent Get(Kind kind, Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (active)
            {
                var existing = active.Find(p => p.TargetKind == kind && p.RequestCode == requestCode && p.Intent.FilterEquals(intent));
                if (existing != null && (flags & PendingIntentFlags.CancelCurrent) != 0)
                {
                    existing.CancelLocked();
                    existing = null;
                }
                if (existing != null)
                {
                    if ((flags & PendingIntentFlags.UpdateCurrent) != 0)
                    {
                        existing.Intent = new Intent(intent);
                    }
                    return existing;
                }
                if ((flags & PendingIntentFlags.NoCreate) != 0)
                {
                    return null;
                }
                var created = new PendingIntent(kind, context, requestCode, intent, flags);
                active.Add(created);
                return created;
            }
        }

        internal static void ResetState()
        {
            lock (active)
            {
                active.Clear();
            }
        }

        public bool IsCancelled
        {
            get { return cancelled; }
        }

        public void Cancel()
        {
            lock (active)
            {
                CancelLocked();
            }
        }

        void CancelLocked()
        {
            cancelled = true;
            active.Remove(this);
        }

        /// <summary>Performs the operation: starts the activity or service, or sends the broadcast.</summary>
        public void Send()
        {
            if (cancelled)
            {
                throw new CanceledException();
            }
            if ((flags & PendingIntentFlags.OneShot) != 0)
            {
                Cancel();
            }
            var intent = new Intent(Intent);
            switch (TargetKind)
            {
                case Kind.Activity:
                    context.StartActivity(intent);
                    break;
                case Kind.Broadcast:
                    context.SendBroadcast(intent);
                    break;
                case Kind.Service:
                    context.StartService(intent);
                    break;
            }
        }

        public sealed class CanceledException : Java.Lang.Exception
        {
            public CanceledException() : base("The pending intent was cancelled")
            {
            }
        }
    }
}
