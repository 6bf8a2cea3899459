// Stand-in for java.lang.Number (Java.Lang.Number): a boxed Java number of the JNI table (a boxed C# value).
using System;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Number", DoNotGenerateAcw = true)]
    public abstract class Number : Object
    {
        protected Number(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        /// <summary>Wraps a new Java box holding the value.</summary>
        protected Number(object value)
            : base(JniRuntime.NewRef(value), JniHandleOwnership.TransferLocalRef)
        {
        }

        internal object Value
        {
            get { return JniRuntime.Get(Handle); }
        }

        public int IntValue() { return Convert.ToInt32(Value); }
        public long LongValue() { return Convert.ToInt64(Value); }
        public float FloatValue() { return Convert.ToSingle(Value); }
        public double DoubleValue() { return Convert.ToDouble(Value); }
        public short ShortValue() { return Convert.ToInt16(Value); }
    }
}
