// Stand-in for Android.Runtime.JNINativeWrapper: wraps a managed callback for registration with Java.
// The stand-in host calls managed code directly, so the delegate is handed back as it is.
using System;

namespace Android.Runtime
{
    public static class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate dlg)
        {
            if (dlg == null)
                throw new ArgumentNullException(nameof(dlg));
            return dlg;
        }
    }
}
