using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework;

namespace Metis.Tests
{
    /// <summary>
    /// Runs one game at a time, all on one thread for the whole test run (MonoGame keeps its window and GL context
    /// on the thread that made them), and runs a test's actions on that thread between frames.
    /// </summary>
    internal sealed class GameHost : IDisposable
    {
        /// <summary>
        /// Game runs queued here are taken one at a time by the single game thread.
        /// </summary>
        private static readonly BlockingCollection<Action> _games = new BlockingCollection<Action>();
        // Every game stays referenced: a finalized window or GL context breaks the games after it.
        private static readonly List<Microsoft.Xna.Framework.Game> _started = new List<Microsoft.Xna.Framework.Game>();

        private readonly ConcurrentQueue<Action> _frameActions = new ConcurrentQueue<Action>();
        private readonly ManualResetEventSlim _running = new ManualResetEventSlim();
        private readonly ManualResetEventSlim _ended = new ManualResetEventSlim();
        private Exception _error;

        public Microsoft.Xna.Framework.Game Game { get; private set; }

        static GameHost()
        {
            // As a background thread, it does not keep the test process alive after the tests end.
            new Thread(() => {
                foreach (var run in _games.GetConsumingEnumerable()) {
                    run();
                }
            }) { IsBackground = true }.Start();
        }

        public static GameHost Start(Func<GameHost, Microsoft.Xna.Framework.Game> create)
        {
            var host = new GameHost();
            _games.Add(() => {
                try {
                    // Run returns once the game exits; a disposed game leaves MonoGame unable to start the next one.
                    host.Game = create(host);
                    _started.Add(host.Game);
                    host.Game.Run();
                }
                catch (Exception e) {
                    host._error = e;
                }
                // Setting _running here too means a game that fails before its first frame does
                // not hold Start for the full 60 s.
                host._running.Set();
                host._ended.Set();
            });
            // Start returns after the first frame, after a failed start, or after 60 s.
            host._running.Wait(TimeSpan.FromSeconds(60));
            host.ThrowIfFailed();
            return host;
        }

        /// <summary>Called by the hosted game at the end of each Update.</summary>
        public void Frame()
        {
            // Every frame sets _running, but only the first one matters to Start.
            _running.Set();
            Action action;
            // Actions queued while this loop runs are still run in this same frame.
            while (_frameActions.TryDequeue(out action)) {
                action();
            }
        }

        /// <summary>
        /// Runs the function on the game thread at the end of the next frame and blocks the caller
        /// for up to 30 s. Its exception is rethrown wrapped in an AggregateException. Calling this
        /// from the game thread would wait for a frame that cannot come.
        /// </summary>
        public T OnGameThread<T>(Func<T> function)
        {
            T result = default(T);
            Exception error = null;
            var done = new ManualResetEventSlim();
            _frameActions.Enqueue(() => {
                try {
                    result = function();
                }
                catch (Exception e) {
                    error = e;
                }
                done.Set();
            });
            // On a timeout, a game that has stopped is reported by its own error first.
            if (!done.Wait(TimeSpan.FromSeconds(30))) {
                ThrowIfFailed();
                throw new TimeoutException("the game ran no frame");
            }
            if (error != null) {
                throw new AggregateException(error);
            }
            return result;
        }

        public void OnGameThread(Action action)
        {
            OnGameThread(() => {
                action();
                return 0;
            });
        }

        /// <summary>Waits until the condition, checked on the game thread, holds.</summary>
        public bool WaitFor(Func<bool> condition, double seconds = 10)
        {
            var clock = Stopwatch.StartNew();
            // The condition is checked once per frame call, about every 20 ms plus a frame.
            while (clock.Elapsed.TotalSeconds < seconds) {
                if (OnGameThread(condition)) {
                    return true;
                }
                Thread.Sleep(20);
            }
            return false;
        }

        /// <summary>Moves the pointer to a point of the window, which also gives the window the keyboard: no window manager runs.</summary>
        public void MoveMouse(int x, int y)
        {
            // Mouse.SetPosition runs on the game thread. The pause gives the game frames to read
            // the new position.
            OnGameThread(() => Microsoft.Xna.Framework.Input.Mouse.SetPosition(x, y));
            Thread.Sleep(100);
        }

        public void Press(string key)
        {
            // The key is held 60 ms. The 250 ms pause afterwards outlasts the 0.2 s input delay,
            // so the next press is read.
            Xdotool("keydown " + key);
            Thread.Sleep(60);
            Xdotool("keyup " + key);
            Thread.Sleep(250);
        }

        public void Click()
        {
            Xdotool("mousedown 1");
            Thread.Sleep(60);
            Xdotool("mouseup 1");
            Thread.Sleep(250);
        }

        private static void Xdotool(string arguments)
        {
            // Waiting for each xdotool run to exit keeps the down and up events in order.
            using (var xdotool = Process.Start("xdotool", arguments)) {
                xdotool.WaitForExit();
            }
        }

        private void ThrowIfFailed()
        {
            if (_error != null) {
                throw new AggregateException(_error);
            }
        }

        public void Dispose()
        {
            if (!_ended.IsSet) {
                // Exit is queued as a frame action so it runs on the game thread. Dispose then
                // waits up to 30 s for Run to return.
                _frameActions.Enqueue(() => {
                    // The window stays after the game: out of the way of the next game's pointer and keys.
                    Game.Window.Position = new Point(-2000, -2000);
                    Game.Exit();
                });
                _ended.Wait(TimeSpan.FromSeconds(30));
            }
            // Errors from create or Run surface here, even when the game had already ended.
            ThrowIfFailed();
        }
    }
}
