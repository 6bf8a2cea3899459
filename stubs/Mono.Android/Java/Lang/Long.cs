// Stand-in for java.lang.Long (Java.Lang.Long): a boxed Java long of the JNI table (a boxed C# long).
using System;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Long", DoNotGenerateAcw = true)]
    public sealed class Long : Number, IComparable
    {
        public Long(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public Long(long value)
            : base((object) value)
        {
        }

        public static Long ValueOf(long value)
        {
            return new Long(value);
        }

        public int CompareTo(Object another)
        {
            return ((long) Value).CompareTo(((Number) another).LongValue());
        }
    }
}
