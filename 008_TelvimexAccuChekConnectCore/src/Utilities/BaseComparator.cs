namespace Telvimex.AccuChekConnect.Core.Utilities
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The base comparator.
    /// </summary>
    /// <typeparam name="T">Type parameter
    /// </typeparam>
    public abstract class BaseComparator<T> : IComparer<T>
        where T : class
    {
        /// <summary>
        /// The compare child.
        /// </summary>
        /// <param name="object1">
        /// The object 1.
        /// </param>
        /// <param name="object2">
        /// The object 2.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        public abstract int Compare(T object1, T object2);
    }
}
