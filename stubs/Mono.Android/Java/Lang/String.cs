// Stand-in for java.lang.String (Java.Lang.String): a managed wrapper around a Java string of the JNI table.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/String", DoNotGenerateAcw = true)]
    public sealed class String : Object, ICharSequence, IComparable
    {
        public String(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public String()
            : this(string.Empty)
        {
        }

        public String(string value)
            : base(JNIEnv.NewString(value ?? string.Empty), JniHandleOwnership.TransferLocalRef)
        {
        }

        string Value
        {
            get { return (string) JniRuntime.Get(Handle); }
        }

        public char CharAt(int index)
        {
            return Value[index];
        }

        public int Length()
        {
            return Value.Length;
        }

        public ICharSequence SubSequenceFormatted(int start, int end)
        {
            return new String(Value.Substring(start, end - start));
        }

        public int CompareTo(Object another)
        {
            // A null argument gives a positive result here, where Java's compareTo throws
            // NullPointerException.
            return string.CompareOrdinal(Value, another?.ToString());
        }

        public override string ToString()
        {
            return Value;
        }

        public IEnumerator<char> GetEnumerator()
        {
            return Value.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
