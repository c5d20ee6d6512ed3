/*
 * Describes a renderer that draws textures and text at a fixed virtual resolution and is told when
 * the physical screen size changes.
 */
using Metis.Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MetisXna.Graphics
{
	public interface IScreenRenderer : Metis.Game.IUpdateable
	{
		/// <summary>
		/// The alpha value scales the tint colour, so 0 makes the sprite invisible and 1 leaves the
		/// colour unchanged.
		/// </summary>
		void Draw(SpriteBatch batch, Texture2D texture, Rectangle destinationRectangle, Rectangle sourceRectangle, Color color, float alpha);
		void DrawString(SpriteBatch batch, string text, SpriteFont font, Vector2 position, Color color, float alpha);
		void Update();
		int VirtualWidth { get; }
		int VirtualHeight { get; }
		void PhysicalResolutionChanged();
	}
}
