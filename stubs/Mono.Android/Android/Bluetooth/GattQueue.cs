// Part of the Bluetooth stand-in (no Android counterpart): runs one link's GATT callbacks in order,
// one at a time, on a worker thread, as Android's Bluetooth stack does on its binder thread.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Android.Bluetooth
{
    internal sealed class GattQueue
    {
        readonly object gate = new object();
        Task tail = Task.CompletedTask;

        public void Enqueue(Action action, int delayMillis = 0)
        {
            lock (gate)
            {
                tail = tail.ContinueWith(_ =>
                {
                    if (delayMillis > 0)
                    {
                        Thread.Sleep(delayMillis);
                    }
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        Android.Util.Log.Debug("BluetoothStandIn", "GATT callback failed: " + e);
                    }
                }, CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.Default);
            }
        }
    }
}
