/*
 * Builds an EqualityComparer<T> from two delegates so that dictionaries and hash sets can use
 * custom equality. The two delegates must agree: values that equalsFunction calls equal have to
 * get the same hash from getHashCodeFunction, or hashed lookups will miss them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Default equality comparer that uses user-provided functions to determine equality and hash code
    /// </summary>
    /// <typeparam name="T">Type of the object to compare</typeparam>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "In the process of splitting.")]
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "In the process of splitting.")]
    public class LambdaEqualityComparer<T>: EqualityComparer<T>
    {
        private readonly Func<T, T, bool> _equalsFunction;
        private readonly Func<T, int> _getHashCodeFunction;

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "In the process of splitting.")]
        public LambdaEqualityComparer(Func<T, T, bool> equalsFunction, Func<T, int> getHashCodeFunction)
        {
            if (equalsFunction == null)
            {
                throw new ArgumentNullException("equalsFunction");
            }
            if (getHashCodeFunction == null)
            {
                throw new ArgumentNullException("getHashCodeFunction");
            }
            _equalsFunction = equalsFunction;
            _getHashCodeFunction = getHashCodeFunction;
        }

        public override bool Equals(T x, T y)
        {
            // Nulls go straight to the delegate. This override replaces the base comparer's own
            // null handling, so the delegate must cope with nulls itself.
            return _equalsFunction(x, y);
        }

        public override int GetHashCode(T obj)
        {
            // Hashed collections call this first and call Equals only for entries whose hashes
            // match.
            return _getHashCodeFunction(obj);
        }
    }
}
