/*
 * Runs callbacks after a delay; Update must be called to fire them.
 */
using System;

namespace Metis.Services
{
    public interface ITimerManager
    {
        void AddTimer(float seconds, Action callback);
        void Update();
    }
}
