// Stand-in for android.os.CountDownTimer: ticks and finishes on the UI thread, through the main looper.
namespace Android.OS
{
    public abstract class CountDownTimer : Java.Lang.Object
    {
        readonly long millisInFuture;
        readonly long countDownInterval;
        readonly Handler handler = new Handler(Looper.MainLooper);
        long stopTimeInFuture;
        bool cancelled;

        protected CountDownTimer(long millisInFuture, long countDownInterval)
        {
            this.millisInFuture = millisInFuture;
            this.countDownInterval = countDownInterval;
        }

        public abstract void OnTick(long millisUntilFinished);

        public abstract void OnFinish();

        public CountDownTimer Start()
        {
            lock (handler)
            {
                cancelled = false;
                // Android calls OnFinish at once inside Start; here it is posted and runs when the
                // main looper is pumped.
                if (millisInFuture <= 0)
                {
                    handler.Post(OnFinish);
                    return this;
                }
                stopTimeInFuture = SystemClock.ElapsedRealtime() + millisInFuture;
                handler.Post(Step);
                return this;
            }
        }

        public void Cancel()
        {
            lock (handler)
            {
                cancelled = true;
                handler.RemoveCallbacks(Step);
            }
        }

        void Step()
        {
            lock (handler)
            {
                if (cancelled)
                {
                    return;
                }
            }
            long left = stopTimeInFuture - SystemClock.ElapsedRealtime();
            if (left <= 0)
            {
                OnFinish();
                return;
            }
            long started = SystemClock.ElapsedRealtime();
            OnTick(left);
            lock (handler)
            {
                if (cancelled)
                {
                    return;
                }
                long spent = SystemClock.ElapsedRealtime() - started;
                long delay = left < countDownInterval ? left - spent : countDownInterval - spent;
                while (delay < 0)
                {
                    delay += countDownInterval;
                }
                handler.PostDelayed(Step, delay);
            }
        }
    }
}
