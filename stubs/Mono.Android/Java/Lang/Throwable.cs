// Stand-in for java.lang.Throwable (Java.Lang.Throwable): a Java exception is a .NET exception on the stand-in host,
// and its own Java side in the JNI table.
using System;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Throwable", DoNotGenerateAcw = true)]
    public class Throwable : System.Exception, IJavaObject
    {
        IntPtr handle;

        public Throwable()
        {
        }

        public Throwable(string message)
            : base(message)
        {
        }

        public Throwable(string message, Throwable cause)
            : base(message, cause)
        {
        }

        public Throwable(Throwable cause)
            : base(cause?.ToString(), cause)
        {
        }

        Throwable(System.Exception e)
            : base(e.Message, e)
        {
        }

        public Throwable(IntPtr handle, JniHandleOwnership transfer)
            : base((JniRuntime.Get(handle) as System.Exception)?.Message)
        {
            // Only the message of the exception the handle names is copied; no handle to it is
            // kept, so Handle later names this new object rather than that one.
            JNIEnv.DeleteRef(handle, transfer);
        }

        public IntPtr Handle
        {
            get
            {
                if (handle == IntPtr.Zero)
                    handle = JniRuntime.NewRef(this, weak: true);
                return handle;
            }
        }

        public Throwable Cause
        {
            get { return InnerException as Throwable; }
        }

        public virtual string LocalizedMessage
        {
            get { return Message; }
        }

        public void PrintStackTrace()
        {
            Console.Error.WriteLine(ToString());
        }

        public void Dispose()
        {
            Dispose(true);
            if (handle != IntPtr.Zero)
                JniRuntime.Delete(handle);
            handle = IntPtr.Zero;
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public static Throwable FromException(System.Exception e)
        {
            return e as Throwable ?? new Throwable(e);
        }
    }
}
