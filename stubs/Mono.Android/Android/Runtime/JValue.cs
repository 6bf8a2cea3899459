// Stand-in for Android.Runtime.JValue: one JNI call argument (a primitive or an object handle), laid out as jvalue.
using System;
using System.Runtime.InteropServices;

namespace Android.Runtime
{
    [StructLayout(LayoutKind.Explicit)]
    public struct JValue
    {
        [FieldOffset(0)] internal bool z;
        [FieldOffset(0)] internal sbyte b;
        [FieldOffset(0)] internal char c;
        [FieldOffset(0)] internal short s;
        [FieldOffset(0)] internal int i;
        [FieldOffset(0)] internal long j;
        [FieldOffset(0)] internal float f;
        [FieldOffset(0)] internal double d;
        [FieldOffset(0)] internal IntPtr l;

        public static JValue Zero = new JValue(IntPtr.Zero);

        public JValue(bool value) : this() { z = value; }
        public JValue(sbyte value) : this() { b = value; }
        public JValue(char value) : this() { c = value; }
        public JValue(short value) : this() { s = value; }
        public JValue(int value) : this() { i = value; }
        public JValue(long value) : this() { j = value; }
        public JValue(float value) : this() { f = value; }
        public JValue(double value) : this() { d = value; }
        public JValue(IntPtr value) : this() { l = value; }
        public JValue(IJavaObject value) : this() { l = value == null ? IntPtr.Zero : value.Handle; }

        public override string ToString()
        {
            return "JValue(" + j + ")";
        }
    }
}
