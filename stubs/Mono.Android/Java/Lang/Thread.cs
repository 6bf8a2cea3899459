// Stand-in for java.lang.Thread (Java.Lang.Thread): a runnable run on its own .NET thread.
using System;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Thread")]
    public class Thread : Object, IRunnable
    {
        [Register("java/lang/Thread$UncaughtExceptionHandler", "", "")]
        public interface IUncaughtExceptionHandler : IJavaObject
        {
            void UncaughtException(Thread t, Throwable e);
        }

        readonly IRunnable runnable;
        System.Threading.Thread thread;

        public Thread()
        {
        }

        public Thread(IRunnable runnable)
        {
            this.runnable = runnable;
        }

        public Thread(Action action)
            : this(new Runnable(action))
        {
        }

        /// <summary>Called with the exception that ends a thread started here, as in Java.</summary>
        public static IUncaughtExceptionHandler DefaultUncaughtExceptionHandler { get; set; }

        public string Name { get; set; }

        public bool IsAlive
        {
            get { return thread != null && thread.IsAlive; }
        }

        public virtual void Run()
        {
            runnable?.Run();
        }

        public void Start()
        {
            if (thread != null)
                throw new IllegalStateException("Thread already started");
            // The .NET thread is a background thread, so it does not keep the process alive,
            // unlike a Java thread, which is non-daemon by default.
            thread = new System.Threading.Thread(RunCatching) { IsBackground = true, Name = Name };
            thread.Start();
        }

        void RunCatching()
        {
            try
            {
                Run();
            }
            catch (System.Exception e) when (DefaultUncaughtExceptionHandler != null)
            {
                DefaultUncaughtExceptionHandler.UncaughtException(this, Throwable.FromException(e));
            }
        }

        public void Join()
        {
            thread?.Join();
        }

        public void Join(long millis)
        {
            thread?.Join(TimeSpan.FromMilliseconds(millis));
        }

        public static void Sleep(long millis)
        {
            System.Threading.Thread.Sleep(TimeSpan.FromMilliseconds(millis));
        }
    }
}
