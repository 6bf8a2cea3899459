// Stand-in for Android.Runtime.JNIEnv: classes, member ids, references, strings and arrays of the JNI,
// on the stand-in host's in-process object table (JniRuntime.cs). Calls and fields: JNIEnv.Calls.cs.
//
// Serving a Java class that a binding names: write a plain C# class (not a Java.Lang.Object) and mark
// it [Java.Interop.JavaPeer("com/x/y/Name")], or call JNIEnv.RegisterJavaPeer("com/x/y/Name", typeof(Peer)).
// Its constructors, methods, fields and properties serve "<init>", methods and fields of that Java
// class: a member matches when its C# name is the Java name (or the Java name with its first letter
// upper-cased) and the JNI signature computed from its C# types is the one asked for, or when it
// carries [Android.Runtime.Register("javaName", "signature", "")]; a bean accessor getX/isX/setX may be
// served by a C# property X, and a Java enum by a C# enum (its constants are the static fields, its
// name and ordinal the constant's name and position). C# types map to JNI types as
// bool Z, sbyte/byte B, char C, short S, int I, long J, float F, double D, string java/lang/String,
// object java/lang/Object, double?/int?/long?/bool? java/lang/Double/Integer/Long/Boolean, arrays
// "[", List<T>/IList<T> java/util/ArrayList/List, other peers their registered Java name, binding
// wrappers their [Register] name, the stand-in's framework types their Android name
// (Android.Database.ICursor android/database/Cursor).
using System;

namespace Android.Runtime
{
    public static partial class JNIEnv
    {
        /// <summary>Stand-in only: serves the Java class jniName (e.g. "com/x/y/Name") with peerType's objects.</summary>
        public static void RegisterJavaPeer(string jniName, Type peerType)
        {
            if (jniName == null)
                throw new ArgumentNullException(nameof(jniName));
            if (peerType == null)
                throw new ArgumentNullException(nameof(peerType));
            JniRuntime.RegisterPeer(jniName.Replace('.', '/'), peerType);
        }

        // ---- classes ----

        public static IntPtr FindClass(string classname)
        {
            var cls = JniRuntime.FindClass(classname);
            if (cls == null)
                throw new Java.Lang.ClassNotFoundException("Didn't find class \"" + classname.Replace('/', '.') + "\" on the stand-in host: no Java peer is registered under that name");
            return JniRuntime.NewRef(cls);
        }

        /// <summary>Looks the class up once and keeps a global reference to it in cachedJniClassHandle.</summary>
        public static IntPtr FindClass(string className, ref IntPtr cachedJniClassHandle)
        {
            if (cachedJniClassHandle != IntPtr.Zero && JniRuntime.IsLive(cachedJniClassHandle))
                return cachedJniClassHandle;
            IntPtr local = FindClass(className);
            cachedJniClassHandle = NewGlobalRef(local);
            DeleteLocalRef(local);
            return cachedJniClassHandle;
        }

        public static IntPtr FindClass(Type type)
        {
            return JniRuntime.NewRef(JniRuntime.ClassOf(type));
        }

        public static IntPtr GetObjectClass(IntPtr jobject)
        {
            object instance = JniRuntime.Get(jobject);
            if (instance == null)
                throw new Java.Lang.NullPointerException("GetObjectClass of null");
            return JniRuntime.NewRef(JniRuntime.ClassOf(instance));
        }

        public static IntPtr GetSuperclass(IntPtr jclass)
        {
            return JniRuntime.NewRef(Class(jclass).Super);
        }

        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz)
        {
            object instance = JniRuntime.Get(obj);
            return instance == null || Class(clazz).IsInstance(instance);
        }

        public static bool IsAssignableFrom(IntPtr clazz1, IntPtr clazz2)
        {
            return Class(clazz2).IsAssignableFrom(Class(clazz1));
        }

        public static bool IsSameObject(IntPtr ref1, IntPtr ref2)
        {
            return ReferenceEquals(JniRuntime.Get(ref1), JniRuntime.Get(ref2));
        }

