/*
 * Drives the script libraries against one EngineGame shared by the class. Each blocking call, such
 * as ShowText or ShowMenu, runs on a Task while the code here presses keys and moves the pointer
 * through GameHost. It reads what is shown with Screen.Read on the game thread. The game and its
 * layers last across these methods, so each one waits for what it expects to see.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Metis.Framework;
using Metis.Graphics;
using Metis.Gui;
using Metis.Scripting.Libraries;
using Metis.Services;
using Metis.Tasking;
using Xunit;

namespace Metis.Tests
{
    /// <summary>The rules that the script's calls rest on, called from a thread of the test's as a script calls them.</summary>
    public class ScriptLibraryTests : IClassFixture<EngineGameFixture>
    {
        private readonly GameHost _host;

        public ScriptLibraryTests(EngineGameFixture game)
        {
            _host = game.Host;
        }

        /// <summary>
        /// How long to wait for a script call to return after the last key or click.
        /// </summary>
        private static readonly TimeSpan PATIENCE = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Moving the pointer into the window gives it the keyboard, so the key presses that follow
        /// reach the game.
        /// </summary>
        private static GuiLibrary Gui(GameHost host)
        {
            var game = (EngineGame)host.Game;
            host.MoveMouse(400, 20);
            return new GuiLibrary(game.Confirm, game.Cancel, game.Up, game.Down);
        }

        /// <summary>
        /// Read on the game thread between frames, in step with the timers and tweens.
        /// </summary>
        private static float GameTime(GameHost host)
        {
            return host.OnGameThread(() => MetisServices.Get<ITimeManager>().GetCurrentTime());
        }

        [Fact]
        public void ShowTextWrapsTheLineToTheBoxThenTheFirstConfirmShowsItWholeAndTheSecondClosesIt()
        {
            var host = _host;
            var gui = Gui(host);
            // Five copies of the sentence make a line far wider than the box, so it must wrap.
            var line = string.Join(" ", Enumerable.Repeat("The train hurtles ever onward down the tracks.", 5));
            var shown = Task.Run(() => gui.ShowText(line));

            Assert.True(host.WaitFor(() => Screen.Read().Text != null));
            // Screen.Read turns newlines back into spaces, so equality with the unwrapped line
            // shows that wrapping only turned spaces into breaks.
            var typing = host.OnGameThread(Screen.Read);
            Assert.Equal(line, typing.Text);
            Assert.False(typing.WholeText);
            // The widest wrapped row, measured with the dialog font, must fit the 800-pixel window
            // with 32 to spare.
            var widest = host.OnGameThread(() => ((TextDrawable)((Window)Screen.TopLayer().First()).Contents)
                .Text.Split('\n').Max(row => MetisServices.Get<IFontManager>().DialogFont.MeasureString(row).X));
            Assert.InRange(widest, 1, 800 - 32);

            host.Press("Return");
            Assert.True(host.WaitFor(() => Screen.Read().WholeText));
            // After the first Enter the text is whole, but ShowText has still not returned half a
            // second later. Only the second Enter closes the box.
            Assert.False(shown.Wait(500));

            host.Press("Return");
            Assert.True(shown.Wait(PATIENCE));
            Assert.Null(host.OnGameThread(Screen.Read).Text);
        }

        [Fact]
        public void ShowMenuMarksTheFirstOptionMovesTheMarkWithUpAndDownAndConfirmPicksTheMarkedOneCountingFromOne()
        {
            var host = _host;
            var gui = Gui(host);
            var menu = Task.Run(() => gui.ShowMenu("Go to my compartment", "Go to the next car", "Look out the window"));
            Assert.True(host.WaitFor(() => Screen.Read().Marked == 0));

            // Three presses of Down from the first of three options end on the third, so the mark
            // stops at the last option instead of wrapping.
            host.Press("Down");
            host.Press("Down");
            host.Press("Down");
            Assert.True(host.WaitFor(() => Screen.Read().Marked == 2));
            host.Press("Up");
            Assert.True(host.WaitFor(() => Screen.Read().Marked == 1));

            // Confirming the second option returns 2: the result counts from one.
            host.Press("Return");
            Assert.True(menu.Wait(PATIENCE));
            Assert.Equal(2, menu.Result);
            Assert.Empty(host.OnGameThread(Screen.Read).Options);
        }

        [Fact]
        public void ShowMenuPicksTheOptionClicked()
        {
            var host = _host;
            var gui = Gui(host);
            var menu = Task.Run(() => gui.ShowMenu("Talk to the man", "Go to the previous car", "Go to the door"));
            Assert.True(host.WaitFor(() => Screen.Read().Marked == 0));

            // The last button is the third option. Moving the pointer to its middle marks it, and
            // the click then picks it.
            var door = host.OnGameThread(() => Screen.TopLayer().OfType<Button>().Last());
            host.MoveMouse((int)door.Position.X + door.Width / 2, (int)door.Position.Y + door.Height / 2);
            Assert.True(host.WaitFor(() => Screen.Read().Marked == 2));
            host.Click();

            Assert.True(menu.Wait(PATIENCE));
            Assert.Equal(3, menu.Result);
        }

        [Fact]
        public void FadeToReturnsWhenTheImageStandsAtItsAlphaAndFadeToAsyncAtOnce()
        {
            var host = _host;
            var images = new ImageLibrary();
            var image = images.CreateTransparentImage("char/conductor");
            // The image starts fully transparent and is already on the top layer.
            Assert.Equal(0, image.Alpha);
            Assert.True(host.OnGameThread(() => Screen.TopLayer().Contains(image)));

            var start = GameTime(host);
            // FadeTo blocks until the fade ends, so at least 0.5 seconds of game time pass; the
            // limit of 5 allows for slow frames.
            images.FadeTo(image, 0.75f, 0.5f);
            Assert.InRange(GameTime(host) - start, 0.5f, 5);
            Assert.Equal(0.75f, image.Alpha);

            // FadeToAsync returns at once, with its task still running.
            var fading = images.FadeToAsync(image, 0, 0.5f);
            Assert.False(fading.IsCompleted);
            Concurrency.Await(fading);
            Assert.Equal(0, image.Alpha);

            start = GameTime(host);
            Concurrency.Await(image.Fade(1, 0.3f));
            Assert.InRange(GameTime(host) - start, 0.3f, 5);
            Assert.Equal(1, image.Alpha);
        }

        [Fact]
        public void WaitReturnsAfterItsSecondsOfGameTime()
        {
            var host = _host;
            var start = GameTime(host);
            // Wait blocks this thread on a game timer, so at least 0.5 seconds of game time pass
            // before it returns.
            Concurrency.Wait(0.5f);
            Assert.InRange(GameTime(host) - start, 0.5f, 5);
        }
    }
}
