using System;
using System.Collections.Concurrent;

namespace Metis.Framework
{
    /// <summary>
    /// The engine's service registry: the game adds each service once, everything else gets it by type.
    /// </summary>
    public static class MetisServices
    {
        private static readonly ConcurrentDictionary<Type, object> _services = new ConcurrentDictionary<Type, object>();

        /// <summary>
        /// Keyed by T as written at the call site, not the runtime type; adding the same T again
        /// replaces the earlier service.
        /// </summary>
        public static void Add<T>(T service)
        {
            _services[typeof(T)] = service;
        }

        public static T Get<T>()
        {
            // Throws KeyNotFoundException when nothing was added under exactly T.
            return (T)_services[typeof(T)];
        }
    }
}