        /// <summary>The Java class name of the object, JNI form ("com/x/y/Name").</summary>
        public static string GetClassNameFromInstance(IntPtr jobject)
        {
            object instance = JniRuntime.Get(jobject);
            return instance == null ? null : JniRuntime.ClassOf(instance).Name;
        }

        internal static JavaClass Class(IntPtr jclass)
        {
            if (JniRuntime.Get(jclass) is JavaClass cls)
                return cls;
            throw new ArgumentException("JNI: handle is no class", nameof(jclass));
        }

        // ---- member ids ----

        public static IntPtr GetMethodID(IntPtr kls, string name, string signature)
        {
            return JniRuntime.MemberId(Class(kls), name, signature, false, false);
        }

        public static IntPtr GetStaticMethodID(IntPtr jclass, string name, string jniSignature)
        {
            return JniRuntime.MemberId(Class(jclass), name, jniSignature, true, false);
        }

        public static IntPtr GetFieldID(IntPtr jclass, string name, string signature)
        {
            return JniRuntime.MemberId(Class(jclass), name, signature, false, true);
        }

        public static IntPtr GetStaticFieldID(IntPtr jclass, string name, string signature)
        {
            return JniRuntime.MemberId(Class(jclass), name, signature, true, true);
        }

        // ---- creating instances ----

