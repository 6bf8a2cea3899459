// Stand-in for Android.Runtime.JNIEnv: the calls and field accesses of the JNI, generated per Java type.
// Each runs on the stand-in host's object table (JniRuntime.cs). A nonvirtual call runs the member
// that the method id names on the Java-side object, which on this host is the same as a virtual one.
using System;

namespace Android.Runtime
{
    public static partial class JNIEnv
    {
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms)
        {
            JniRuntime.Call(jobject, jmethod, i => parms[i]);
        }

        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
            JniRuntime.Call(jobject, jmethod, i => parms[i]);
        }

        /// <summary>
        /// The jclass argument is unused here and in every Nonvirtual overload below; JNI's own
        /// nonvirtual calls run the implementation declared in that class even when the object's
        /// class overrides it.
        /// </summary>
        public static void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            JniRuntime.Call(jobject, jmethod, i => parms[i]);
        }

        public static unsafe void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            JniRuntime.Call(jobject, jmethod, i => parms[i]);
        }

        public static void CallStaticVoidMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            JniRuntime.Call(jclass, jmethod, i => parms[i]);
        }

        public static unsafe void CallStaticVoidMethod(IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            JniRuntime.Call(jclass, jmethod, i => parms[i]);
        }

        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<bool>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static unsafe bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<bool>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static bool CallNonvirtualBooleanMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<bool>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static unsafe bool CallNonvirtualBooleanMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<bool>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static bool CallStaticBooleanMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<bool>(JniRuntime.Call(jclass, jmethod, i => parms[i]));
        }

        public static unsafe bool CallStaticBooleanMethod(IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<bool>(JniRuntime.Call(jclass, jmethod, i => parms[i]));
        }

        public static bool GetBooleanField(IntPtr jobject, IntPtr jfieldID)
        {
            return JniRuntime.Primitive<bool>(JniRuntime.GetField(jobject, jfieldID));
        }

        public static void SetField(IntPtr jobject, IntPtr jfieldID, bool val)
        {
            JniRuntime.SetField(jobject, jfieldID, new JValue(val));
        }

        public static bool GetStaticBooleanField(IntPtr jclass, IntPtr jfieldID)
        {
            return JniRuntime.Primitive<bool>(JniRuntime.GetField(jclass, jfieldID));
        }

        public static void SetStaticField(IntPtr jclass, IntPtr jfieldID, bool val)
        {
            JniRuntime.SetField(jclass, jfieldID, new JValue(val));
        }

        public static sbyte CallByteMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<sbyte>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static unsafe sbyte CallByteMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<sbyte>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static sbyte CallNonvirtualByteMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<sbyte>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static unsafe sbyte CallNonvirtualByteMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<sbyte>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static sbyte CallStaticByteMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<sbyte>(JniRuntime.Call(jclass, jmethod, i => parms[i]));
        }

        public static unsafe sbyte CallStaticByteMethod(IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<sbyte>(JniRuntime.Call(jclass, jmethod, i => parms[i]));
        }

        public static sbyte GetByteField(IntPtr jobject, IntPtr jfieldID)
        {
            return JniRuntime.Primitive<sbyte>(JniRuntime.GetField(jobject, jfieldID));
        }

        public static void SetField(IntPtr jobject, IntPtr jfieldID, sbyte val)
        {
            JniRuntime.SetField(jobject, jfieldID, new JValue(val));
        }

        public static sbyte GetStaticByteField(IntPtr jclass, IntPtr jfieldID)
        {
            return JniRuntime.Primitive<sbyte>(JniRuntime.GetField(jclass, jfieldID));
        }

        public static void SetStaticField(IntPtr jclass, IntPtr jfieldID, sbyte val)
        {
            JniRuntime.SetField(jclass, jfieldID, new JValue(val));
        }

        public static char CallCharMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<char>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static unsafe char CallCharMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<char>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static char CallNonvirtualCharMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<char>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static unsafe char CallNonvirtualCharMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<char>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static char CallStaticCharMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<char>(JniRuntime.Call(jclass, jmethod, i => parms[i]));
        }

        public static unsafe char CallStaticCharMethod(IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<char>(JniRuntime.Call(jclass, jmethod, i => parms[i]));
        }

        public static char GetCharField(IntPtr jobject, IntPtr jfieldID)
        {
            return JniRuntime.Primitive<char>(JniRuntime.GetField(jobject, jfieldID));
        }

        public static void SetField(IntPtr jobject, IntPtr jfieldID, char val)
        {
            JniRuntime.SetField(jobject, jfieldID, new JValue(val));
        }

        public static char GetStaticCharField(IntPtr jclass, IntPtr jfieldID)
        {
            return JniRuntime.Primitive<char>(JniRuntime.GetField(jclass, jfieldID));
        }

        public static void SetStaticField(IntPtr jclass, IntPtr jfieldID, char val)
        {
            JniRuntime.SetField(jclass, jfieldID, new JValue(val));
        }

        public static short CallShortMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<short>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static unsafe short CallShortMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<short>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static short CallNonvirtualShortMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<short>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static unsafe short CallNonvirtualShortMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<short>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static short CallStaticShortMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<short>(JniRuntime.Call(jclass, jmethod, i => parms[i]));
        }

        public static unsafe short CallStaticShortMethod(IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<short>(JniRuntime.Call(jclass, jmethod, i => parms[i]));
        }

        public static short GetShortField(IntPtr jobject, IntPtr jfieldID)
        {
            return JniRuntime.Primitive<short>(JniRuntime.GetField(jobject, jfieldID));
        }

        public static void SetField(IntPtr jobject, IntPtr jfieldID, short val)
        {
            JniRuntime.SetField(jobject, jfieldID, new JValue(val));
        }

        public static short GetStaticShortField(IntPtr jclass, IntPtr jfieldID)
        {
            return JniRuntime.Primitive<short>(JniRuntime.GetField(jclass, jfieldID));
        }

        public static void SetStaticField(IntPtr jclass, IntPtr jfieldID, short val)
        {
            JniRuntime.SetField(jclass, jfieldID, new JValue(val));
        }

        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<int>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static unsafe int CallIntMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<int>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static int CallNonvirtualIntMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<int>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static unsafe int CallNonvirtualIntMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<int>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static int CallStaticIntMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<int>(JniRuntime.Call(jclass, jmethod, i => parms[i]));
        }

        public static unsafe int CallStaticIntMethod(IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<int>(JniRuntime.Call(jclass, jmethod, i => parms[i]));
        }

        public static int GetIntField(IntPtr jobject, IntPtr jfieldID)
        {
            return JniRuntime.Primitive<int>(JniRuntime.GetField(jobject, jfieldID));
        }

        public static void SetField(IntPtr jobject, IntPtr jfieldID, int val)
        {
            JniRuntime.SetField(jobject, jfieldID, new JValue(val));
        }

        public static int GetStaticIntField(IntPtr jclass, IntPtr jfieldID)
        {
            return JniRuntime.Primitive<int>(JniRuntime.GetField(jclass, jfieldID));
        }

        public static void SetStaticField(IntPtr jclass, IntPtr jfieldID, int val)
        {
            JniRuntime.SetField(jclass, jfieldID, new JValue(val));
        }

        public static long CallLongMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<long>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static unsafe long CallLongMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<long>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static long CallNonvirtualLongMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<long>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static unsafe long CallNonvirtualLongMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<long>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static long CallStaticLongMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<long>(JniRuntime.Call(jclass, jmethod, i => parms[i]));
        }

        public static unsafe long CallStaticLongMethod(IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<long>(JniRuntime.Call(jclass, jmethod, i => parms[i]));
        }

        public static long GetLongField(IntPtr jobject, IntPtr jfieldID)
        {
            return JniRuntime.Primitive<long>(JniRuntime.GetField(jobject, jfieldID));
        }

        public static void SetField(IntPtr jobject, IntPtr jfieldID, long val)
        {
            JniRuntime.SetField(jobject, jfieldID, new JValue(val));
        }

        public static long GetStaticLongField(IntPtr jclass, IntPtr jfieldID)
        {
            return JniRuntime.Primitive<long>(JniRuntime.GetField(jclass, jfieldID));
        }

        public static void SetStaticField(IntPtr jclass, IntPtr jfieldID, long val)
        {
            JniRuntime.SetField(jclass, jfieldID, new JValue(val));
        }

        public static float CallFloatMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<float>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static unsafe float CallFloatMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<float>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static float CallNonvirtualFloatMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<float>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static unsafe float CallNonvirtualFloatMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<float>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static float CallStaticFloatMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<float>(JniRuntime.Call(jclass, jmethod, i => parms[i]));
        }

        public static unsafe float CallStaticFloatMethod(IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<float>(JniRuntime.Call(jclass, jmethod, i => parms[i]));
        }

        public static float GetFloatField(IntPtr jobject, IntPtr jfieldID)
        {
            return JniRuntime.Primitive<float>(JniRuntime.GetField(jobject, jfieldID));
        }

        public static void SetField(IntPtr jobject, IntPtr jfieldID, float val)
        {
            JniRuntime.SetField(jobject, jfieldID, new JValue(val));
        }

        public static float GetStaticFloatField(IntPtr jclass, IntPtr jfieldID)
        {
            return JniRuntime.Primitive<float>(JniRuntime.GetField(jclass, jfieldID));
        }

        public static void SetStaticField(IntPtr jclass, IntPtr jfieldID, float val)
        {
            JniRuntime.SetField(jclass, jfieldID, new JValue(val));
        }

        public static double CallDoubleMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<double>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static unsafe double CallDoubleMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<double>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static double CallNonvirtualDoubleMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<double>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static unsafe double CallNonvirtualDoubleMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<double>(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static double CallStaticDoubleMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.Primitive<double>(JniRuntime.Call(jclass, jmethod, i => parms[i]));
        }

        public static unsafe double CallStaticDoubleMethod(IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.Primitive<double>(JniRuntime.Call(jclass, jmethod, i => parms[i]));
        }

        public static double GetDoubleField(IntPtr jobject, IntPtr jfieldID)
        {
            return JniRuntime.Primitive<double>(JniRuntime.GetField(jobject, jfieldID));
        }

        public static void SetField(IntPtr jobject, IntPtr jfieldID, double val)
        {
            JniRuntime.SetField(jobject, jfieldID, new JValue(val));
        }

        public static double GetStaticDoubleField(IntPtr jclass, IntPtr jfieldID)
        {
            return JniRuntime.Primitive<double>(JniRuntime.GetField(jclass, jfieldID));
        }

        public static void SetStaticField(IntPtr jclass, IntPtr jfieldID, double val)
        {
            JniRuntime.SetField(jclass, jfieldID, new JValue(val));
        }

        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.ToHandle(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static unsafe IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.ToHandle(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.ToHandle(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static unsafe IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.ToHandle(JniRuntime.Call(jobject, jmethod, i => parms[i]));
        }

        public static IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms)
        {
            return JniRuntime.ToHandle(JniRuntime.Call(jclass, jmethod, i => parms[i]));
        }

        public static unsafe IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            return JniRuntime.ToHandle(JniRuntime.Call(jclass, jmethod, i => parms[i]));
        }

        public static IntPtr GetObjectField(IntPtr jobject, IntPtr jfieldID)
        {
            return JniRuntime.ToHandle(JniRuntime.GetField(jobject, jfieldID));
        }

        public static void SetField(IntPtr jobject, IntPtr jfieldID, IntPtr val)
        {
            JniRuntime.SetField(jobject, jfieldID, new JValue(val));
        }

        public static IntPtr GetStaticObjectField(IntPtr jclass, IntPtr jfieldID)
        {
            return JniRuntime.ToHandle(JniRuntime.GetField(jclass, jfieldID));
        }

        public static void SetStaticField(IntPtr jclass, IntPtr jfieldID, IntPtr val)
        {
            JniRuntime.SetField(jclass, jfieldID, new JValue(val));
        }
    }
}
