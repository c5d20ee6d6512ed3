/*
 * Sends draw calls into sprite batches and draws them through the screen renderer, which handles
 * scaling. Plain textures and all text go to the main batch; shaded textures go to one batch per
 * shader, created on first use and kept afterwards. StartDrawing begins the main batch, and shader
 * batches begin when they are first used in a frame. StopDrawing ends the main batch first and
 * then every started shader batch. In deferred mode this flushes unshaded sprites before shaded
 * ones, so shaded sprites appear on top whatever order the calls came in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Metis.Services;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MetisXna.Graphics;

using Vector2 = Microsoft.Xna.Framework.Vector2;
using Color = Microsoft.Xna.Framework.Color;
using Rectangle = Microsoft.Xna.Framework.Rectangle;
using Metis.Framework;

namespace MetisXna.Services
{
  public class XnaDrawManager : IDrawManager, IService
  {
    #region Fields

    private IScreenRenderer _screenRenderer;
    private StatefulSpriteBatch _mainBatch { get; set; }
    private Func<StatefulSpriteBatch> _spriteBatchCreator { get; set; }
    private List<StatefulSpriteBatch> _batches { get; set; }

    #endregion

    #region Properties

    public int VirtualWidth
    {
      get
      {
        return _screenRenderer.VirtualWidth;
      }
    }

    public int VirtualHeight
    {
      get
      {
        return _screenRenderer.VirtualHeight;
      }
    }

    #endregion

    #region Constructor

    public XnaDrawManager(GraphicsDevice graphics, SpriteBatch mainBatch, IScreenRenderer screenRenderer)
    {
      this._screenRenderer = screenRenderer;

      // The field is null during construction, so the lambda is always the one assigned. It builds
      // a fresh SpriteBatch on this device for each new shader.
      this._spriteBatchCreator = this._spriteBatchCreator ?? (() =>
      {
        return new StatefulSpriteBatch(new SpriteBatch(graphics), null);
      });

      // The caller's SpriteBatch is wrapped with no effect and is never placed in _batches.
      this._mainBatch = new StatefulSpriteBatch(mainBatch, null);
      _batches = new List<StatefulSpriteBatch>();
    }

    #endregion

    #region IDrawManager Members

    public void StartDrawing()
    {
      _mainBatch.Begin();
    }

    public void StopDrawing()
    {
      _mainBatch.End();
      // The list is copied before ending, and only batches started this frame are ended, because
      // ending an unstarted SpriteBatch throws.
      _batches.Where(batch => batch.State == BatchState.Started).ToList().ForEach(batch => batch.End());
    }

    #endregion

    #region Internal Calls

    internal void DrawTexture2D(Texture2D texture, Rectangle destinationRectangle, Rectangle sourceRectangle, Color color, float alpha)
    {
      // Only an alpha of exactly zero is skipped; any other value is drawn with its colour scaled
      // by alpha.
      if (alpha == 0)
        return;

      _screenRenderer.Draw(_mainBatch.Batch, texture, destinationRectangle, sourceRectangle, color, alpha);
    }

    internal void DrawTexture2D(Texture2D texture, Rectangle destinationRectangle, Rectangle sourceRectangle, Color color, float alpha, XnaShader Shader)
    {
      if (alpha == 0)
        return;

      // See if there's a batch with that shader.  Otherwise, make a new one.
      StatefulSpriteBatch useBatch = this._batches.FirstOrDefault(possibleMatch => possibleMatch.Shader == Shader);
      if (useBatch == null)
      {
        useBatch = _spriteBatchCreator();
        useBatch.Shader = Shader;
        _batches.Add(useBatch);
        // A new batch starts at once. An existing batch that the last StopDrawing ended is
        // restarted on its first use in this frame.
        useBatch.Begin();
      } else if (useBatch.State == BatchState.NotStarted)
      {
        useBatch.Begin();
      }

      _screenRenderer.Draw(useBatch.Batch, texture, destinationRectangle, sourceRectangle, color, alpha);
    }

    internal void DrawString(SpriteFont font, string text, Vector2 position, Color color, float alpha)
    {
      // Text always goes to the main batch and never uses a shader.
      _screenRenderer.DrawString(_mainBatch.Batch, text, font, position, color, alpha);
    }

    #endregion

    #region StatefulSpriteBatch

    private enum BatchState
    {
      NotStarted,
      Started
    }
    
    /// <summary>
    /// Tracks whether Begin has been called, because SpriteBatch throws on a second Begin or on End
    /// without Begin.
    /// </summary>
    private class StatefulSpriteBatch
    {
      public SpriteBatch Batch { get; private set; }
      public BatchState State { get; private set; }
      public XnaShader Shader { get; set; }

      internal StatefulSpriteBatch(SpriteBatch batch, XnaShader shader)
      {
        Batch = batch;
        State = BatchState.NotStarted;
        Shader = shader;
      }

      internal StatefulSpriteBatch Begin()
      {
        // Deferred mode with default states. The XnaShader converts implicitly to its Effect, and
        // null means SpriteBatch's default effect.
        Batch.Begin(SpriteSortMode.Deferred, null, null, null, null, Shader);

        State = BatchState.Started;
        return this;
      }

      internal StatefulSpriteBatch End()
      {
        Batch.End();
        State = BatchState.NotStarted;
        return this;
      }
    }

    #endregion
  }
}
