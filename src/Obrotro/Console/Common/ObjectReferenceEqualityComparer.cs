using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Provides a reference equality comparer than can be used with dictionaries and hashsets.
    /// Unfortunately ReferenceEqualityComparer is internal is .NET framework, hence the creation
    /// of this class in Common.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ObjectReferenceEqualityComparer<T> : EqualityComparer<T>
    {
        private static readonly ObjectReferenceEqualityComparer<T> _instance = new ObjectReferenceEqualityComparer<T>();

        public static ObjectReferenceEqualityComparer<T> Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Identity only; any Equals override on T is bypassed. For a value type each argument is
        /// boxed separately, so two equal values generally compare unequal.
        /// </summary>
        public override bool Equals(T x, T y)
        {
            return ReferenceEquals(x, y);
        }

        public override int GetHashCode(T obj)
        {
            // Ignores any GetHashCode override, so hashes stay consistent with reference identity.
            return RuntimeHelpers.GetHashCode(obj);
        }
    }

    public class ObjectReferenceEqualityComparer : ObjectReferenceEqualityComparer<object>
    {
        private static readonly ObjectReferenceEqualityComparer _instance = new ObjectReferenceEqualityComparer();

        /// <summary>
        /// Hides the generic Instance so callers get the non-generic type.
        /// </summary>
        public new static ObjectReferenceEqualityComparer Instance
        {
            get { return _instance; }
        }
    }
}
