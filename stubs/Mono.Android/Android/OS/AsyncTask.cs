// Stand-in for android.os.AsyncTask: runs its work on a pool thread and hands the result to the UI thread
// (OnPostExecute runs when the host next pumps the main looper).
using System.Threading.Tasks;

namespace Android.OS
{
    public enum AsyncTaskStatus
    {
        Pending,
        Running,
        Finished,
    }

    public abstract class AsyncTask : Java.Lang.Object
    {
        static readonly Handler main = new Handler(Looper.MainLooper);
        volatile bool cancelled;

        public AsyncTaskStatus Status { get; private set; } = AsyncTaskStatus.Pending;

        public bool IsCancelled
        {
            get { return cancelled; }
        }

        protected abstract Java.Lang.Object DoInBackground(params Java.Lang.Object[] native_parms);

        protected virtual void OnPreExecute()
        {
        }

        protected virtual void OnPostExecute(Java.Lang.Object result)
        {
        }

        protected virtual void OnCancelled()
        {
        }

        public AsyncTask Execute(params Java.Lang.Object[] native_parms)
        {
            Start(() => DoInBackground(native_parms), result => OnPostExecute((Java.Lang.Object)result));
            return this;
        }

        internal void Start(System.Func<object> work, System.Action<object> done)
        {
            if (Status != AsyncTaskStatus.Pending)
            {
                throw new System.InvalidOperationException("Cannot execute task: the task has already been " + (Status == AsyncTaskStatus.Running ? "executed" : "run"));
            }
            Status = AsyncTaskStatus.Running;
            OnPreExecute();
            // Each task starts at once on the thread pool, so tasks overlap, whereas Android's
            // execute runs them one at a time.
            Task.Run(() =>
            {
                object result = null;
                if (!cancelled)
                {
                    result = work();
                }
                main.Post(() =>
                {
                    Status = AsyncTaskStatus.Finished;
                    if (cancelled)
                    {
                        OnCancelled();
                    }
                    else
                    {
                        done(result);
                    }
                });
            });
        }

        /// <summary>Marks the task cancelled: its result then goes to OnCancelled instead of OnPostExecute.</summary>
        public bool Cancel(bool mayInterruptIfRunning)
        {
            if (Status == AsyncTaskStatus.Finished || cancelled)
            {
                return false;
            }
            // mayInterruptIfRunning is ignored: running work is never interrupted, unlike Android.
            cancelled = true;
            return true;
        }
    }

    public abstract class AsyncTask<TParams, TProgress, TResult> : AsyncTask
    {
        protected abstract TResult RunInBackground(params TParams[] @params);

        protected virtual void OnPostExecute(TResult result)
        {
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] native_parms)
        {
            return null;
        }

        public AsyncTask<TParams, TProgress, TResult> Execute(params TParams[] @params)
        {
            Start(() => RunInBackground(@params), result => OnPostExecute((TResult)result));
            return this;
        }
    }
}
