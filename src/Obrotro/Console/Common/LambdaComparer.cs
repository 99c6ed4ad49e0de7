/*
 * Adapts a comparison delegate to both IComparer<T> and the non-generic IComparer. Both are
 * implemented explicitly, so Compare is reachable only through an interface.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Obrotro.Console.Common
{
    [SuppressMessage("Microsoft.Design", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "In the process of splitting.")]
    public class LambdaComparer<T>: IComparer<T>, IComparer
    {
        private readonly Func<T, T, int> _comparer;

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "In the process of splitting.")]
        public LambdaComparer(Func<T, T, int> comparer)
        {
            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }
            _comparer = comparer;
        }

        int IComparer.Compare(object x, object y)
        {
            // The casts throw when an argument is not a T, so this path suits only collections
            // that hold T values.
            return _comparer((T) x, (T) y);
        }

        int IComparer<T>.Compare(T x, T y)
        {
            return _comparer(x, y);
        }
    }
}
