// Stand-in for android.text spanned text: SpannableString and SpannableStringBuilder keep their text and the
// spans set on ranges of it (colours, sizes, styles), which nothing renders; ToString gives the plain text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Java.Lang;

namespace Android.Text
{
    [Flags]
    public enum SpanTypes
    {
        InclusiveExclusive = 17,
        InclusiveInclusive = 18,
        ExclusiveExclusive = 33,
        ExclusiveInclusive = 34,
        Composing = 256,
        Paragraph = 51,
        PointMark = 34,
        MarkMark = 17,
        MarkPoint = 18,
        PointPoint = 34,
    }

    public interface ISpanned : ICharSequence
    {
        int GetSpanStart(Java.Lang.Object tag);
        int GetSpanEnd(Java.Lang.Object tag);
    }

    public interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
        void RemoveSpan(Java.Lang.Object what);
    }

    /// <summary>The text and spans both spannable kinds hold.</summary>
    public abstract class SpannableBase : Java.Lang.Object, ISpannable
    {
        public ICharSequence SubSequenceFormatted(int start, int end)
        {
            var part = new SpannableString(Text.Substring(start, end - start));
            foreach (var span in spans.Where(s => s.Start < end && s.End > start))
            {
                part.spans.Add(new Span { What = span.What, Start = System.Math.Max(0, span.Start - start), End = System.Math.Min(end, span.End) - start, Flags = span.Flags });
            }
            return part;
        }

        public IEnumerator<char> GetEnumerator()
        {
            return Text.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal sealed class Span
        {
            public Java.Lang.Object What;
            public int Start;
            public int End;
            public SpanTypes Flags;
        }

        internal readonly List<Span> spans = new List<Span>();

        protected abstract string Text { get; }

        public int Length()
        {
            return Text.Length;
        }

        public char CharAt(int index)
        {
            return Text[index];
        }

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > Text.Length || start > end)
            {
                // Every bad range gets the "ends beyond length" text and a
                // System.IndexOutOfRangeException here; Android throws IndexOutOfBoundsException
                // and names the bound that failed, as "starts before 0" or "has end before start".
                throw new System.IndexOutOfRangeException("setSpan (" + start + " ... " + end + ") ends beyond length " + Text.Length);
            }
            spans.RemoveAll(s => ReferenceEquals(s.What, what));
            spans.Add(new Span { What = what, Start = start, End = end, Flags = flags });
        }

        public void RemoveSpan(Java.Lang.Object what)
        {
            spans.RemoveAll(s => ReferenceEquals(s.What, what));
        }

        /// <summary>The spans overlapping the range that are of a C# type.</summary>
        public T[] GetSpans<T>(int start, int end) where T : Java.Lang.Object
        {
            return spans.Where(s => s.Start <= end && s.End >= start).Select(s => s.What).OfType<T>().ToArray();
        }

        public int GetSpanStart(Java.Lang.Object tag)
        {
            return spans.FirstOrDefault(s => ReferenceEquals(s.What, tag))?.Start ?? -1;
        }

        public int GetSpanEnd(Java.Lang.Object tag)
        {
            return spans.FirstOrDefault(s => ReferenceEquals(s.What, tag))?.End ?? -1;
        }

        public override string ToString()
        {
            return Text;
        }
    }

    public class SpannableString : SpannableBase
    {
        readonly string text;

        public SpannableString(string source)
        {
            // A null source gives empty text here, and so does the ICharSequence constructor;
            // Android's SpannableString throws a NullPointerException.
            text = source ?? string.Empty;
        }

        /// <summary>A copy of the text with its spans.</summary>
        public SpannableString(ICharSequence source)
        {
            text = source?.ToString() ?? string.Empty;
            if (source is SpannableBase spanned)
            {
                spans.AddRange(spanned.spans.Select(s => new Span { What = s.What, Start = s.Start, End = s.End, Flags = s.Flags }));
            }
        }

        protected override string Text
        {
            get { return text; }
        }

        public static SpannableString ValueOf(string source)
        {
            return new SpannableString(source);
        }
    }

    public class SpannableStringBuilder : SpannableBase, IEditable
    {
        readonly System.Text.StringBuilder text = new System.Text.StringBuilder();

        public SpannableStringBuilder()
        {
        }

        public SpannableStringBuilder(string text)
        {
            this.text.Append(text);
        }

        protected override string Text
        {
            get { return text.ToString(); }
        }

        /// <summary>
        /// Here and in the other Append overloads, spans already set keep their range whatever
        /// their flags; on Android a span whose end is inclusive, such as ExclusiveInclusive, grows
        /// over text appended at that end.
        /// </summary>
        public SpannableStringBuilder Append(string value)
        {
            text.Append(value);
            return this;
        }

        public SpannableStringBuilder Append(char value)
        {
            text.Append(value);
            return this;
        }

        /// <summary>Appends the text with its spans moved along.</summary>
        public SpannableStringBuilder Append(ICharSequence value)
        {
            int offset = text.Length;
            text.Append(value?.ToString());
            if (value is SpannableBase spanned)
            {
                foreach (var span in spanned.spans)
                {
                    spans.Add(new Span { What = span.What, Start = span.Start + offset, End = span.End + offset, Flags = span.Flags });
                }
            }
            return this;
        }

        public SpannableStringBuilder Append(string value, Java.Lang.Object what, SpanTypes flags)
        {
            int start = text.Length;
            text.Append(value);
            SetSpan(what, start, text.Length, flags);
            return this;
        }

        public void Clear()
        {
            text.Clear();
            spans.Clear();
        }
    }
}
