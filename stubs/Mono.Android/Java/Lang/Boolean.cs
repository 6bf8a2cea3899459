// Stand-in for java.lang.Boolean (Java.Lang.Boolean): a boxed Java boolean of the JNI table (a boxed C# bool).
using System;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Boolean", DoNotGenerateAcw = true)]
    public sealed class Boolean : Object, IComparable
    {
        public Boolean(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public Boolean(bool value)
            : base(JniRuntime.NewRef(value), JniHandleOwnership.TransferLocalRef)
        {
        }

        /// <summary>
        /// Each read makes a new object, unlike Java's single Boolean.TRUE and FALSE constants;
        /// ValueOf does the same.
        /// </summary>
        public static Boolean True
        {
            get { return new Boolean(true); }
        }

        public static Boolean False
        {
            get { return new Boolean(false); }
        }

        public bool BooleanValue()
        {
            return (bool) JniRuntime.Get(Handle);
        }

        public static Boolean ValueOf(bool value)
        {
            return new Boolean(value);
        }

        public int CompareTo(Object another)
        {
            return BooleanValue().CompareTo(((Boolean) another).BooleanValue());
        }
    }
}
