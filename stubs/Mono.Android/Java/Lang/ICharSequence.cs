// Stand-in for java.lang.CharSequence (Java.Lang.ICharSequence): text that views and spans take.
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/CharSequence", "", "")]
    public interface ICharSequence : IJavaObject, IEnumerable<char>
    {
        char CharAt(int index);

        int Length();

        ICharSequence SubSequenceFormatted(int start, int end);

        string ToString();
    }

    public static class ICharSequenceExtensions
    {
        public static string SubSequence(this ICharSequence text, int start, int end)
        {
            return text.SubSequenceFormatted(start, end)?.ToString();
        }
    }
}
