using System;
using System.ComponentModel;

namespace Obrotro.Console.Common
{
    // Represents a property to sort by and the direction of the sort

    // Example: new SortCriteria("FriendlyName", ListSortDirection.Descending)

    public sealed class SortCriteria : ICloneable
    {
        public SortCriteria(string property, ListSortDirection direction)
        {
            this.Property = property;
            this.SortDirection = direction;
        }

        public string Property { get; private set; }

        public ListSortDirection SortDirection { get; private set; }

        public object Clone()
        {
            // A shallow copy is enough because both members are a string and an enum.
            return this.MemberwiseClone();
        }
    }
}
