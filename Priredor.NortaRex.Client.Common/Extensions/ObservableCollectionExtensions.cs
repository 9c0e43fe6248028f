/*
 * Helpers that change an ObservableCollection only through its own Add, Move and Remove, so bound
 * views see each change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Priredor.NortaRex.Client.Common.Extensions
{
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Raises one CollectionChanged notice per added item, not a single batch.
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }

        public static T Find<T>(this ObservableCollection<T> collection, Func<T, bool> predicate)
        {
            // Returns default(T), e.g. null, when no item matches.
            return collection.FirstOrDefault(predicate);
        }

        /// <summary>
        /// Sorts in place by the items' own ordering; items are moved, so bound views keep them.
        /// </summary>
        public static void Sort<T>(this ObservableCollection<T> collection)
        {
            var sorted = collection.OrderBy(item => item, Comparer<T>.Default).ToList();
            for (var i = 0; i < sorted.Count; i++)
            {
                var current = i;
                // Positions before i already hold their final items, so the search starts at i;
                // e.g. [3,1,2] sorted to [1,2,3]: i=0 finds 1 at index 1 and moves it, giving
                // [1,3,2]; i=1 finds 2 at index 2, giving [1,2,3].
                while (!Equals(collection[current], sorted[i]))
                {
                    current++;
                }
                if (current != i)
                {
                    collection.Move(current, i);
                }
            }
        }

        public static void RemoveByMatch<T>(this ObservableCollection<T> collection, Func<T, bool> predicate)
        {
            // The matches are copied with ToList first, because removing from the collection while
            // enumerating it would throw.
            foreach (var item in collection.Where(predicate).ToList())
            {
                collection.Remove(item);
            }
        }
    }
}
