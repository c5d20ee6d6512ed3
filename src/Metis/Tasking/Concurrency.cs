using System;
using System.Threading;
using System.Threading.Tasks;
using Metis.Framework;
using Metis.Services;

namespace Metis.Tasking
{
    public static class Concurrency
    {
        /// <summary>
        /// Runs the action on a background thread; the task returned is done when the action is.
        /// </summary>
        public static Task StartBackground(Action action)
        {
            var done = new TaskCompletionSource();
            // As a background thread it does not keep the process alive at exit.
            new Thread(() => { action(); done.SetResult(); }) { IsBackground = true }.Start();
            return done.Task;
        }

        /// <summary>
        /// Blocks the calling thread for that many seconds of game time.
        /// </summary>
        public static void Wait(float seconds)
        {
            // Returns only once the timer manager calls Set after the given seconds. The event is
            // disposed only after Wait returns.
            using (var elapsed = new ManualResetEventSlim()) {
                MetisServices.Get<ITimerManager>().AddTimer(seconds, elapsed.Set);
                elapsed.Wait();
            }
        }

        public static void Await(Task task)
        {
            task.Wait();
        }
    }
}
