/*
 * Sets up a game that draws to a scaled screen, reads input through combined proxies, registers a
 * set of services with MetisServices, starts a script, then runs an update and draw cycle each
 * frame. LoadContent calls InitializeScreen, InitializeInput and InitializeServices in that order,
 * because each later step reads fields the earlier one set. Update advances the time manager
 * before the managers built on it. Draw clears the screen, then draws each layer between
 * StartDrawing and StopDrawing on the draw manager.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Metis.Graphics;
using Metis.Services;
using Metis.Input;
using Metis.Framework;
using MetisXna.Input;
using MetisXna.Graphics;
using MetisXna.Services;
using Metis.Scripting.Libraries;
using Metis.Scripting.Services;
using Metis.System.Monads;

namespace GuiTest
{
	/// <summary>
	/// This is the main type for your game
	/// </summary>
	public class Game1 : Game
	{
		#region Constants
		/// <summary>
		/// Size handed to ScaleMatrixRenderer in InitializeScreen; the back buffer size is taken
		/// from the device viewport, not from these values.
		/// </summary>
		private const int DEFAULT_WIDTH = 800;
		private const int DEFAULT_HEIGHT = 600;
		#endregion

		#region Fields
		GraphicsDeviceManager _graphics;
		IScreenRenderer _screen;
		LayerManager _layers;
		TweenManager _tweens;
		IUpdateableManager _updateables;
		GuiManager _guiManager;
		ITimerManager _timers;
		ScriptManager _scripts;
		XnaTimeManager _time;
		XnaDrawManager _drawManager;
		XnaInputManager _inputManager;
		XnaFontManager _fontManager;
		XnaAudioManager _audio;
		IInputProxy _confirm;
		IInputProxy _cancel;
		IInputProxy _up;
		IInputProxy _down;
		/// <summary>
		/// Holds the renderer as a coordinate transformer, wrapped in a Maybe for XnaInputManager;
		/// it is set in InitializeScreen, so that method must run before InitializeInput.
		/// </summary>
		Maybe<ICoordinateTransformer> _transformer;
		SpriteBatch spriteBatch;
		IImageFactory _imageFactory;
		#endregion

		#region Constructors
		public Game1()
		{
			_graphics = new GraphicsDeviceManager(this);
			IsMouseVisible = true;
		}
		#endregion

		#region Methods
		/// <summary>
		/// One ScaleMatrixRenderer object serves as both the screen renderer and the coordinate
		/// transformer. The preferred back buffer is then set to the current viewport size and
		/// applied.
		/// </summary>
		private void InitializeScreen()
		{
			ScaleMatrixRenderer renderer = new ScaleMatrixRenderer(DEFAULT_WIDTH, DEFAULT_HEIGHT, GraphicsDevice);
			_screen = renderer;
			ICoordinateTransformer transformer = renderer;
			_transformer = transformer.ToMaybe();

			_graphics.PreferredBackBufferWidth = GraphicsDevice.Viewport.Width;
			_graphics.PreferredBackBufferHeight = GraphicsDevice.Viewport.Height;
			_graphics.ApplyChanges();
		}

		/// <summary>
		/// The time manager is built and registered first because the input manager is constructed
		/// with it. Four combined proxies follow: confirm from the left mouse button, Enter and
		/// gamepad A; cancel from Escape only; up and down from the arrow keys and the D-pad.
		/// </summary>
		private void InitializeInput()
		{			
			_time = new XnaTimeManager();
			Metis.Framework.MetisServices.Add <ITimeManager>(_time);

        	// Receives the time manager above and the transformer from InitializeScreen.
        	_inputManager = new XnaInputManager(0.2f, Microsoft.Xna.Framework.Input.Touch.GestureType.Tap, _time, _transformer);
			Metis.Framework.MetisServices.Add<IInputManager>(_inputManager);
			

			var confirm = new MultiInputProxy();
			confirm.AddInputProxy(new XnaMouseProxy(_inputManager, MouseButtons.Left));
			confirm.AddInputProxy(new XnaKeyProxy(_inputManager, Keys.Enter));
			confirm.AddInputProxy(new XnaGamepadProxy(_inputManager, Buttons.A));

			var cancel = new MultiInputProxy();
			cancel.AddInputProxy(new XnaKeyProxy(_inputManager, Keys.Escape));

			var up = new MultiInputProxy();
			up.AddInputProxy(new XnaKeyProxy(_inputManager, Keys.Up));
			up.AddInputProxy(new XnaGamepadProxy(_inputManager, Buttons.DPadUp));

			var down = new MultiInputProxy();
			down.AddInputProxy(new XnaKeyProxy(_inputManager, Keys.Down));
			down.AddInputProxy(new XnaGamepadProxy(_inputManager, Buttons.DPadDown));

			_confirm = confirm;
			_cancel = cancel;
			_up = up;
			_down = down;
		}

		/// <summary>
		/// Reads _screen, _time and the four proxies set by the earlier steps. Content is replaced
		/// with a ConcurrentContentManager before the image, font and audio managers are built, so
		/// each of them is given that instance. Two BaseLayer objects are added here, and Draw
		/// walks the layer manager.
		/// </summary>
		private void InitializeServices()
		{
			spriteBatch = new SpriteBatch(GraphicsDevice);
			Content = new Metis.Services.ConcurrentContentManager(Services, "Content");
			
			Metis.Framework.MetisServices.Add <Microsoft.Xna.Framework.Content.ContentManager> (Content);
			
			_drawManager = new XnaDrawManager(GraphicsDevice, spriteBatch, _screen);
			Metis.Framework.MetisServices.Add<IDrawManager>(_drawManager);					

			_layers = new LayerManager();
            _layers.Add(new BaseLayer());
			_layers.Add(new BaseLayer());
			Metis.Framework.MetisServices.Add<LayerManager>(_layers);
			
			_tweens = new TweenManager(_time);
			Metis.Framework.MetisServices.Add<TweenManager>(_tweens);
			
			_imageFactory = new XnaImageFactory(_drawManager, Content);
			Metis.Framework.MetisServices.Add<IImageFactory>(_imageFactory);
			
			_updateables = new UpdateableManager();
			Metis.Framework.MetisServices.Add<IUpdateableManager>(_updateables);
			
			_fontManager = new XnaFontManager(_drawManager, Content);
			Metis.Framework.MetisServices.Add<IFontManager>(_fontManager);
			
			_guiManager = new GuiManager(_confirm, _cancel);
			Metis.Framework.MetisServices.Add<GuiManager>(_guiManager);
			
			_timers = new TimerManager(_time);
			Metis.Framework.MetisServices.Add<ITimerManager>(_timers);
			
			_audio = new XnaAudioManager(Content);
			Metis.Framework.MetisServices.Add<IAudioManager>(_audio);
			
			XDocumentFactory factory = new XDocumentFactory();
			Metis.Framework.MetisServices.Add<IXDocumentFactory>(factory);
			
			var gui = new GuiLibrary(_confirm, _cancel, _up, _down);
			
			_scripts = new ScriptManager();
			_scripts.AddLibrary<GuiLibrary>(gui);
			
			var images = new ImageLibrary();
			_scripts.AddLibrary<ImageLibrary>(images);
			
			// Both libraries are added before LoadScripts, and the script manager is registered as
			// a service only after the scripts are loaded.
			_scripts.LoadScripts();
			
			Metis.Framework.MetisServices.Add<Metis.Scripting.Services.IScriptManager>(_scripts);	
		}

		#endregion

		#region Overrides

		/// <summary>
		/// LoadContent will be called once per game and is the place to load
		/// all of your content.
		/// </summary>
		protected override void LoadContent()
		{
			// Order matters: input needs _transformer from the screen step, and services need
			// _time and the proxies from the input step.
			InitializeScreen();
			InitializeInput();
			InitializeServices();
			
			spriteBatch = new SpriteBatch(GraphicsDevice);

			new XnaKeyProxy(_inputManager, Keys.Up);
			new XnaKeyProxy(_inputManager, Keys.Down);
			new XnaKeyProxy(_inputManager, Keys.Left);
			new XnaKeyProxy(_inputManager, Keys.Right);

			// Starts the script named vestibule_script on the script manager loaded in
			// InitializeServices.
			_scripts.ExecuteScriptAsync("vestibule_script");
		}
		
		/// <summary>
		/// Allows the game to run logic such as updating the world,
		/// checking for collisions, gathering input, and playing audio.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		protected override void Update(GameTime gameTime)
		{							
			// While the window is inactive the whole update is skipped, including time and input.
			if (!this.IsActive) return;			
			
			// Allows the game to exit
			if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
			{
				Exit();
			}
			
			// Time is advanced first, before the tween, timer and input managers that were
			// constructed with _time.
			_time.Update(gameTime);
			
			_screen.Update();

			_tweens.Update();
			_timers.Update();
			_updateables.Update();
			_inputManager.Update();
			
			base.Update(gameTime);
		}

		/// <summary>
		/// This is called when the game should draw itself.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		protected override void Draw(GameTime gameTime)
		{
			_graphics.GraphicsDevice.Clear(Color.Black);
			
			// Main Draw Method			
			_drawManager.StartDrawing();
			
			// All layers are drawn within one StartDrawing/StopDrawing pair, in the order
			// LayerManager.ForEach visits them.
			_layers.ForEach(layer => layer.Draw());

			_drawManager.StopDrawing();
			
			base.Draw(gameTime);
		}		
		
		#endregion
	}
}
