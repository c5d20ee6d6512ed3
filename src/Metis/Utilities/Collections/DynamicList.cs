/*
 * Holds a list that can be changed from inside a ForEach callback. Changes made during iteration
 * wait in addition and deletion queues. The finally block applies them, deletions first, once the
 * loop ends or throws. Count is a separate counter updated with each applied change. Mutators and
 * ForEach lock the underlying list first, so another thread blocks until an iteration ends, while
 * the iterating thread re-enters the lock and is routed to the queues.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Metis.Utilities.Collections
{
    /// <summary>
    /// A list data structure that supports additions/deletions while iterating. Thread-safe
    /// </summary>
    /// <typeparam name="T">Type of the contained items</typeparam>
    public class DynamicList<T> : IEnumerable<T>
    {
        private readonly List<T> _underlyingList;
        private readonly List<T> _additionQueue = new List<T>(); 
        private readonly List<T> _deletionQueue = new List<T>();
        private volatile bool _iterating;

        public DynamicList()
        {
            _underlyingList = new List<T>();
        }

        public DynamicList(int capacity)
        {
            _underlyingList = new List<T>(capacity);
        }

        public DynamicList(IEnumerable<T> collection)
        {
            _underlyingList = new List<T>(collection);   
        }

        /// <summary>
        /// Adds to the underlying list immediately if not iterating, otherwise queues it for future addition
        /// </summary>
        /// <param name="obj">object to add</param>
        public void Add(T obj)
        {
            lock(_underlyingList) {
                lock(_additionQueue) {
                    if(_iterating) {
                        _additionQueue.Add(obj);
                    }
                    else {
                        _underlyingList.Add(obj);
                        Count++;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the underlying list immediately if not iterating, otherwise queues all elements for deletion
        /// </summary>
        public void Clear()
        {
            lock(_underlyingList) {
                lock(_deletionQueue) {
                    if(_iterating) {
                        // Every current element is queued, so items added later in the same
                        // ForEach remain after it finishes.
                        _deletionQueue.AddRange(_underlyingList);
                    }
                    else {
                        _underlyingList.Clear();
                        Count = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Contains and CopyTo read the list without its lock and see only changes already applied.
        /// </summary>
        public bool Contains(T item)
        {
            return _underlyingList.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _underlyingList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes immediately if not iterating, otherwise queues for future deletion
        /// </summary>
        /// <param name="item">element to remove</param>
        public bool Remove(T item)
        {
            lock(_underlyingList) {
                // An item only waiting in the addition queue is not in the list yet, so removing
                // it during the same iteration returns false.
                if(_underlyingList.Contains(item)) {
                    if(_iterating) {
                        lock(_deletionQueue) {
                            _deletionQueue.Add(item);
                        }
                    return true;
                    }
                    Count--;
                    return _underlyingList.Remove(item);
                }
                return false;
            }
        }


        public int Count { get; private set; }

        public void ForEach(Action<T> action)
        {
            lock(_underlyingList) {
                _iterating = true;
                try {
                    foreach(var item in _underlyingList) {
                        action(item);
                    }
                }
                finally {
                    lock(_deletionQueue) {
                        foreach(var item in _deletionQueue) {
                            // List.Remove drops the first match, so an item queued twice removes
                            // two occurrences when both exist, and Count falls by one per
                            // successful removal.
                            Count += _underlyingList.Remove(item) ? -1 : 0;
                        }
                    }
                    lock(_additionQueue) {
                        foreach(var item in _additionQueue) {
                            _underlyingList.Add(item);
                            Count++;
                        }
                    }
                    _deletionQueue.Clear();
                    _additionQueue.Clear();
                    _iterating = false;
                }
            }
        }

        /// <summary>
        /// Enumerating through foreach or LINQ uses the raw list enumerator without setting
        /// _iterating, so changing the list during such a loop makes the List enumerator throw
        /// InvalidOperationException.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return _underlyingList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _underlyingList.GetEnumerator();
        }
    }
}
