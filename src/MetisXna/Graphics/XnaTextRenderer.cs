/*
 * Adapts a SpriteFont to the engine's text interface. Measuring converts XNA vectors to engine
 * vectors, and drawing goes through XnaDrawManager, so text is positioned and scaled by the screen
 * renderer on the main batch.
 */
using Metis.Graphics;
using Metis.System.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using MetisXna.Services;

namespace MetisXna.Graphics
{
  public class XnaTextRenderer : ITextRenderer
  {
    private XnaDrawManager _drawManager;
    private SpriteFont _font;

    public XnaTextRenderer(XnaDrawManager drawManager, SpriteFont font)
    {
      this._drawManager = drawManager;
      this._font = font;
    }

    public Vector2 MeasureString(string text)
    {
      // The measurement is in unscaled font pixels; DefaultZoom is not applied here.
      Microsoft.Xna.Framework.Vector2 returned = _font.MeasureString(text);
      return new Vector2(returned.X, returned.Y);
    }

    public void DrawText(string text, Vector2 position, Color color, float alpha)
    {
      _drawManager.DrawString(_font, text, position.ToXna(), color.ToXna(), alpha);
    }
  }
}
