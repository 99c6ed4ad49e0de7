/*
 * Lookup helpers for IDictionary: GetValue returns a fallback without changing the dictionary,
 * while GetWithInit stores a factory-made value on a miss.
 */
using System;
using System.Collections.Generic;

namespace Obrotro.Console.Common
{
    public static class DictionaryExtensions
    {
        public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> source, TKey key, TValue defaultValue)
        {
            TValue value;
            if (!source.TryGetValue(key, out value))
            {
                value = defaultValue;
            }
            return value;
        }
/// <summary>
/// Tests whether the dictionary contains a value with the specified key. If the value does not exist initValue is used 
/// </summary>
        public static TValue GetWithInit<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> initValue)
        {
            if (dictionary == null)
            {
                throw new ArgumentNullException("dictionary");
            }

            if (initValue == null)
            {
                throw new ArgumentNullException("initValue");
            }

            TValue ret;
            // The factory runs only when the key is missing, and its result is added so later
            // calls return that stored value without calling the factory again.
            if (dictionary.TryGetValue(key, out ret) == false)
            {
                ret = initValue();
                dictionary.Add(key, ret);
            }

            return ret;
        }
    }
}
