/*
 * Wraps a dictionary so entries can be added and removed from inside a ForEach callback. While
 * iterating, Add, Remove and Clear record the change in a queue. When ForEach finishes, it applies
 * queued deletions and then queued additions and updates Count. Every mutator and ForEach take the
 * dictionary's lock first, so another thread's changes wait for the iteration to end. Only the
 * iterating thread itself, which re-enters the lock, reaches the queueing branch.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Metis.Utilities.Collections
{
    public class DynamicDictionary<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> _underlyingDictionary = new Dictionary<TKey, TValue>();
        private readonly List<Tuple<TKey, TValue>> _additionQueue = new List<Tuple<TKey, TValue>>(); 
        private readonly List<Tuple<TKey, TValue>> _deletionQueue = new List<Tuple<TKey, TValue>>();
        private volatile bool _iterating;

        public void Add(TKey key, TValue value)
        {
            lock(_underlyingDictionary) {
                lock(_additionQueue) {
                    if(_iterating) {
                        _additionQueue.Add(Tuple.Create(key, value));
                    }
                    else {
                        _underlyingDictionary.Add(key, value);
                        Count++;
                    }
                }
            }
        }

        public void Clear()
        {
            lock(_underlyingDictionary) {
                lock(_deletionQueue) {
                    if(_iterating) {
                        // Clear during iteration queues only the entries present now, so entries
                        // added later in the same ForEach survive.
                        _deletionQueue.AddRange(_underlyingDictionary.Select(kvp => Tuple.Create(kvp.Key, kvp.Value)));
                    }
                    else {
                        _underlyingDictionary.Clear();
                        Count = 0;
                    }
                }
            }
        }

        public bool ContainsKey(TKey key)
        {
            // Reads without locking and ignores queued changes, so a key removed during ForEach
            // still reports as present until iteration ends.
            return _underlyingDictionary.ContainsKey(key);
        }

        public bool Remove(TKey key)
        {
            lock(_underlyingDictionary) {
                lock(_deletionQueue) {
                    if(_underlyingDictionary.ContainsKey(key)) {
                        if(_iterating) {
                            // The pair is queued and true is returned at once; Count drops only
                            // when ForEach applies the removal.
                            _deletionQueue.Add(Tuple.Create(key, _underlyingDictionary[key]));
                            return true;
                        }
                        Count--;
                        return _underlyingDictionary.Remove(key);
                    }
                    return false;
                }
            }
        }

        public int Count { get; private set; }

        public void ForEach(Action<KeyValuePair<TKey, TValue>> action)
        {
            lock(_underlyingDictionary) {
                _iterating = true;
                try {
                    foreach(var kvp in _underlyingDictionary) {
                        action(kvp);
                    }
                }
                finally {
                    lock(_deletionQueue) {
                        // Deletions run before additions, so a callback that removes key a and
                        // adds a with value 2 leaves a mapped to 2.
                        foreach(var item in _deletionQueue) {
                            var success = _underlyingDictionary.Remove(item.Item1);
                            if(success) Count--;
                        }
                    }
                    lock(_additionQueue) {
                        foreach(var item in _additionQueue) {
                            _underlyingDictionary.Add(item.Item1, item.Item2);
                            Count++;
                        }
                    }
                    _deletionQueue.Clear();
                    _additionQueue.Clear();
                    _iterating = false;
                }
            }
        }

        public void ForEachKey(Action<TKey> action)
        {
            ForEach(obj => action(obj.Key));
        }

        public void ForEachValue(Action<TValue> action)
        {
            ForEach(obj => action(obj.Value));
        }

        public TValue this[TKey key] {
            get { return _underlyingDictionary[key]; }
        }
    }
}
