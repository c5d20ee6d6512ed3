/*
 * Builds drawables from the pools. Images are loaded through the ContentManager under the
 * "Graphics/" prefix; text gets a pooled TextDrawable. The overloads that take a layer create the
 * drawable first and then attach it with SetLayer.
 */
using Metis.Graphics;
using Metis.Services;
using Metis.System.Framework;
using Metis.Utilities.Misc;
using Microsoft.Xna.Framework.Content;
using MetisXna.Services;

namespace MetisXna.Graphics
{
  public class XnaImageFactory : IImageFactory
  {
    #region Fields

    /// <summary>
    /// A file name such as "Hero" is loaded as the asset "Graphics/Hero".
    /// </summary>
    private const string GRAPHICS_DIRECTORY = @"Graphics/";
    private readonly ContentManager _content;
    private readonly XnaDrawManager _drawManager;
    private readonly Vector2 DEFAULT_POSITION = Vector2.Zero;

    #endregion

    #region Constructor

    public XnaImageFactory(XnaDrawManager drawManager, ContentManager content)
    {
      _content = content;
      _drawManager = drawManager;
    }

    #endregion

    #region IImageFactory Members

    public IImageDrawable CreateImage(ILayer parent, string filename, Vector2 position)
    {
      IImageDrawable returned = this.CreateImage(filename, position);
      returned.SetLayer(parent);
      return returned;
    }

    public IImageDrawable CreateImage(string filename)
    {
      return this.CreateImage(filename, Vector2.Zero);
    }

    public IImageDrawable CreateImage(string filename, Vector2 position)
    {
      var drawable = Pool<XnaImageDrawable>.Get();
      // ContentManager caches each asset by name, so many drawables made from one file share the
      // same Texture2D.
      drawable.Initialize(_drawManager, _content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(GRAPHICS_DIRECTORY + filename), position);
      return drawable;
    }

    public IImageDrawable CreateImage(ILayer parent, string filename)
    {
      return this.CreateImage(parent, filename, DEFAULT_POSITION);
    }

    public ITextDrawable CreateText(ILayer parent, ITextRenderer font, string text, Vector2 position)
    {
      // Text overloads follow the same pattern as images: create first, then attach to the parent
      // layer.
      ITextDrawable returned = this.CreateText(font, text, position);
      returned.SetLayer(parent);
      return returned;

    }

    public ITextDrawable CreateText(ITextRenderer textRenderer, string text, Vector2 position)
    {
      var drawable = Pool<TextDrawable>.Get();
      drawable.Initialize(textRenderer, text, position);
      return drawable;
    }

    #endregion

  }
}
