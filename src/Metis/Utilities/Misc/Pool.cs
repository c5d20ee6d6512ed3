using System.Collections.Concurrent;

namespace Metis.Utilities.Misc
{
    /// <summary>
    /// Reuses returned objects of a type. Thread-safe: scripts create images off the UI thread.
    /// </summary>
    public static class Pool<T> where T : new()
    {
        private static readonly ConcurrentBag<T> _returned = new ConcurrentBag<T>();

        public static T Get()
        {
            T item;
            // Returns any previously returned item, in no set order, or else a new one. Items are
            // not reset here.
            return _returned.TryTake(out item) ? item : new T();
        }

        public static void Return(T item)
        {
            _returned.Add(item);
        }
    }
}
