// Stand-in for java.lang.Error and the linkage errors the stand-in host's JNI table throws (Java.Lang namespace).
using System;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Error", DoNotGenerateAcw = true)]
    public class Error : Throwable
    {
        /// <summary>
        /// Unlike java.lang.Error, no constructor here takes a Throwable cause.
        /// </summary>
        public Error() { }
        public Error(string message) : base(message) { }
        public Error(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    [Register("java/lang/NoSuchMethodError", DoNotGenerateAcw = true)]
    public class NoSuchMethodError : Error
    {
        public NoSuchMethodError() { }
        public NoSuchMethodError(string message) : base(message) { }
        public NoSuchMethodError(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    [Register("java/lang/NoSuchFieldError", DoNotGenerateAcw = true)]
    public class NoSuchFieldError : Error
    {
        public NoSuchFieldError() { }
        public NoSuchFieldError(string message) : base(message) { }
        public NoSuchFieldError(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}
