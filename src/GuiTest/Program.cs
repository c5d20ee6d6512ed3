using Microsoft.Xna.Framework;

namespace GuiTest
{
	public static class Program
	{
		private const int WINDOW_WIDTH = 800;
		private const int WINDOW_HEIGHT = 600;

		static void Main()
		{
			// The preferred size is set before Run, so the device is first created at 800x600.
			using (var game = new Game1())
			{
				// On a desktop the window is the game's 800x600; Game1 takes the back buffer's size as the screen's.
				var graphics = (GraphicsDeviceManager)game.Services.GetService(typeof(IGraphicsDeviceManager));
				graphics.PreferredBackBufferWidth = WINDOW_WIDTH;
				graphics.PreferredBackBufferHeight = WINDOW_HEIGHT;
				game.Run();
			}
		}
	}
}
