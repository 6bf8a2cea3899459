/*
 * Builds an IEqualityComparer from a delegate; the static Create lets the type argument be
 * inferred from the lambda.
 */
using System;
using System.Collections.Generic;

namespace Telvimex.AccuChekConnect.Core.Utilities
{
    public static class Equal
    {
        public static Equal<T> Create<T>(Func<T, T, bool> checker)
        {
            return new Equal<T>(checker);
        }
    }

    public class Equal<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> _checker;

        public Equal(Func<T, T, bool> checker)
        {
            _checker = checker;
        }

        public bool Equals(T x, T y)
        {
            return _checker(x, y);
        }

        public int GetHashCode(T obj)
        {
            // Every object hashes to 0, so hash-based collections put all items in one bucket and
            // decide equality only through the checker.
            return 0;
        }
    }
}
