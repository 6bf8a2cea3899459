// Stand-in for java.lang.Double (Java.Lang.Double): a boxed Java double of the JNI table (a boxed C# double).
using System;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Double", DoNotGenerateAcw = true)]
    public sealed class Double : Number, IComparable
    {
        public Double(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public Double(double value)
            : base((object) value)
        {
        }

        public static Double ValueOf(double value)
        {
            return new Double(value);
        }

        public int CompareTo(Object another)
        {
            return ((double) Value).CompareTo(((Number) another).DoubleValue());
        }
    }
}
