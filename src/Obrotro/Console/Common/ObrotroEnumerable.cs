using System;
using System.Collections.Generic;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Provides support for advanced Enumerable extensions
    /// </summary>
    public static class ObrotroEnumerable
    {
        /// <summary>
        /// Zips together two enumerables, stopping as soon as either of them runs out of elements.
        /// </summary>
        public static IEnumerable<TResult> Zip<TFirst, TSecond, TResult>(this IEnumerable<TFirst> first, IEnumerable<TSecond> second, Func<TFirst, TSecond, TResult> resultSelector)
        {
            // Arguments are checked only when enumeration starts, because this is an iterator.
            if (first == null)
            {
                throw new ArgumentNullException("first");
            }
            if (second == null)
            {
                throw new ArgumentNullException("second");
            }
            if (resultSelector == null)
            {
                throw new ArgumentNullException("resultSelector");
            }
            
            using (var firstEnumerator = first.GetEnumerator())
            {
                using (var secondEnumerator = second.GetEnumerator())
                {
                    // The first enumerator advances first, so when second is shorter, one extra
                    // element of first is consumed.
                    while (firstEnumerator.MoveNext() && secondEnumerator.MoveNext())
                    {
                        yield return resultSelector(firstEnumerator.Current, secondEnumerator.Current);
                    }
                }
            }
        } // End Method Zip
    }
}
