using System;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Provides base functionality that tracks changes to properties.
    /// </summary>
    public class ChangeTracker
    {
        /// <summary>
        /// Constructor for the base change tracker class.
        /// </summary>
        public ChangeTracker()
        {
            Changed = false;
        }

        /// <summary>
        /// Indicates whether any change have been made
        /// </summary>
        public bool Changed { get; private set; }

        /// <summary>
        /// Checks whether the updated value differs from the original value. 
        /// Returns null if equivalent, otherwise Changed is set and the new value is returned.
        /// </summary>
        public T? NewValueIfDifferent<T>(T originalProperty, T updateProperty) where T : struct
        {
            // Uses boxed Equals, so for a struct it compares field by field. A null result means
            // "unchanged", and Changed is never cleared again once set.
            if (originalProperty.Equals(updateProperty))
            {
                return null;
            }

            Changed = true;
            return updateProperty;
        }

        /// <summary>
        /// Checks whether the updated value differs from the original value. 
        /// Returns null if equivalent, otherwise Changed is set and the new value is returned.
        /// </summary>
        /// <remarks>Applies output to the specified object if differences are found.</remarks>
        public T? NewValueIfDifferentAndSet<T>(T originalProperty, T updateProperty, Action<T> setOutput) where T : struct
        {
            if (originalProperty.Equals(updateProperty))
            {
                return null;
            }

            // The setter runs before Changed is set, so if the setter throws, Changed is left
            // untouched.
            setOutput(updateProperty);

            Changed = true;
            return updateProperty;
        }

        /// <summary>
        /// Checks whether the updated value differs from the original value. 
        /// Returns null if equivalent, otherwise Changed is set and the new value is returned.
        /// </summary>
        public string NewValueIfDifferent(string originalProperty, string updateProperty)
        {
            // Ordinal and case-sensitive; null and "" count as different. A change to null also
            // returns null, which looks the same as "unchanged".
            if (string.Equals(originalProperty, updateProperty))
            {
                return null;
            }

            Changed = true;
            return updateProperty;
        }

        /// <summary>
        /// Checks whether the updated value differs from the original value. 
        /// Returns null if equivalent, otherwise Changed is set and the new value is returned.
        /// </summary>
        /// <remarks>Applies output to the specified object if differences are found.</remarks>
        public string NewValueIfDifferentAndSet(string originalProperty, string updateProperty, Action<string> setOutput)
        {
            if (string.Equals(originalProperty, updateProperty))
            {
                return null;
            }

            setOutput(updateProperty);

            Changed = true;
            return updateProperty;
        }

        /// <summary>
        /// Checks whether the updated value differs from the original value. 
        /// Returns null if equivalent, otherwise Changed is set and the new value is returned.
        /// </summary>
        public Guid? NewValueIfDifferent(Guid? originalProperty, Guid? updateProperty)
        {
            // Lifted equality: two nulls are equal, and a change to null returns null, the same as
            // "unchanged".
            if (originalProperty == updateProperty)
            {
                return null;
            }

            Changed = true;
            return updateProperty;
        }

        /// <summary>
        /// Checks whether the updated value differs from the original value. 
        /// Returns null if equivalent, otherwise Changed is set and the new value is returned.
        /// </summary>
        /// <remarks>Applies output to the specified object if differences are found.</remarks>
        public Guid? NewValueIfDifferentAndSet(Guid? originalProperty, Guid? updateProperty, Action<Guid?> setOutput)
        {
            if (originalProperty == updateProperty)
            {
                return null;
            }

            setOutput(updateProperty);

            Changed = true;
            return updateProperty;
        }
    }
}
