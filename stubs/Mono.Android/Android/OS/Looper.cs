// Stand-in for android.os.Looper: the one UI thread's message queue, which the host pumps.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper : Java.Lang.Object
    {
        sealed class Message
        {
            public long DueMillis;
            public long Sequence;
            public Handler Handler;
            public Action Action;
            public object Token;
        }

        static readonly Looper main = new Looper();

        readonly object gate = new object();
        readonly List<Message> queue = new List<Message>();
        long sequence;
        Thread thread;
        bool quit;

        Looper()
        {
        }

        public static Looper MainLooper
        {
            get { return main; }
        }

        /// <summary>
        /// Host hook: makes the calling thread the UI thread, and gives it a synchronization context that posts to
        /// the main looper, so that an await on the UI thread resumes there when the host pumps (as on Android).
        /// </summary>
        public static void PrepareMainLooper()
        {
            main.thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext());
        }

        sealed class LooperSynchronizationContext : SynchronizationContext
        {
            readonly Handler handler = new Handler(main);

            public override void Post(SendOrPostCallback d, object state)
            {
                handler.Post(() => d(state));
            }

            /// <summary>Runs at once on the UI thread; from another thread, waits until the UI thread has run it.</summary>
            public override void Send(SendOrPostCallback d, object state)
            {
                if (main.IsCurrentThread)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    Exception error = null;
                    handler.Post(() =>
                    {
                        try
                        {
                            d(state);
                        }
                        catch (Exception e)
                        {
                            error = e;
                        }
                        finally
                        {
                            done.Set();
                        }
                    });
                    done.Wait();
                    if (error != null)
                    {
                        throw new System.Reflection.TargetInvocationException(error);
                    }
                }
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }

        /// <summary>The UI thread: the one that prepared the main looper or first pumped it.</summary>
        public Thread Thread
        {
            get { return thread; }
        }

        public bool IsCurrentThread
        {
            get { return thread == Thread.CurrentThread; }
        }

        internal void Enqueue(Handler handler, Action action, long delayMillis, object token)
        {
            lock (gate)
            {
                var message = new Message
                {
                    DueMillis = SystemClock.UptimeMillis() + Math.Max(0, delayMillis),
                    Sequence = sequence++,
                    Handler = handler,
                    Action = action,
                    Token = token,
                };
                int index = queue.FindIndex(m => m.DueMillis > message.DueMillis);
                queue.Insert(index < 0 ? queue.Count : index, message);
                Monitor.PulseAll(gate);
            }
        }

        internal void Remove(Handler handler, Action action, object token)
        {
            lock (gate)
            {
                queue.RemoveAll(m => m.Handler == handler
                                     && (action == null || m.Action == action)
                                     && (token == null || m.Token == token));
            }
        }

        internal void Clear()
        {
            lock (gate)
            {
                queue.Clear();
            }
        }

        /// <summary>Messages waiting, due or not.</summary>
        public int PendingCount
        {
            get { lock (gate) { return queue.Count; } }
        }

        Message TakeDue()
        {
            lock (gate)
            {
                if (queue.Count == 0 || queue[0].DueMillis > SystemClock.UptimeMillis())
                {
                    return null;
                }
                var message = queue[0];
                queue.RemoveAt(0);
                return message;
            }
        }

        /// <summary>
        /// Host hook: runs on the calling thread (which becomes the UI thread) every message that is
        /// due, including those posted while running, and returns how many ran.
        /// </summary>
        public int Pump()
        {
            if (thread == null)
            {
                thread = Thread.CurrentThread;
            }
            int count = 0;
            Message message;
            while ((message = TakeDue()) != null)
            {
                message.Action();
                count++;
            }
            return count;
        }

        /// <summary>
        /// Host hook: pumps until no message is due and none arrives within <paramref name="idleMillis"/>,
        /// or until <paramref name="timeoutMillis"/> has passed. Returns how many ran.
        /// </summary>
        public int PumpUntilIdle(int idleMillis = 50, int timeoutMillis = 10000)
        {
            long end = SystemClock.UptimeMillis() + timeoutMillis;
            int count = 0;
            while (SystemClock.UptimeMillis() < end)
            {
                int ran = Pump();
                count += ran;
                if (ran > 0)
                {
                    continue;
                }
                lock (gate)
                {
                    long now = SystemClock.UptimeMillis();
                    if (queue.Count > 0 && queue[0].DueMillis - now <= idleMillis)
                    {
                        Monitor.Wait(gate, (int)Math.Max(1, queue[0].DueMillis - now));
                    }
                    else if (!Monitor.Wait(gate, idleMillis))
                    {
                        return count;
                    }
                }
            }
            return count;
        }

        /// <summary>Host hook: runs messages on the calling thread until <see cref="Quit"/>.</summary>
        public static void Loop()
        {
            main.thread = Thread.CurrentThread;
            main.quit = false;
            while (!main.quit)
            {
                main.Pump();
                lock (main.gate)
                {
                    if (main.quit)
                    {
                        break;
                    }
                    long wait = 100;
                    if (main.queue.Count > 0)
                    {
                        wait = Math.Min(wait, Math.Max(0, main.queue[0].DueMillis - SystemClock.UptimeMillis()));
                    }
                    if (wait > 0)
                    {
                        Monitor.Wait(main.gate, (int)wait);
                    }
                }
            }
        }

        public void Quit()
        {
            lock (gate)
            {
                quit = true;
                Monitor.PulseAll(gate);
            }
        }
    }
}
