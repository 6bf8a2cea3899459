// Stand-in only (no Android counterpart): marks a C# class as the Java side of a Java class on the stand-in host.
// The JNI table serves the Java class named here with the marked class: JNIEnv.FindClass finds it,
// GetMethodID/GetFieldID find its members by Java name and JNI signature, StartCreateInstance
// calls its constructor. The same can be done by a call to JNIEnv.RegisterJavaPeer.
using System;

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct | AttributeTargets.Enum, AllowMultiple = false, Inherited = false)]
    public sealed class JavaPeerAttribute : Attribute
    {
        public JavaPeerAttribute(string jniName)
        {
            JniName = jniName;
        }

        /// <summary>The Java class name in JNI form, e.g. "com/telvimex/reusable/application/AdvRec_OUT".</summary>
        public string JniName { get; }
    }
}
