/*
 * Plays the game's own Game1 from its first line to its credits in an 800x600 window by driving
 * key presses through a GameHost. Each loop pass reads the screen on the game thread. If options
 * are shown, it steps the marked one toward the next entry of PICKS and confirms it. If a line of
 * text is shown, it records the line and advances. The loop ends when "Thanks for playing!" is
 * seen or six minutes pass. HostedGame1 calls the host's Frame after every game update, and the
 * asserts then check the recorded lines and the number of picks made.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Xunit;

namespace Metis.Tests
{
    public class VestibuleTests
    {
        /// <summary>GuiTest.Game1 as the game's start makes it, in an 800x600 window, hosted for the test.</summary>
        private class HostedGame1 : GuiTest.Game1
        {
            private readonly GameHost _host;

            public HostedGame1(GameHost host)
            {
                _host = host;
                // The preferred 800x600 size is set in the constructor, before the game runs and
                // its device is created.
                var graphics = (GraphicsDeviceManager)Services.GetService(typeof(IGraphicsDeviceManager));
                graphics.PreferredBackBufferWidth = 800;
                graphics.PreferredBackBufferHeight = 600;
            }

            protected override void Update(GameTime gameTime)
            {
                base.Update(gameTime);
                // The host learns of each frame only after the game's own update for that frame
                // has run.
                _host.Frame();
            }
        }

        // The options picked, 1-based: the compartment, a nap, the aisle, the next car, the man, "I'll see you around",
        // talk to Edgar again, where he is headed, his trial, "Do what you want", the door, the emergency brake.
        private static readonly int[] PICKS = { 1, 2, 1, 2, 1, 3, 1, 2, 2, 2, 4, 2 };

        [Fact]
        public void ThePlayerReadsAndChoosesFromTheFirstLineToTheCredits()
        {
            var seen = new List<string>();
            int pick = 0;
            using (var host = GameHost.Start(h => new HostedGame1(h))) {
                host.MoveMouse(400, 60);
                var clock = Stopwatch.StartNew();
                // The six-minute cap makes a game that stalls fail the test instead of hanging it.
                while (seen.LastOrDefault() != "Thanks for playing!" && clock.Elapsed.TotalMinutes < 6) {
                    var screen = host.OnGameThread(Screen.Read);
                    if (screen.Options.Count > 0) {
                        // PICKS is 1-based and Marked is 0-based, so PICKS[0] = 1 means option
                        // index 0.
                        int wanted = PICKS[pick] - 1;
                        if (screen.Marked != wanted) {
                            // One key per pass, then the screen is read again: with Marked 0 and
                            // wanted 2, two passes press Down before Return is pressed.
                            host.Press(screen.Marked < wanted ? "Down" : "Up");
                            continue;
                        }
                        host.Press("Return");
                        // Waiting for the options to close keeps the same menu from being read
                        // again and counted as a second pick.
                        Assert.True(host.WaitFor(() => Screen.Read().Options.Count == 0));
                        pick++;
                    }
                    else if (screen.Text != null) {
                        // A line can be read on several passes before Return takes effect, so only
                        // a change from the last recorded line is added.
                        if (seen.LastOrDefault() != screen.Text) {
                            seen.Add(screen.Text);
                        }
                        host.Press("Return");
                    }
                    else {
                        // Neither options nor text are readable, for instance between scenes, so
                        // the loop waits briefly.
                        Thread.Sleep(50);
                    }
                }
            }

            Assert.Equal("Gale: So here we are...", seen.First());
            // Every entry of PICKS must have been used.
            Assert.Equal(PICKS.Length, pick);
            // Repeats in a row are already dropped, so this checks that the line comes up only
            // once in the whole story.
            Assert.Single(seen, line => line == "Gale: Um, hello?");
            Assert.Contains("Edgar: Don't get lost.", seen);
            Assert.Contains("I've waited in indecison for long enough.", seen);
            Assert.Contains("Edgar: Ah, hell. Might as well. Ain't doing nobody a lick of good while I'm here.", seen);
            Assert.Equal("Thanks for playing!", seen.Last());
        }
    }
}
