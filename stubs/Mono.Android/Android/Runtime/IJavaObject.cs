// Stand-in for Android.Runtime.IJavaObject: a managed object that stands for a Java object by its JNI handle.
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }
}
