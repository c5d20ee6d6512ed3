/*
 * Loads one font, "Graphics/Font/MainFont", when it is constructed and exposes it as DialogFont
 * for drawing through the given draw manager. The property is settable, so callers can replace it.
 */
using Metis;
using Metis.Framework;
using Metis.Graphics;
using Metis.Services;
using Microsoft.Xna.Framework.Content;
using MetisXna.Graphics;
using MetisXna.Services;

namespace MetisXna.Services
{
  public class XnaFontManager : IFontManager, IService
  {
    #region IFontManager Members

    public ITextRenderer DialogFont { get; set; }

    #endregion

    public XnaFontManager(XnaDrawManager drawManager, ContentManager content)
    {
      this.DialogFont = new XnaTextRenderer(drawManager, content.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("Graphics/Font/MainFont"));
    }
  }
}
