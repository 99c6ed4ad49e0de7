/*
 * Adds AddRange to ObservableCollection so that a batch of items raises one Reset collection
 * notification instead of one Add event per item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// This class extends the observable collection to provide better support for
    /// bulk data collection changes.
    /// </summary>
    public class ObrotroObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// While this flag is set, OnCollectionChanged drops every event.
        /// </summary>
        private bool _suppressNotification;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!_suppressNotification)
            {
                base.OnCollectionChanged(e);
            }
        }

        public void AddRange(IEnumerable<T> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            // The finally block clears the flag even if enumeration or Add throws, so later
            // changes notify again. However, Reset is raised only when every item was added
            // without error.
            try
            {
                _suppressNotification = true;

                foreach (var item in list)
                {
                    Add(item);
                }
            }
            finally
            {
                _suppressNotification = false;
            }

            // Reset is raised even for an empty list, which prompts listeners to reread the whole
            // collection.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
