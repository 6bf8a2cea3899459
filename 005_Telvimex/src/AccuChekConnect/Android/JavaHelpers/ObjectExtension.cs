namespace Telvimex.AccuChekConnect.Android.JavaHelpers
{
    /// <summary>
    /// Carries a .NET object where Android takes a Java object (a view's tag), and back.
    /// </summary>
    public static class ObjectExtension
    {
        public static Java.Lang.Object ToJavaObject<TObject>(this TObject value)
        {
            return new JavaHolder(value);
        }

        public static TObject ToNetObject<TObject>(this Java.Lang.Object value)
        {
            var holder = value as JavaHolder;
            return holder == null ? default(TObject) : (TObject)holder.Instance;
        }

        private class JavaHolder : Java.Lang.Object
        {
            public JavaHolder(object instance)
            {
                Instance = instance;
            }

            public object Instance { get; }
        }
    }
}
