/*
 * Wraps a HashSet so data-bound views see changes. Every successful Add or Remove, and every
 * Clear, raises PropertyChanged for Count and then CollectionChanged. A change attempted from
 * inside a CollectionChanged handler throws. Duplicates and missing items change nothing and raise
 * nothing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// A simple wrapper around HashSet to provide the change notification semantics that we need to use HashSets in data binding.
    /// Note that you can only enumerate the values in the collection.  You cannot look up values, or add values unless they are equal
    /// to existing values.
    /// </summary>
    public class ObservableHashSet<T> : ICollection<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        public ObservableHashSet()
        {
            _data = new HashSet<T>();
        }

        /// <summary>
        /// A null comparer makes the HashSet use the default equality comparer for T.
        /// </summary>
        public ObservableHashSet(IEnumerable<T> collection, IEqualityComparer<T> comparer = null)
        {
            _data = new HashSet<T>(collection, comparer);
        }

        public ObservableHashSet(IEqualityComparer<T> comparer)
        {
            _data = new HashSet<T>(comparer);
        }
        
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public IEnumerator<T> GetEnumerator()
        {
            return _data.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The ICollection form drops the bool, so a duplicate add is silent there; use the public
        /// Add to learn whether the item went in.
        /// </summary>
        void ICollection<T>.Add(T item)
        {
            AddImpl(item);
        }

        public bool Add(T item)
        {
            return AddImpl(item);
        }

        /// <summary>
        /// Raises Reset even when the set was already empty.
        /// </summary>
        public void Clear()
        {
            CheckReentrancy();
            _data.Clear();
            OnCollectionChanged(NotifyCollectionChangedAction.Reset);
        }

        public bool Contains(T item)
        {
            return _data.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _data.CopyTo(array, arrayIndex);
        }

        public bool Remove(T item)
        {
            CheckReentrancy();
            var removed = _data.Remove(item);
            if (removed)
            {
                OnCollectionChanged(NotifyCollectionChangedAction.Remove, item);
            }
            return removed;
        }

        public int Count
        {
            get { return _data.Count; }
        }

        bool ICollection<T>.IsReadOnly
        {
            get { return ((ICollection<T>)_data).IsReadOnly; }
        }

        /// <summary>
        /// _busyCount is above zero only while CollectionChanged handlers run, so Add, Remove and
        /// Clear called from such a handler throw here before touching the data.
        /// </summary>
        protected virtual void CheckReentrancy()
        {
            if (_busyCount > 0)
            {
                throw new System.InvalidOperationException("Cannot modify an ObservbleHashset from a collection changed notification");
            }
        }

        private void OnPropertyChanged(string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void OnCollectionChanged(NotifyCollectionChangedAction action, object changedItem = null)
        {
            // Count is announced before the guard is raised, so the reentrancy check covers
            // CollectionChanged handlers only.
            OnPropertyChanged("Count");
            var handler = CollectionChanged;
            if (handler != null)
            {
                try
                {
                    _busyCount++;
                    // No index is passed, so Add and Remove events carry the single item with
                    // index -1; for Reset the item is null.
                    handler(this, new NotifyCollectionChangedEventArgs(action, changedItem));
                }
                finally
                {
                    // The finally restores the count even when a handler throws, so the set does
                    // not stay locked against changes.
                    _busyCount--;
                }
            }
        }

        private bool AddImpl(T item)
        {
            CheckReentrancy();
            var added = _data.Add(item);
            if (added)
            {
                OnCollectionChanged(NotifyCollectionChangedAction.Add, item);
            }
            return added;
        }

        private readonly HashSet<T> _data;

        private int _busyCount;
    }
}
