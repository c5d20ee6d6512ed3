/*
 * Builds the engine's services for a game run by GameHost. LoadContent, which runs once the
 * graphics device exists, creates each manager and registers it with MetisServices, where the
 * script libraries find it. Each Update advances time first, then the renderer, tweens, timers,
 * updateables and input. It then lets the host run queued actions, so those actions see a finished
 * frame. Draw clears to black and draws the layers in order between StartDrawing and StopDrawing.
 */
using Metis.Framework;
using Metis.Graphics;
using Metis.Input;
using Metis.Services;
using Metis.System.Monads;
using MetisXna.Graphics;
using MetisXna.Input;
using MetisXna.Services;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Metis.Tests
{
    /// <summary>
    /// A game that joins the engine's services as GuiTest.Game1 does, in an 800x600 window, but starts no script:
    /// a test calls the libraries as a script would.
    /// </summary>
    internal class EngineGame : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Its Frame call at the end of each Update is what runs queued actions on this thread.
        /// </summary>
        private readonly GameHost _host;

        public readonly GraphicsDeviceManager Graphics;
        public ScaleMatrixRenderer Renderer;
        public XnaTimeManager Time;
        public XnaInputManager Input;
        public XnaDrawManager DrawManager;
        public LayerManager Layers;
        public TweenManager Tweens;
        public UpdateableManager Updateables;
        public TimerManager Timers;
        /// <summary>
        /// Filled in LoadContent: Confirm with the left mouse button and Enter, Cancel with Escape,
        /// and Up and Down with the arrow keys.
        /// </summary>
        public readonly MultiInputProxy Confirm = new MultiInputProxy();
        public readonly MultiInputProxy Cancel = new MultiInputProxy();
        public readonly MultiInputProxy Up = new MultiInputProxy();
        public readonly MultiInputProxy Down = new MultiInputProxy();

        public EngineGame(GameHost host)
        {
            _host = host;
            Graphics = new GraphicsDeviceManager(this) { PreferredBackBufferWidth = 800, PreferredBackBufferHeight = 600 };
            IsMouseVisible = true;
        }

        protected override void LoadContent()
        {
            Renderer = new ScaleMatrixRenderer(800, 600, GraphicsDevice);
            Time = new XnaTimeManager();
            // Registered before input, tweens and timers, which each take the time manager.
            MetisServices.Add<ITimeManager>(Time);
            // The cast makes ToMaybe infer ICoordinateTransformer, and the non-null renderer gives
            // a Maybe that has a value.
            Input = new XnaInputManager(0.2f, GestureType.Tap, Time, ((ICoordinateTransformer)Renderer).ToMaybe());
            MetisServices.Add<IInputManager>(Input);
            Confirm.AddInputProxy(new XnaMouseProxy(Input, MouseButtons.Left));
            Confirm.AddInputProxy(new XnaKeyProxy(Input, Keys.Enter));
            Cancel.AddInputProxy(new XnaKeyProxy(Input, Keys.Escape));
            Up.AddInputProxy(new XnaKeyProxy(Input, Keys.Up));
            Down.AddInputProxy(new XnaKeyProxy(Input, Keys.Down));

            Content = new ConcurrentContentManager(Services, "Content");
            MetisServices.Add<ContentManager>(Content);
            // The draw manager has to exist before the image and font managers, which take it.
            DrawManager = new XnaDrawManager(GraphicsDevice, new SpriteBatch(GraphicsDevice), Renderer);
            MetisServices.Add<IDrawManager>(DrawManager);
            // Two layers; Screen treats the last one as the top layer.
            Layers = new LayerManager { new BaseLayer(), new BaseLayer() };
            MetisServices.Add(Layers);
            Tweens = new TweenManager(Time);
            MetisServices.Add(Tweens);
            MetisServices.Add<IImageFactory>(new XnaImageFactory(DrawManager, Content));
            Updateables = new UpdateableManager();
            MetisServices.Add<IUpdateableManager>(Updateables);
            MetisServices.Add<IFontManager>(new XnaFontManager(DrawManager, Content));
            MetisServices.Add(new GuiManager(Confirm, Cancel));
            Timers = new TimerManager(Time);
            MetisServices.Add<ITimerManager>(Timers);
            MetisServices.Add<IAudioManager>(new XnaAudioManager(Content));
        }

        protected override void Update(GameTime gameTime)
        {
            // Time goes first, so tweens and timers advance by this frame's elapsed time.
            Time.Update(gameTime);
            Renderer.Update();
            Tweens.Update();
            Timers.Update();
            Updateables.Update();
            Input.Update();
            // Queued actions run after every manager has updated for the frame.
            _host.Frame();
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            DrawManager.StartDrawing();
            Layers.ForEach(layer => layer.Draw());
            DrawManager.StopDrawing();
        }
    }
}
