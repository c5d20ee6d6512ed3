using System;
using System.Collections.Generic;
using System.Linq;

namespace Metis.Input
{
    /// <summary>
    /// One input made of several: a listener registers on all of them, and one Action deregisters it from all.
    /// </summary>
    public class MultiInputProxy : IInputProxy
    {
        private readonly List<IInputProxy> _proxies = new List<IInputProxy>();

        public void AddInputProxy(IInputProxy proxy)
        {
            // A proxy added later does not receive listeners that were registered earlier.
            _proxies.Add(proxy);
        }

        public Action RegisterListener(Action callback)
        {
            // ToList registers on every proxy now. Left lazy, the Select would run only when the
            // deregister is called.
            return Combine(_proxies.Select(proxy => proxy.RegisterListener(callback)).ToList());
        }

        public Action RegisterListenerWithCursor(Action<int, int> callback)
        {
            return Combine(_proxies.Select(proxy => proxy.RegisterListenerWithCursor(callback)).ToList());
        }

        private static Action Combine(List<Action> deregisters)
        {
            return () => deregisters.ForEach(deregister => deregister());
        }
    }
}
