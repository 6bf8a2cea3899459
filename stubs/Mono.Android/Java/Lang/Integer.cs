// Stand-in for java.lang.Integer (Java.Lang.Integer): a boxed Java int of the JNI table (a boxed C# int).
using System;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Integer", DoNotGenerateAcw = true)]
    public sealed class Integer : Number, IComparable
    {
        public Integer(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public Integer(int value)
            : base((object) value)
        {
        }

        public static Integer ValueOf(int value)
        {
            return new Integer(value);
        }

        public int CompareTo(Object another)
        {
            return ((int) Value).CompareTo(((Number) another).IntValue());
        }
    }
}
