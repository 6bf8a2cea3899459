/*
 * One-shot ten-second timer that raises Expired when the delay completes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Telvimex.AccuChekConnect.Core.Extensions;

namespace Telvimex.AccuChekConnect.Presentation.MeterPairing
{
    public class NoDevicesFoundTimer : INoDevicesFoundTimer
    {
        public event EventHandler Expired;

        public void Start()
        {
            // Each call schedules its own delay, so two calls raise Expired twice. The
            // continuation runs on the default scheduler, off the UI thread, so handlers have to
            // marshal their own UI work.
            Task.Delay(TimeSpan.FromSeconds(10)).ContinueWith(task => TimerExpired(), 
                CancellationToken.None, 
                TaskContinuationOptions.OnlyOnRanToCompletion, 
                TaskScheduler.Default);
        }

        private void TimerExpired()
        {
            Expired.Raise(this);
        }
    }
}
