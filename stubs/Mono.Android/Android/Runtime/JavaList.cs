// Stand-in for Android.Runtime.JavaList<T>: a managed IList<T> view of a Java java.util.List.
// On the stand-in host the Java side of a list is a C# IList holding Java-side objects; items are
// converted to T (wrappers, strings, boxed values) as they are read.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Android.Runtime
{
    [Register("java/util/ArrayList", DoNotGenerateAcw = true)]
    public class JavaList<T> : Java.Lang.Object, IList<T>
    {
        public JavaList(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public JavaList()
            : base(JniRuntime.NewRef(new List<object>()), JniHandleOwnership.TransferLocalRef)
        {
        }

        public JavaList(IEnumerable<T> items)
            : this()
        {
            foreach (T item in items)
                Add(item);
        }

        /// <summary>
        /// The list lives as a C# IList in the host's object table, and every member below works on
        /// that IList directly. Mono.Android's JavaList instead calls java.util.List methods
        /// through JNI.
        /// </summary>
        IList Items
        {
            get { return (IList) JniRuntime.Get(Handle); }
        }

        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle == IntPtr.Zero)
                return null;
            return new JavaList<T>(handle, transfer);
        }

        public static IntPtr ToLocalJniHandle(IList<T> items)
        {
            if (items == null)
                return IntPtr.Zero;
            if (items is JavaList<T> java)
                return JNIEnv.NewLocalRef(java.Handle);
            var list = new List<object>(items.Count);
            foreach (T item in items)
                list.Add(JniRuntime.JavaSide(item));
            return JniRuntime.NewRef(list);
        }

        public T this[int index]
        {
            get { return (T) JniRuntime.FromJava(Items[index], typeof(T)); }
            set { Items[index] = JniRuntime.JavaSide(value); }
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(T item)
        {
            Items.Add(JniRuntime.JavaSide(item));
        }

        public void Clear()
        {
            Items.Clear();
        }

        public bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            for (int i = 0; i < Count; i++)
                array[arrayIndex + i] = this[i];
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Items are matched with the C# Equals of the Java-side objects rather than Java's
        /// equals(), and Contains and Remove inherit this.
        /// </summary>
        public int IndexOf(T item)
        {
            return Items.IndexOf(JniRuntime.JavaSide(item));
        }

        public void Insert(int index, T item)
        {
            Items.Insert(index, JniRuntime.JavaSide(item));
        }

        public bool Remove(T item)
        {
            int index = IndexOf(item);
            if (index < 0)
                return false;
            Items.RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            Items.RemoveAt(index);
        }
    }
}
