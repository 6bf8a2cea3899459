using System.Collections.Generic;

namespace Telvimex.AccuChekConnect.Core.Extensions.Dictionary
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// The value stored under the key, or the given default when the key is absent.
        /// </summary>
        public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
        {
            TValue value;
            return key != null && dictionary.TryGetValue(key, out value) ? value : defaultValue;
        }
    }
}
