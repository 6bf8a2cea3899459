/*
 * Periodic timer built on a CancellationTokenSource. After dueTime the callback is started on the
 * thread pool once per period until cancellation, and Cancel or Dispose stops it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.Core.Utilities
{
    public sealed class Timer : CancellationTokenSource
    {
        public Timer(TimerCallback onTickCallback, object state, TimeSpan dueTime, TimeSpan period )
        {
            // The delay takes the token, so cancelling before dueTime cancels it, and
            // OnlyOnRanToCompletion keeps the loop from ever starting.
            Task.Delay(dueTime, Token).ContinueWith(
                async (task, s) =>
                {
                    var tuple = (Tuple<TimerCallback, object>)s;
                    while (!IsCancellationRequested)
                    {
                        // Not awaited, so a callback that runs longer than period can overlap the
                        // next one.
                        Task.Run(() => tuple.Item1(tuple.Item2));
                        await Task.Delay(period);
                    }
                }, Tuple.Create(onTickCallback, state), CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
        }

        private bool _disposed;

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            _disposed = true;
            // Cancel comes before base disposal because Cancel on a disposed source throws
            // ObjectDisposedException; _disposed makes repeat calls do nothing.
            Cancel();
            base.Dispose(disposing);
        }
    }
}
