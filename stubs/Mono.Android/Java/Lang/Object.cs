// Stand-in for java.lang.Object (Java.Lang.Object): the base of every Java peer on the stand-in host.
// An object the app creates itself (new Activity(), new Handler() …) is its own Java side: its
// Handle names it in the JNI table (JniRuntime.cs). A binding wrapper ([Register("java/name")],
// built with the (IntPtr, JniHandleOwnership) constructor or SetHandle) holds a handle to a Java-side
// object served by a registered peer; ToString, Equals and GetHashCode go to that object.
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Object", DoNotGenerateAcw = true)]
    public partial class Object : IJavaObject, IDisposable
    {
        IntPtr handle;
        bool self;

        public Object()
        {
            self = true;
            GC.SuppressFinalize(this);
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            GC.SuppressFinalize(this);
            SetHandle(handle, transfer);
        }

        ~Object()
        {
            if (!self && handle != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef(handle);
        }

        /// <summary>True when this managed object is its own Java side.</summary>
        internal bool IsSelf
        {
            get { return self; }
        }

        public IntPtr Handle
        {
            get
            {
                if (handle == IntPtr.Zero && self)
                    handle = JniRuntime.NewRef(this, weak: true);
                return handle;
            }
        }

        protected virtual IntPtr ThresholdClass
        {
            get { return JNIEnv.FindClass(GetType()); }
        }

        protected virtual Type ThresholdType
        {
            get { return typeof(Object); }
        }

        public Class Class
        {
            get { return Java.Lang.Class.Of(JniRuntime.ClassOf(JniRuntime.JavaSide(this))); }
        }

        /// <summary>Attaches the Java object the handle names; this wrapper keeps its own global reference to it.</summary>
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            IntPtr old = handle;
            if (old != IntPtr.Zero)
            {
                if (self)
                    JniRuntime.Delete(old);
                else
                    ForgetPeer(old);
            }
            self = false;
            handle = IntPtr.Zero;
            if (value == IntPtr.Zero)
                return;
            object target = JniRuntime.Get(value);
            if (target == (object) this)
            {
                self = true;
                handle = JniRuntime.NewRef(this, weak: true);
            }
            else
            {
                handle = JniRuntime.NewRef(target);
                if ((transfer & JniHandleOwnership.DoNotRegister) == 0)
                    JniRuntime.SetWrapper(target, this);
                GC.ReRegisterForFinalize(this);
            }
            JNIEnv.DeleteRef(value, transfer);
        }

        void ForgetPeer(IntPtr old)
        {
            if (JniRuntime.IsLive(old))
            {
                JniRuntime.RemoveWrapper(JniRuntime.Get(old), this);
                JniRuntime.Delete(old);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            if (handle != IntPtr.Zero)
            {
                if (self)
                    JniRuntime.Delete(handle);
                else
                    ForgetPeer(handle);
                handle = IntPtr.Zero;
            }
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer)
            where T : class, IJavaObject
        {
            return GetObject<T>(handle, transfer);
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer)
            where T : class, IJavaObject
        {
            return (T) GetObject(handle, transfer, typeof(T));
        }

        public static Object GetObject(IntPtr handle, JniHandleOwnership transfer)
        {
            return (Object) GetObject(handle, transfer, typeof(Object));
        }

        /// <summary>The managed object for the handle: itself if it is its own Java side, else its wrapper of the type.</summary>
        public static IJavaObject GetObject(IntPtr handle, JniHandleOwnership transfer, Type type)
        {
            if (handle == IntPtr.Zero)
                return null;
            try
            {
                return (IJavaObject) JniRuntime.Managed(JniRuntime.Get(handle), type ?? typeof(Object));
            }
            finally
            {
                JNIEnv.DeleteRef(handle, transfer);
            }
        }

        // Java boxing of C# values, as the bindings' callers write them (json.Put("id", 1), view.Tag = "x").
        public static implicit operator Object(bool value) { return new Boolean(value); }
        public static implicit operator Object(int value) { return new Integer(value); }
        public static implicit operator Object(long value) { return new Long(value); }
        public static implicit operator Object(double value) { return new Double(value); }
        public static implicit operator Object(string value) { return value == null ? null : new String(value); }

        public static explicit operator bool(Object value) { return Convert.ToBoolean(JniRuntime.JavaSide(value)); }
        public static explicit operator int(Object value) { return Convert.ToInt32(JniRuntime.JavaSide(value)); }
        public static explicit operator long(Object value) { return Convert.ToInt64(JniRuntime.JavaSide(value)); }
        public static explicit operator double(Object value) { return Convert.ToDouble(JniRuntime.JavaSide(value)); }
        public static explicit operator string(Object value) { return value?.ToString(); }

        public override string ToString()
        {
            if (self || handle == IntPtr.Zero)
                return JniRuntime.ClassOf(GetType()).ToString() + "@" + RuntimeHelpers.GetHashCode(this).ToString("x");
            return JniRuntime.JavaToString(JniRuntime.Get(handle));
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;
            if (self || handle == IntPtr.Zero || !(obj is IJavaObject))
                return false;
            return Equals(JniRuntime.Get(handle), JniRuntime.JavaSide(obj));
        }

        public override int GetHashCode()
        {
            if (self || handle == IntPtr.Zero)
                return RuntimeHelpers.GetHashCode(this);
            return JniRuntime.Get(handle)?.GetHashCode() ?? 0;
        }
    }
}
