/*
 * Thread-safe set built on ConcurrentDictionary: each item is a key with a null value, and
 * enumeration yields the keys.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace System.Collections.Concurrent
{
    public class ConcurrentCollection<T> : ConcurrentDictionary<T, object>, IEnumerable<T>
    {
        public IEnumerator<T> GetEnumerator()
        {
            return this.Keys.GetEnumerator();
        }

        public void Add(T item)
        {
            // Adding an item that is already present changes nothing, because TryAdd returns
            // false.
            TryAdd(item, null);
        }

        public bool Remove(T item)
        {
            object value;
            return TryRemove(item, out value);
        }

        public bool Contains(T item)
        {
            return ContainsKey(item);
        }
    }
}
