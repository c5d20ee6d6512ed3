using System;
using System.Collections.Concurrent;

namespace Metis.Scripting
{
    /// <summary>
    /// The libraries that a script calls, by type.
    /// </summary>
    public class ScriptCommands
    {
        private readonly ConcurrentDictionary<Type, object> _libraries = new ConcurrentDictionary<Type, object>();

        public void AddLibrary<T>(T library)
        {
            // Keyed by T, not the runtime type, and adding again replaces the entry.
            _libraries[typeof(T)] = library;
        }

        public T GetLibrary<T>()
        {
            return (T)_libraries[typeof(T)];
        }
    }
}
