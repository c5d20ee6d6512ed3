using System;

namespace Metis.Tests
{
    /// <summary>One EngineGame for a class's tests: MonoGame starts only a few games in one process.</summary>
    public class EngineGameFixture : IDisposable
    {
        /// <summary>
        /// The game starts when the fixture is made and exits when it is disposed.
        /// </summary>
        internal readonly GameHost Host = GameHost.Start(host => new EngineGame(host));

        public void Dispose()
        {
            Host.Dispose();
        }
    }
}
