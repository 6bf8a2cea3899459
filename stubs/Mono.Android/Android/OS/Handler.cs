// Stand-in for android.os.Handler: posts work to a looper's queue (on the stand-in host, the main looper).
using System;

namespace Android.OS
{
    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;

        /// <summary>
        /// Android uses the caller's looper and rejects null; here both mean the main looper.
        /// </summary>
        public Handler() : this(Looper.MainLooper)
        {
        }

        public Handler(Looper looper)
        {
            this.looper = looper ?? Looper.MainLooper;
        }

        public Looper Looper
        {
            get { return looper; }
        }

        public bool Post(Action action)
        {
            looper.Enqueue(this, action, 0, null);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            looper.Enqueue(this, action, delayMillis, null);
            return true;
        }

        public void RemoveCallbacks(Action action)
        {
            looper.Remove(this, action, null);
        }
    }
}
