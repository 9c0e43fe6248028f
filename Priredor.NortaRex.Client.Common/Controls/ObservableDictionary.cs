using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Priredor.NortaRex.Client.Common.Controls
{
    /// <summary>
    /// A dictionary that reports its changes like an observable collection of its key/value
    /// pairs.
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>, INotifyCollectionChanged
    {
        private readonly Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public TValue this[TKey key] => dictionary[key];

        public void Add(TKey key, TValue value)
        {
            dictionary.Add(key, value);
            OnChanged();
        }

        public bool ContainsKey(TKey key)
        {
            return dictionary.ContainsKey(key);
        }

        public bool Remove(TKey key)
        {
            if (!dictionary.Remove(key))
            {
                return false;
            }
            OnChanged();
            return true;
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return dictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// A dictionary has no item order, so every change is reported as a reset.
        /// </summary>
        private void OnChanged()
        {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
