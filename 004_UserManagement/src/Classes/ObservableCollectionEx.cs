/*
 * Extends ObservableCollection so that a batch of changes raises one Reset notification instead of
 * one CollectionChanged event per item. While the updating flag is set, OnCollectionChanged drops
 * events; EndUpdate clears the flag and may raise Reset. AddRange opens its own update only when
 * none is open.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace UserManagement.Classes
{
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        private bool updating;
        /// <summary>
        /// Only its null state matters: a non-null value marks that BeginUpdate(true) was called.
        /// </summary>
        private T[] oldItems;

        public ObservableCollectionEx():base()
        {
        }

        public ObservableCollectionEx(IEnumerable<T> collection) : base(collection)
        {
        }

        public void BeginUpdate(bool trackChanges = false)
        {
            updating = true;

            if (trackChanges)
            {
                oldItems = new T[]{};
            }
        }

        public void EndUpdate()
        {
            if (oldItems == null)
            {
                throw new NotSupportedException("EndUpdate without parameters could be call only when BeginUpdate(true) was called before");
            }

            bool forceChangedEvent = true;
            oldItems = null;

            EndUpdate(forceChangedEvent);
        }

        public void EndUpdate(bool forceChangedEvent)
        {
            updating = false;
            if (forceChangedEvent)
            {
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!updating)
            {
                base.OnCollectionChanged(e);
            }
        }

        /// <summary>
        /// Inside an outer BeginUpdate, these adds stay silent and only the outer EndUpdate raises
        /// Reset. An empty input raises nothing, and the input is enumerated twice.
        /// </summary>
        public void AddRange(IEnumerable<T> collection)
        {
            bool beganUpdate = false;
            if (!updating)
            {
                BeginUpdate();
                beganUpdate = true;
            }

            foreach (var item in collection)
            {
                this.Add(item);
            }

            if (beganUpdate)
            {
                EndUpdate(collection.Count() > 0);
            }
        }
    }
}
