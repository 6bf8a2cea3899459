/*
 * Sequence helpers built on LINQ for appending single items, testing emptiness, padding to a
 * minimum length, and splitting into fixed-size chunks that read lazily from one shared
 * enumerator.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telvimex.AccuChekConnect.Core.Extensions
{
  public static class EnumerableExtensions
  {
    public static IEnumerable<T> Concat<T>(this IEnumerable<T> target, T additional)
    {
      return target.Concat(new T[] { additional });
    }

    public static IEnumerable<T> ConcatIf<T>(this IEnumerable<T> target, T additional, Func<bool> onlyIf)
    {
      // The condition is tested once, at call time, not when the result is enumerated.
      if (!onlyIf())
        return target;
      return target.Concat(additional);
    }

    public static bool IsEmpty<T>(this IEnumerable<T> target)
    {
      return !target.Any();
    }

    public static bool None<T>(this IEnumerable<T> target, Func<T, bool> predicate)
    {
      return !target.Any(predicate);
    }

    public static IEnumerable<T> PadTo<T>(this IEnumerable<T> target, int minLength, T padValue)
    {
      // The input is buffered on first enumeration so its count is known before padding; [a,b]
      // with minLength 4 yields a,b,pad,pad, and longer input passes through whole.
      T[] items = target.ToArray();
      int count = items.Length;
      foreach (T obj in items)
        yield return obj;
      while (count < minLength)
      {
        yield return padValue;
        int previous = count;
        count = 1 + previous;
      }
    }

    public static IEnumerable<IEnumerable<T>> Partition<T>(this IEnumerable<T> input, int size)
    {
      if (size == 0)
        throw new System.ArgumentException("zero sized partitions are not supported", "size");
      using (IEnumerator<T> itemsAsEnumerable = input.GetEnumerator())
      {
        // Each chunk reads from this same enumerator, so chunks must be consumed fully and in
        // order; 5 items at size 2 give [1,2],[3,4],[5].
        while (itemsAsEnumerable.MoveNext())
          yield return EnumerableExtensions.NextN<T>(itemsAsEnumerable, size);
      }
    }

    private static IEnumerable<T> NextN<T>(IEnumerator<T> items, int n)
    {
      if (n != 0)
      {
        int count = 0;
        do
        {
          // Current is already positioned by the caller's MoveNext, so the loop yields first and
          // advances only while the chunk is short of n.
          yield return items.Current;
          int previous = count;
          count = 1 + previous;
        }
        while (count < n && items.MoveNext());
      }
    }
  }
}
