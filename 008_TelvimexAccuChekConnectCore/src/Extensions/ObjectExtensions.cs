using System;

namespace Telvimex.AccuChekConnect.Core.Extensions
{
    public static class ObjectExt
    {
        /// <summary>
        /// Applies the function to a present value; a missing value gives the default instead.
        /// </summary>
        public static TResult Maybe<T, TResult>(this T value, Func<T, TResult> function, TResult defaultValue = default(TResult))
            where T : class
        {
            return value == null ? defaultValue : function(value);
        }

        /// <summary>
        /// Runs the action only for a present value.
        /// </summary>
        public static void Maybe<T>(this T value, Action<T> action) where T : class
        {
            if (value != null)
            {
                action(value);
            }
        }
    }
}
