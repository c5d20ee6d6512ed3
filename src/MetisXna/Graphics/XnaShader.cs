/*
 * Wraps an XNA Effect so the engine can pass it around as an IShader. The implicit conversion
 * unwraps it where an Effect is expected, and a null shader yields a null effect, which lets a
 * SpriteBatch start with no custom effect.
 */
using Metis.Graphics;
using Metis.Services;
using MetisXna.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace MetisXna.Graphics
{
  public class XnaShader : IShader
  {
    #region Fields

    private Effect _underlyingEffect;

    #endregion

    #region Constructor

    public XnaShader(Effect underlyingEffect)
    {
      _underlyingEffect = underlyingEffect;
    }

    #endregion

    #region Conversions

    public static implicit operator Effect(XnaShader shader)
    {
      return shader == null ? null : shader._underlyingEffect;
    }

    #endregion
  }
}
