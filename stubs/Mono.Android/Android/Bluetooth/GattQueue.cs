// Part of the Bluetooth stand-in (no Android counterpart): runs one link's GATT callbacks in order,
// one at a time, on the link's own thread, as Android's Bluetooth stack does on its binder thread
// (so an app that blocks its thread pool does not hold up the stack).
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.Bluetooth
{
    internal sealed class GattQueue
    {
        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        public GattQueue()
        {
            new Thread(Run) { IsBackground = true, Name = "Bluetooth callbacks" }.Start();
        }

        /// <summary>Queues a callback; once the queue is closed, callbacks are dropped.</summary>
        public void Enqueue(Action action, int delayMillis = 0)
        {
            try
            {
                work.Add(() =>
                {
                    if (delayMillis > 0)
                    {
                        Thread.Sleep(delayMillis);
                    }
                    action();
                });
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>Runs what is queued, then ends the thread.</summary>
        public void Close()
        {
            work.CompleteAdding();
        }

        void Run()
        {
            foreach (var action in work.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Android.Util.Log.Error("BluetoothStandIn", "GATT callback failed: " + e);
                }
            }
        }
    }
}
