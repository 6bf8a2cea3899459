// Stand-in for java.lang.Runnable (Java.Lang.IRunnable) and Java.Lang.Runnable, which runs an Action.
using System;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Runnable", "", "")]
    public interface IRunnable : IJavaObject
    {
        void Run();
    }

    [Register("mono/java/lang/Runnable")]
    public sealed class Runnable : Object, IRunnable
    {
        readonly Action handler;

        public Runnable(Action handler)
        {
            this.handler = handler ?? throw new ArgumentNullException(nameof(handler));
        }

        public void Run()
        {
            handler();
        }
    }
}
