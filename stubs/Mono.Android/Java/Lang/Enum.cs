// Stand-in for java.lang.Enum (Java.Lang.Enum): the base of bound Java enums. The Java side is
// either a C# enum value (its name and position) or a peer object with name() and ordinal().
using System;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Enum", DoNotGenerateAcw = true)]
    public abstract class Enum : Object, IComparable
    {
        protected Enum(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public string Name()
        {
            object value = JniRuntime.Get(Handle);
            if (value is System.Enum e)
                return e.ToString();
            IntPtr cls = JNIEnv.GetObjectClass(Handle);
            try
            {
                return JNIEnv.GetString(JNIEnv.CallObjectMethod(Handle, JNIEnv.GetMethodID(cls, "name", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(cls);
            }
        }

        public int Ordinal()
        {
            object value = JniRuntime.Get(Handle);
            // For a C# enum the ordinal is its position in GetValues, which sorts by underlying
            // value rather than declaration order, so it can differ from a Java ordinal.
            if (value is System.Enum e)
                return Array.IndexOf(System.Enum.GetValues(e.GetType()), e);
            IntPtr cls = JNIEnv.GetObjectClass(Handle);
            try
            {
                return JNIEnv.CallIntMethod(Handle, JNIEnv.GetMethodID(cls, "ordinal", "()I"));
            }
            finally
            {
                JNIEnv.DeleteLocalRef(cls);
            }
        }

        public int CompareTo(Object another)
        {
            return Ordinal().CompareTo(((Enum) another).Ordinal());
        }

        public override string ToString()
        {
            return Name();
        }
    }
}
