// Stand-in for Android.Runtime.Extensions: JavaCast for callers that import Android.Runtime
// (the same cast as Java.Interop.JavaObjectExtensions.JavaCast).
namespace Android.Runtime
{
    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance)
            where TResult : class, IJavaObject
        {
            return Java.Interop.JavaObjectExtensions.JavaCast<TResult>(instance);
        }
    }
}
