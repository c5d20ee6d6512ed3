/*
 * Draws each frame into an off-screen render target at the fixed virtual resolution, then scales
 * that image onto the back buffer. The image keeps its aspect ratio, so black bars fill the unused
 * part of the screen. Per frame, call Update first, then BeginDraw, the draw calls, and EndDraw.
 * Shader is applied while drawing into the target, and PostEffect while the target is copied to
 * the screen.
 */
using Metis;
using Metis.Graphics;
using Metis.Framework;
using Metis.System.Monads;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MetisXna.Graphics;

namespace MetisXna.Services
{
	public class RenderTargetRenderer
	{
		public int VirtualWidth { get; private set; }
		public int VirtualHeight { get; private set; }
		public readonly float VirtualAspectRatio;

		private readonly GraphicsDevice _graphicsDevice;
		private readonly RenderTarget2D _screen;
		private readonly SpriteBatch _batch;

		/// <summary>
		/// Destination rectangle on the back buffer; it is only recomputed by Update while
		/// areaIsDirty is set.
		/// </summary>
		private Rectangle area;

		/// <summary>
		/// Starts true so that the first Update computes area before anything is drawn.
		/// </summary>
		private bool areaIsDirty = true;

		public Maybe<XnaShader> Shader { private get; set; }
		public Maybe<XnaShader> PostEffect { private get; set; }

		public RenderTargetRenderer(int virtualWidth, int virtualHeight, SpriteBatch batch, GraphicsDevice graphicsDevice)
		{
			VirtualWidth = virtualWidth;
			VirtualHeight = virtualHeight;
			VirtualAspectRatio= (float)virtualWidth / virtualHeight;
			_graphicsDevice = graphicsDevice;
			_batch = batch;
			_screen = new RenderTarget2D(graphicsDevice, virtualWidth, virtualHeight, false, graphicsDevice.PresentationParameters.BackBufferFormat, graphicsDevice.PresentationParameters.DepthStencilFormat, graphicsDevice.PresentationParameters.MultiSampleCount, RenderTargetUsage.DiscardContents);
		}

		public void PhysicalResolutionChanged()
		{
			areaIsDirty = true;
		}

		public void Update()
		{
			if(!areaIsDirty) {
				return;
			}
			areaIsDirty = false;

			int actualWidth = _graphicsDevice.Viewport.Width;
			int actualHeight = _graphicsDevice.Viewport.Height;
			var actualAspectRatio = _graphicsDevice.Viewport.AspectRatio;
			// The aspect ratios are compared after truncating to one decimal place. For example,
			// 800x480 and 1280x768 both give 16, so the image is stretched over the whole
			// viewport.
			if((int)(actualAspectRatio * 10) == (int)(VirtualAspectRatio * 10)) {
				area = new Rectangle(0, 0, actualWidth, actualHeight);
				return;
			}

			// If the virtual screen is wider, the image fits the width and is centred vertically.
			// With 800x480 on 1024x768, the scale is 1.28, the height is 614.4 and the offset is
			// 76, giving (0,76,1024,614).
			if(VirtualAspectRatio > actualAspectRatio) {
				var scale = (float)actualWidth / VirtualWidth;
				float width = VirtualWidth * scale;
				float height = VirtualHeight * scale;
				int pos = (int)((actualHeight - height) / 2f);
				area = new Rectangle(0, pos, (int)width, (int)height);
			}
			else {
				// Otherwise the image fits the height and is centred horizontally, with bars at
				// the left and right.
				var scale = (float)actualHeight / VirtualHeight;
				float width = VirtualWidth * scale;
				float height = VirtualHeight * scale;
				int pos = (int)((actualWidth - width) / 2f);
				area = new Rectangle(pos, 0, (int)width, (int)height);
			}
		}

		public void BeginDraw()
		{
			_graphicsDevice.SetRenderTarget(_screen);
			_graphicsDevice.Clear(Color.Black);
			// A null or empty Shader passes a null effect, so the batch draws with the default
			// effect.
			_batch.Begin(SpriteSortMode.Deferred, null, null, null, null, Shader != null && Shader.HasValue ? Shader.Value : null);
		}

		public void Draw(Metis.Graphics.IDrawable drawable)
		{
			drawable.Draw();
		}

		internal void DrawTexture2D(
				Texture2D texture,
				Rectangle destinationRectangle,
				Rectangle sourceRectangle,
				Color color,
				float alpha)
		{
			// Multiplying the colour by alpha scales every channel, so the sprite fades as alpha
			// approaches 0.
			_batch.Draw (texture, destinationRectangle, sourceRectangle, color * alpha);
		}

		public void EndDraw()
		{
			// First render the cached stuff
			_batch.End();
			// Then the immediate stuff
			_graphicsDevice.SetRenderTarget(null);
			// Clearing the back buffer to black produces the bars around area.
			_graphicsDevice.Clear(Color.Black);
			_batch.Begin(SpriteSortMode.Deferred, null, null, null, null, PostEffect != null && PostEffect.HasValue ? PostEffect.Value : null);
			// Stretches the whole virtual-resolution image into area.
			_batch.Draw(_screen, area, Color.White);
			_batch.End();
		}
	}
}
