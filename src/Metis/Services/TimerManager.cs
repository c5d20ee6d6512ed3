/*
 * Stores each timer as an absolute due time paired with its callback. Update compares the due
 * times against the current game time, so timers fire only when Update is called. Each fires once,
 * because it is removed as it fires.
 */
using System;
using Metis.Framework;
using Metis.Utilities.Collections;

namespace Metis.Services
{
    /// <summary>
    /// Calls each timer's callback once its seconds of game time have passed.
    /// </summary>
    public class TimerManager : ITimerManager, IService
    {
        private readonly ITimeManager _time;
        private readonly DynamicList<Tuple<float, Action>> _timers = new DynamicList<Tuple<float, Action>>();

        public TimerManager(ITimeManager time)
        {
            _time = time;
        }

        public void AddTimer(float seconds, Action callback)
        {
            // Due times are absolute: a timer added at time 10 with 2.5 seconds fires on the first
            // Update at or after 12.5, and zero or negative seconds fire on the next Update.
            _timers.Add(Tuple.Create(_time.GetCurrentTime() + seconds, callback));
        }

        public void Update()
        {
            float now = _time.GetCurrentTime();
            // Now is read once, so every timer due by the start of this Update fires in it.
            _timers.ForEach(timer => {
                if (timer.Item1 <= now) {
                    // Removed before the callback runs, so it does not fire again even if the
                    // callback throws.
                    _timers.Remove(timer);
                    timer.Item2();
                }
            });
        }
    }
}
