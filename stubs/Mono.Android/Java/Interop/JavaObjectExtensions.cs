// Stand-in for Java.Interop.JavaObjectExtensions: JavaCast, a checked cast between Java types that
// gives the wrapper of the wanted type for the same Java object.
using System;
using Android.Runtime;

namespace Java.Interop
{
    public static class JavaObjectExtensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance)
            where TResult : class, IJavaObject
        {
            if (instance == null)
                return null;
            if (instance is TResult same)
                return same;
            object javaSide = JniRuntime.JavaSide(instance);
            var wanted = JniRuntime.ClassOf(typeof(TResult));
            if (!wanted.IsInstance(javaSide))
                throw new InvalidCastException("Unable to convert instance of type '" + JniRuntime.ClassOf(javaSide) + "' to type '" + wanted + "'.");
            return (TResult) JniRuntime.Managed(javaSide, typeof(TResult));
        }
    }
}
