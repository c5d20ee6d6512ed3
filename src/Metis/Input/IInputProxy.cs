using System;

namespace Metis.Input
{
    /// <summary>
    /// An input that calls its listeners. Each registration returns its own deregister Action.
    /// </summary>
    public interface IInputProxy
    {
        /// <returns>the Action that deregisters the callback</returns>
        Action RegisterListener(Action callback);

        /// <returns>the Action that deregisters the callback</returns>
        Action RegisterListenerWithCursor(Action<int, int> callback);
    }
}