        public static IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, params JValue[] constructorParameters)
        {
            return JniRuntime.Construct(jclass, constructorId, i => constructorParameters[i]);
        }

        public static unsafe IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, JValue* constructorParameters)
        {
            return JniRuntime.Construct(jclass, constructorId, i => constructorParameters[i]);
        }

        /// <summary>For a managed subclass of a binding: the Java side is an object of the nearest bound Java class.</summary>
        public static IntPtr StartCreateInstance(Type type, string jniCtorSignature, params JValue[] constructorParameters)
        {
            IntPtr jclass = BoundClass(type);
            try
            {
                return StartCreateInstance(jclass, GetMethodID(jclass, "<init>", jniCtorSignature), constructorParameters);
            }
            finally
            {
                DeleteLocalRef(jclass);
            }
        }

        public static unsafe IntPtr StartCreateInstance(Type type, string jniCtorSignature, JValue* constructorParameters)
        {
            IntPtr jclass = BoundClass(type);
            try
            {
                return StartCreateInstance(jclass, GetMethodID(jclass, "<init>", jniCtorSignature), constructorParameters);
            }
            finally
            {
                DeleteLocalRef(jclass);
            }
        }

        public static IntPtr StartCreateInstance(string jniClassName, string jniCtorSignature, params JValue[] constructorParameters)
        {
            IntPtr jclass = FindClass(jniClassName);
            try
            {
                return StartCreateInstance(jclass, GetMethodID(jclass, "<init>", jniCtorSignature), constructorParameters);
            }
            finally
            {
                DeleteLocalRef(jclass);
            }
        }

        static IntPtr BoundClass(Type type)
        {
            for (Type t = type; t != null && t != typeof(Java.Lang.Object); t = t.BaseType)
            {
                var reg = (RegisterAttribute) Attribute.GetCustomAttribute(t, typeof(RegisterAttribute), false);
                var cls = reg == null ? null : JniRuntime.FindClass(reg.Name);
                if (cls != null && cls.PeerType != null)
                    return JniRuntime.NewRef(cls);
            }
            throw new Java.Lang.ClassNotFoundException("no Java class is bound for " + type.FullName);
        }

        // StartCreateInstance has already run the Java constructor on the stand-in host.
        public static void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, params JValue[] constructorParameters)
        {
        }

        public static unsafe void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, JValue* constructorParameters)
        {
        }

        public static void FinishCreateInstance(IntPtr instance, string jniCtorSignature, params JValue[] constructorParameters)
        {
        }

        public static unsafe void FinishCreateInstance(IntPtr instance, string jniCtorSignature, JValue* constructorParameters)
        {
        }

        // ---- references ----

        public static IntPtr NewGlobalRef(IntPtr jobject)
        {
            return JniRuntime.NewRef(JniRuntime.Get(jobject));
        }

        public static IntPtr NewLocalRef(IntPtr jobject)
        {
            return JniRuntime.NewRef(JniRuntime.Get(jobject));
        }

        public static IntPtr NewWeakGlobalRef(IntPtr jobject)
        {
            return JniRuntime.NewRef(JniRuntime.Get(jobject), weak: true);
        }

        public static void DeleteGlobalRef(IntPtr jobject)
        {
            JniRuntime.Delete(jobject);
        }

        public static void DeleteLocalRef(IntPtr jobject)
        {
            JniRuntime.Delete(jobject);
        }

        public static void DeleteWeakGlobalRef(IntPtr jobject)
        {
            JniRuntime.Delete(jobject);
        }

        public static void DeleteRef(IntPtr handle, JniHandleOwnership transfer)
        {
            if ((transfer & (JniHandleOwnership.TransferLocalRef | JniHandleOwnership.TransferGlobalRef)) != 0)
                JniRuntime.Delete(handle);
        }

        /// <summary>A new local reference to the Java object the managed value stands for.</summary>
        public static IntPtr ToLocalJniHandle(IJavaObject value)
        {
            return value == null ? IntPtr.Zero : JniRuntime.ToHandle(value);
        }

        public static IntPtr ToJniHandle(IJavaObject value)
        {
            return value == null ? IntPtr.Zero : value.Handle;
        }

        // ---- strings ----

        public static IntPtr NewString(string text)
        {
            return JniRuntime.NewRef(text);
        }

        public static IntPtr NewString(char[] text, int length)
        {
            return text == null ? IntPtr.Zero : JniRuntime.NewRef(new string(text, 0, length));
        }

        public static string GetString(IntPtr value, JniHandleOwnership transfer)
        {
            object instance = JniRuntime.Get(value);
            DeleteRef(value, transfer);
            return instance?.ToString();
        }

        public static string GetCharSequence(IntPtr jobject, JniHandleOwnership transfer)
        {
            return GetString(jobject, transfer);
        }

        // ---- arrays ----

        public static IntPtr NewArray<T>(T[] array)
        {
            return JniRuntime.NewArray(array, typeof(T));
        }

        public static IntPtr NewArray(Array value, Type elementType)
        {
            return JniRuntime.NewArray(value, elementType);
        }

        public static int GetArrayLength(IntPtr array_ptr)
        {
            return JniRuntime.JavaArray(array_ptr)?.Length ?? 0;
        }

        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
        {
            try
            {
                return JniRuntime.ManagedArray(array_ptr, element_type ?? typeof(Java.Lang.Object));
            }
            finally
            {
                DeleteRef(array_ptr, transfer);
            }
        }

        public static T[] GetArray<T>(IntPtr array_ptr)
        {
            return (T[]) JniRuntime.ManagedArray(array_ptr, typeof(T));
        }

        public static T GetArrayItem<T>(IntPtr array_ptr, int index)
        {
            return (T) JniRuntime.FromJava(JniRuntime.JavaArray(array_ptr).GetValue(index), typeof(T));
        }

        public static void SetArrayItem<T>(IntPtr array_ptr, int index, T value)
        {
            JniRuntime.JavaArray(array_ptr).SetValue(JniRuntime.JavaSide(value), index);
        }

        /// <summary>Copies a Java array into a managed one.</summary>
        public static void CopyArray<T>(IntPtr src, T[] dest)
        {
            if (dest == null)
                throw new ArgumentNullException(nameof(dest));
            JniRuntime.CopyFromJava(JniRuntime.JavaArray(src), dest);
        }

        /// <summary>Copies a managed array into a Java one.</summary>
        public static void CopyArray<T>(T[] src, IntPtr dest)
        {
            if (src == null)
                throw new ArgumentNullException(nameof(src));
            JniRuntime.CopyToJava(src, JniRuntime.JavaArray(dest));
        }

        public static void CopyArray(IntPtr src, Array dest, Type elementType)
        {
            JniRuntime.CopyFromJava(JniRuntime.JavaArray(src), dest);
        }

        public static void CopyArray(Array source, Type elementType, IntPtr dest)
        {
            JniRuntime.CopyToJava(source, JniRuntime.JavaArray(dest));
        }
    }
}
