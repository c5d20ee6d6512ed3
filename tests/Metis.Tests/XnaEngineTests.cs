/*
 * Exercises engine calls on one shared game from EngineGameFixture, driven through its GameHost.
 * Tests build engine objects through MetisServices or directly and run graphics work on the game
 * thread with OnGameThread. They check positions, behavior callbacks, pixels read back from the
 * 800x600 back buffer, and MediaPlayer state. Because the game is shared, tests undo what they
 * change: the viewport is restored, buttons are destroyed and the music is stopped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Metis.Framework;
using Metis.Graphics;
using Metis.Gui;
using Metis.Services;
using Metis.System.Monads;
using Metis.Utilities.Misc;
using MetisXna.Graphics;
using MetisXna.Services;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Xunit;
using MVector2 = Metis.System.Framework.Vector2;
using XnaColor = Microsoft.Xna.Framework.Color;
using XnaRectangle = Microsoft.Xna.Framework.Rectangle;

namespace Metis.Tests
{
    /// <summary>The engine's public calls that the game makes no use of, made on a game joined as Game1 joins it.</summary>
    public class XnaEngineTests : IClassFixture<EngineGameFixture>
    {
        private readonly GameHost _host;

        public XnaEngineTests(EngineGameFixture game)
        {
            _host = game.Host;
        }

        /// <summary>
        /// Colour the textbox image is expected to draw in, checked by the shader test.
        /// </summary>
        private static readonly XnaColor TEXTBOX = new XnaColor(0x10, 0x18, 0x28);

        private static IImageDrawable Image(string name)
        {
            return MetisServices.Get<IImageFactory>().CreateImage(name);
        }

        private static XnaColor[] BackBuffer(GraphicsDevice device)
        {
            // The size matches the fixture's window, and pixel (x, y) sits at index y * 800 + x.
            // For example, pixels[300 * 800 + 50] is x 50, y 300.
            var pixels = new XnaColor[800 * 600];
            device.GetBackBufferData(pixels);
            return pixels;
        }

        [Fact]
        public void HorizontalLayoutPlacesItsComponentsInARowOfCellsAlignedStretchedAndCopied()
        {
            var host = _host;
            var gui = MetisServices.Get<GuiManager>();
            var layout = gui.CreateHorizontalLayout(Alignment.Center, false);
            var box = Image("GUI/textbox");
            var conductor = Image("char/conductor");
            layout.Add(box);
            layout.Add(conductor);
            layout.SetCellWidth(0, 100);
            layout.SetPosition(10, 20);
            ((Layout)layout).Pack();

            // Cell 0 is fixed at 100 wide, so the conductor starts at 10 + 100 = 110 and the row
            // is 100 + 240 = 340 wide. The conductor texture is 240x420, as the last test checks,
            // which also gives the height of 420.
            Assert.Equal(new MVector2(56, 20), box.Position);
            Assert.Equal(new MVector2(110, 20), conductor.Position);
            Assert.Equal(340, layout.Width);
            Assert.Equal(420, layout.Height);

            var copy = (Layout)layout.Copy();
            copy.Pack();
            // With no fixed cell width, the copy's expected 248 is 240 plus a textbox 8 wide, and
            // that width also gives the centred 10 + (100 - 8) / 2 = 56 above.
            Assert.Equal(248, copy.Width);
            // Packing the copy leaves the original's textbox where it was.
            Assert.Equal(new MVector2(56, 20), box.Position);

            var stretched = gui.CreateHorizontalLayout(Alignment.End, true);
            var small = Image("GUI/textbox");
            stretched.Add(small);
            stretched.Add(Image("char/conductor"));
            stretched.SetCellWidth(0, 50);
            ((Layout)stretched).Pack();
            // Stretching sizes the textbox to its 50-wide cell and the 420-high row. The layout
            // was never positioned, so it stays at zero.
            Assert.Equal(50, small.Width);
            Assert.Equal(420, small.Height);
            Assert.Equal(MVector2.Zero, small.Position);
        }

        private class Recorder : IButtonBehavior
        {
            public string Calls = "";
            public void OnClick() { Calls += "click "; }
            public void OnEnter() { Calls += "enter "; }
            public void OnExit() { Calls += "exit "; }
            public void WhileHovering() { Calls += "hovering "; }
            public void WhileNotHovering() { Calls += "away "; }
        }

        [Fact]
        public void ButtonTellsItsBehaviorWhereTheCursorGoesAndClicksOnlyInsideAndItsPaddingPlacesItsContents()
        {
            var host = _host;
            var contents = Image("GUI/textbox");
            var behavior = new Recorder();
            var button = (Button)MetisServices.Get<GuiManager>().CreateButton(contents, behavior, new MVector2(100, 100), 40, 20);
            Assert.Equal(40, contents.Width);

            // The button spans x 100 to 139 and y 100 to 119. The move to 139 stays inside, 140
            // leaves, and the click at (300, 300) records nothing while (100, 100) counts as
            // inside.
            button.OnCursorMove(110, 105);
            button.OnCursorMove(139, 119);
            button.OnCursorMove(140, 119);
            button.OnCursorMove(300, 300);
            button.OnClick(300, 300);
            button.OnClick(100, 100);
            Assert.Equal("away enter hovering exit away click ", behavior.Calls);

            button.HorizontalBorderPadding = 5;
            button.VerticalBorderPadding = 3;
            // Padding of 5 and 3 insets the contents to (105, 103) and shrinks them to 40 - 2 * 5
            // = 30 by 20 - 2 * 3 = 14.
            Assert.Equal(new MVector2(105, 103), contents.Position);
            Assert.Equal(30, contents.Width);
            Assert.Equal(14, contents.Height);
            button.SetPosition(0, 0);
            // Moving the button carries its contents with the padding offset kept.
            Assert.Equal(new MVector2(5, 3), contents.Position);

            var copy = (Button)button.Copy();
            var copyContents = (XnaImageDrawable)copy.Contents;
            // The copy has its own contents, which outlive the original's destruction, but it
            // reports to the same Recorder.
            button.Destroy();
            Assert.False(copyContents.IsDestroyed());
            behavior.Calls = "";
            // The copy keeps the original's (0, 0) position and 40x20 size, so (10, 10) is inside
            // it.
            copy.OnClick(10, 10);
            Assert.Equal("click ", behavior.Calls);

            var reused = Pool<Button>.Get();
            // The destroyed button is expected back as the very next pooled instance.
            Assert.Same(button, reused);
            // Initialize brings the pooled button back to life, as IsDestroyed then shows.
            reused.Initialize(Image("GUI/textbox"), behavior, ((EngineGame)host.Game).Confirm);
            Assert.False(reused.IsDestroyed());
            // Both buttons are destroyed so none stay alive in the shared game.
            reused.Destroy();
            copy.Destroy();
        }

        [Fact]
        public void ScaleMatrixRendererLetterboxesBothWaysAndRecomputesOnlyWhenTheResolutionChanged()
        {
            var host = _host;
            host.OnGameThread(() => {
                var device = host.Game.GraphicsDevice;
                // A 400x400 virtual area is scaled by 600 / 400 = 1.5 to 600x600 in the 800x600
                // viewport and offset by (800 - 600) / 2 = 100. Virtual (400, 400) therefore maps
                // to (700, 600).
                var renderer = new ScaleMatrixRenderer(400, 400, device);
                renderer.Update();
                Assert.Equal(new MVector2(100, 0), renderer.TransformVirtualToActual(new MVector2(0, 0)));
                Assert.Equal(new MVector2(700, 600), renderer.TransformVirtualToActual(new MVector2(400, 400)));
                Assert.Equal(new MVector2(400, 400), renderer.TransformActualToVirtual(new MVector2(700, 600)));

                var screen = device.Viewport;
                device.Viewport = new Viewport(0, 0, 400, 800);
                // The viewport is now 400x800, but Update alone still gives the old mapping.
                renderer.Update();
                Assert.Equal(new MVector2(100, 0), renderer.TransformVirtualToActual(new MVector2(0, 0)));
                // After the change is signalled, the scale is 400 / 400 = 1 and the height offset
                // is (800 - 400) / 2 = 200. Actual (200, 400) therefore maps back to virtual (200,
                // 200).
                renderer.PhysicalResolutionChanged();
                renderer.Update();
                Assert.Equal(new MVector2(0, 200), renderer.TransformVirtualToActual(new MVector2(0, 0)));
                Assert.Equal(new MVector2(200, 200), renderer.TransformActualToVirtual(new MVector2(200, 400)));
                // The original viewport is restored for the other tests sharing the game.
                device.Viewport = screen;
            });
        }

        /// <summary>
        /// Covers the whole 400x400 virtual target with a 1x1 white texture. Visibility and layers
        /// are not used.
        /// </summary>
        private class Fill : IDrawable
        {
            private readonly RenderTargetRenderer _renderer;
            private readonly Texture2D _white;

            public Fill(RenderTargetRenderer renderer, Texture2D white)
            {
                _renderer = renderer;
                _white = white;
            }

            public bool Visible { get; set; }
            public void SetLayer(ILayer layer) { }

            public void Draw()
            {
                _renderer.DrawTexture2D(_white, new XnaRectangle(0, 0, 400, 400), new XnaRectangle(0, 0, 1, 1), XnaColor.White, 1);
            }
        }

        private static XnaColor[] RenderFill(GameHost host, Func<GraphicsDevice, Effect> postEffect)
        {
            // All of this touches the graphics device, so it runs on the game thread, and the back
            // buffer is read there before the result returns.
            return host.OnGameThread(() => {
                var device = host.Game.GraphicsDevice;
                var white = new Texture2D(device, 1, 1);
                white.SetData(new[] { XnaColor.White });
                var renderer = new RenderTargetRenderer(400, 400, new SpriteBatch(device), device);
                renderer.PostEffect = new XnaShader(postEffect(device)).ToMaybe();
                renderer.Update();
                renderer.BeginDraw();
                renderer.Draw(new Fill(renderer, white));
                renderer.EndDraw();
                return BackBuffer(device);
            });
        }

        [Fact]
        public void RenderTargetRendererDrawsAtTheVirtualSizeLetterboxedIntoTheBackBufferThroughItsPostEffect()
        {
            var host = _host;
            var pixels = RenderFill(host, device => null);

            // The 400 square letterboxes to x 100 through 699. So x 50 and 750 are black, x 110
            // and 690 are white, and the last row, y 599, is still filled.
            Assert.Equal(XnaColor.Black, pixels[300 * 800 + 50]);
            Assert.Equal(XnaColor.White, pixels[300 * 800 + 110]);
            Assert.Equal(XnaColor.White, pixels[599 * 800 + 690]);
            Assert.Equal(XnaColor.Black, pixels[300 * 800 + 750]);

            // A BasicEffect with a red diffuse colour and an orthographic projection over the
            // 800x600 screen should tint the white fill red at the centre.
            var tinted = RenderFill(host, device => new BasicEffect(device) {
                TextureEnabled = true,
                DiffuseColor = new Microsoft.Xna.Framework.Vector3(1, 0, 0),
                Projection = Microsoft.Xna.Framework.Matrix.CreateOrthographicOffCenter(0, 800, 600, 0, 0, 1)
            });
            Assert.Equal(XnaColor.Red, tinted[300 * 800 + 400]);
        }

        [Fact]
        public void AnImageWithAShaderIsDrawn()
        {
            var host = _host;
            var game = (EngineGame)host.Game;
            var pixels = host.OnGameThread(() => {
                var image = Image("GUI/textbox");
                // The image covers 300 to 399 on both axes. So (350, 350) shows the textbox colour
                // and (450, 450) keeps the black of the clear.
                image.SetPosition(300, 300);
                image.Width = 100;
                image.Height = 100;
                image.Shader = ((IShader)new XnaShader(new SpriteEffect(game.GraphicsDevice))).ToMaybe();
                game.GraphicsDevice.Clear(XnaColor.Black);
                game.DrawManager.StartDrawing();
                image.Draw();
                game.DrawManager.StopDrawing();
                return BackBuffer(game.GraphicsDevice);
            });

            Assert.Equal(TEXTBOX, pixels[350 * 800 + 350]);
            Assert.Equal(XnaColor.Black, pixels[450 * 800 + 450]);
        }

        [Fact]
        public void SetCursorPutsTheCursorImageOnTheTopLayerCentredOnTheCursor()
        {
            var host = _host;
            var game = (EngineGame)host.Game;
            var cursor = host.OnGameThread(() => {
                game.Input.SetCursor("GUI/textbox");
                game.Input.SetCursorPosition(100, 200);
                return Screen.TopLayer().OfType<XnaImageDrawable>().Single();
            });

            // The cursor image is centred by an offset of 4 each way, so (100, 200) gives (96,
            // 196). The position is picked up on later frames, hence the wait.
            Assert.True(host.WaitFor(() => cursor.Position.Equals(new MVector2(96, 196))));
            host.OnGameThread(() => game.Input.AdjustCursorPosition(50, -100));
            // Adjusting by (50, -100) moves the cursor to (150, 100), drawn at (146, 96).
            Assert.True(host.WaitFor(() => cursor.Position.Equals(new MVector2(146, 96))));
        }

        [Fact]
        public void InputManagerWithoutATransformerFollowsTheMouseAndTellsEachMoveOnceToListenersThatMayRemoveThemselves()
        {
            var host = _host;
            var game = (EngineGame)host.Game;
            // A manager made here, with no coordinate transformer, so cursor positions stay in
            // mouse pixels.
            var input = new XnaInputManager(0, GestureType.Tap, game.Time, Maybe<ICoordinateTransformer>.Empty);
            var moves = new List<string>();
            Action removeOnce = null;
            // This listener removes itself from inside its own callback, which must not disturb
            // the listener registered after it.
            removeOnce = input.RegisterCursorMoveListener((x, y) => {
                moves.Add("once " + x + "," + y);
                removeOnce();
            });
            input.RegisterCursorMoveListener((x, y) => moves.Add(x + "," + y));

            host.MoveMouse(123, 45);
            host.OnGameThread(() => {
                // Three updates with the mouse still must report the move only once, so each
                // listener sees (123, 45) just one time and in order of registration.
                input.Update();
                input.Update();
                input.Update();
            });

            Assert.Equal(new[] { "once 123,45", "123,45" }, moves);
            Assert.Equal(new MVector2(123, 45), input.GetCursorPosition());
        }

        [Fact]
        public void AudioManagerPlaysPausesResumesLoopsAndFadesOutTheMusic()
        {
            var host = _host;
            var audio = MetisServices.Get<IAudioManager>();
            // Playing starts the music repeating at full volume.
            audio.PlayBGM("intro");
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Assert.True(MediaPlayer.IsRepeating);
            Assert.Equal(1, MediaPlayer.Volume);

            audio.PauseBGM();
            Assert.Equal(MediaState.Paused, MediaPlayer.State);
            audio.ResumeBGM();
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            audio.DisableBGMLooping();
            Assert.False(MediaPlayer.IsRepeating);
            audio.EnableBGMLooping();
            Assert.True(MediaPlayer.IsRepeating);
            audio.PlaySFX("door_close");

            audio.FadeOutBGM(0.3f);
            // The fade runs over later frames, so the test waits until the volume reaches zero. It
            // then stops the player for the other tests.
            Assert.True(host.WaitFor(() => MediaPlayer.Volume == 0));
            MediaPlayer.Stop();
        }

        [Fact]
        public void ContentManagerMakesATextureFromAPngStream()
        {
            var host = _host;
            using (var png = File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Content", "Graphics", "char", "conductor.png"))) {
                var content = (ConcurrentContentManager)MetisServices.Get<ContentManager>();
                // Loading runs on the game thread, and the stream is closed by the using block
                // only after the texture is made.
                var texture = host.OnGameThread(() => content.FromStream(png));

                Assert.Equal(240, texture.Width);
                Assert.Equal(420, texture.Height);
            }
        }
    }
}
