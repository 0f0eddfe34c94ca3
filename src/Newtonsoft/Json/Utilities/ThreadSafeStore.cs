/*
 * Caches one value per key, built on first request by the creator delegate. Reads look up the
 * current dictionary without locking. Writes copy the dictionary under a lock, add the entry, and
 * then swap the copy in, so the dictionary a reader holds is never changed. The creator runs
 * outside the lock, so two threads can both build a value for one key. The first value stored is
 * kept, and the later thread gets that value back.
 */
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    internal class ThreadSafeStore<TKey, TValue>
    {
        private Dictionary<TKey, TValue> _store;
        private readonly object _lock = new object();
        private readonly Func<TKey, TValue> _creator;

        public ThreadSafeStore(Func<TKey, TValue> creator)
        {
            if (creator == null)
            {
                throw new ArgumentNullException("creator");
            }

            _creator = creator;
        }

        public TValue Get(TKey key)
        {
            if (_store == null)
            {
                return AddValue(key);
            }

            TValue value;
            if (!_store.TryGetValue(key, out value))
            {
                return AddValue(key);
            }
            return value;
        }

        private TValue AddValue(TKey key)
        {
            TValue value = _creator(key);

            lock (_lock)
            {
                if (_store == null)
                {
                    _store = new Dictionary<TKey, TValue>();
                    _store[key] = value;
                }
                else
                {
                    TValue existingValue;
                    if (_store.TryGetValue(key, out existingValue))
                    {
                        return existingValue;
                    }

                    // The new entry goes into a copy, and the field is replaced only once that
                    // copy is complete.
                    Dictionary<TKey, TValue> newStore = new Dictionary<TKey, TValue>(_store);
                    newStore[key] = value;
                    _store = newStore;
                }

                return value;
            }
        }
    }
}
