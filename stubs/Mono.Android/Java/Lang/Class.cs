// Stand-in for java.lang.Class (Java.Lang.Class): a class of the stand-in host's JNI table.
// A managed type without a [Register] name is named after its full C# name ("Ns.Outer$Inner").
using System;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Class", DoNotGenerateAcw = true)]
    public sealed class Class : Object
    {
        public Class(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        internal static Class Of(JavaClass cls)
        {
            IntPtr local = JniRuntime.NewRef(cls);
            return new Class(local, JniHandleOwnership.TransferLocalRef);
        }

        internal JavaClass Java
        {
            get { return (JavaClass) JniRuntime.Get(Handle); }
        }

        /// <summary>The Java name, dotted ("java.lang.String").</summary>
        public string Name
        {
            get { return Java.ToString(); }
        }

        public string SimpleName
        {
            get
            {
                string name = Name;
                return name.Substring(System.Math.Max(name.LastIndexOf('.'), name.LastIndexOf('$')) + 1);
            }
        }

        public Class Superclass
        {
            get { return Java.Super == null ? null : Of(Java.Super); }
        }

        /// <summary>The C# type whose objects are this class's Java side (stand-in only).</summary>
        public Type ManagedType
        {
            get { return Java.PeerType; }
        }

        public static Class FromType(Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            return Of(JniRuntime.ClassOf(type));
        }

        public static Class ForName(string className)
        {
            var cls = JniRuntime.FindClass(className);
            if (cls == null)
                throw new ClassNotFoundException(className);
            return Of(cls);
        }

        public bool IsInstance(Object @object)
        {
            return @object != null && Java.IsInstance(JniRuntime.JavaSide(@object));
        }

        public bool IsAssignableFrom(Class cls)
        {
            return Java.IsAssignableFrom(cls.Java);
        }

        public override string ToString()
        {
            return (ManagedType != null && ManagedType.IsInterface ? "interface " : "class ") + Name;
        }
    }
}
