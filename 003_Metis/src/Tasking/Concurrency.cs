using System;
using System.Threading;
using System.Threading.Tasks;
using Metis.Framework;
using Metis.Services;

namespace Metis.Tasking
{
    public static class Concurrency
    {
        public static void StartBackground(Action action)
        {
            new Thread(() => action()) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Blocks the calling thread for that many seconds of game time.
        /// </summary>
        public static void Wait(float seconds)
        {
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
