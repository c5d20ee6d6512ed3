/*
 * A pooled sprite that wraps an XNA texture. Initialize sets up an instance taken from the pool;
 * Draw hands it to XnaDrawManager, which uses a shader batch when Shader has a value; Destroy and
 * Return take it off its layer and give it back to the pool. Position and the X and Y of
 * DestinationRectangle are kept equal, and both are truncated to whole pixels.
 */
using Metis.Graphics;
using Metis.Gui;
using Metis.Services;
using Metis.System.Framework;
using Metis.System.Monads;
using Metis.Utilities.Misc;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Color = Metis.System.Framework.Color;
using Rectangle = Metis.System.Framework.Rectangle;
using Vector2 = Metis.System.Framework.Vector2;

using System;
using MetisXna.Services;

namespace MetisXna.Graphics
{
  /// <summary>
  /// Wrapper to create texture functionality via the engine
  /// </summary>
  public class XnaImageDrawable : IImageDrawable
  {
    #region Fields

    private Texture2D _texture;
    private Boolean _destroyed;
    /// <summary>
    /// Layer membership is handled by GraphicsUtils; this holds the result of the last SetLayer
    /// call.
    /// </summary>
    private Maybe<ILayer> _layer;
    private XnaDrawManager _drawManager;
    private Vector2 _position;

    #endregion

    #region Properties

    public Maybe<IShader> Shader { get; set; }

    public virtual int Width
    {
      get { return DestinationRectangle.Width; }
      // Setting Width or Height rebuilds the rectangle at Position, which discards any X or Y that
      // was set directly on DestinationRectangle.
      set { DestinationRectangle = new Rectangle((int)Position.X, (int)Position.Y, value, DestinationRectangle.Height); }
    }

    public virtual int Height
    {
      get { return DestinationRectangle.Height; }
      set { DestinationRectangle = new Rectangle((int)Position.X, (int)Position.Y, DestinationRectangle.Width, value); }
    }

    public Vector2 Position
    {
      get { return _position; }
      // Coordinates are truncated toward zero, so (2.7, -1.5) becomes (2, -1).
      set { SetPosition((int)value.X, (int)value.Y); }
    }

    public Rectangle SourceRectangle { get; set; }
    public Rectangle DestinationRectangle { get; set; }
    public float Alpha { get; set; }
    public Color Color { get; set; }
    public Boolean Visible { get; set; }
    #endregion
    #region IImageDrawable Members

    public Guid ID { get; private set; }

    #endregion

    #region Constructor

    /// <summary>
    /// Only Shader is set here, so Initialize must run before Draw, because _drawManager and
    /// _texture are still null until then.
    /// </summary>
    public XnaImageDrawable()
    {
      Shader = Maybe<IShader>.Empty;
    }

    #endregion

    #region IDrawable Members

    /// <summary>
    /// Every field that Draw uses is reset, because pooled instances are reused. Each call also
    /// assigns a fresh ID, so a recycled object never keeps its old identity.
    /// </summary>
    public void Initialize(XnaDrawManager drawManager, Texture2D texture, Vector2 position)
    {
      this._texture = texture;
      Color = Color.White;
      Position = position;
      Alpha = 1;
      Visible = true;
      _destroyed = false;
      _drawManager = drawManager;

      SourceRectangle = new Rectangle(0, 0, texture.Width, texture.Height);
      // The destination starts at the texture's own pixel size, and the source covers the whole
      // texture.
      DestinationRectangle = new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height);

      ID = Guid.NewGuid();
    }

    public virtual void Draw()
    {
      if (!Visible)
        return;

      if (Shader.HasValue)
      {
        // The shader is cast with 'as', so an IShader that is not an XnaShader arrives as null.
        _drawManager.DrawTexture2D(_texture, DestinationRectangle.ToXna(), SourceRectangle.ToXna(), this.Color.ToXna(), Alpha, Shader.Value as XnaShader);
      }

      else
      {
        _drawManager.DrawTexture2D(_texture, DestinationRectangle.ToXna(), SourceRectangle.ToXna(), this.Color.ToXna(), Alpha);
      }
    }

    public void SetLayer(ILayer layer)
    {
      _layer = GraphicsUtils.SetLayer(this, this._layer, layer);
    }

    #endregion

    #region ICopyable members

    /// <summary>
    /// The clone gets a new ID and is visible whatever this object's Visible is. It is not placed
    /// on any layer until SetLayer is called on it.
    /// </summary>
    public object Copy()
    {
      XnaImageDrawable clone = Pool<XnaImageDrawable>.Get();

      clone.Initialize(_drawManager, this._texture, this._position);
      clone.SourceRectangle = SourceRectangle;
      clone.DestinationRectangle = DestinationRectangle;
      clone.Color = Color;
      clone.Alpha = Alpha;
      clone.Shader = Shader;

      return clone;
    }

    #endregion

    #region IGameObject members

    public bool IsDestroyed()
    {
      return _destroyed;
    }

    public void Destroy()
    {
      Return();
    }

    #endregion

    #region ITransformable members

    public void SetPosition(int x, int y)
    {
      _position = new Vector2(x, y);
      DestinationRectangle = new Rectangle(x, y, DestinationRectangle.Width, DestinationRectangle.Height);
    }

    public void AdjustPosition(int deltaX, int deltaY)
    {
      this.Position = new Vector2(this.Position.X + deltaX, this.Position.Y + deltaY);
    }

    #endregion

    #region IPoolable Members

    /// <summary>
    /// The drawable is removed from its layer while _layer still refers to it, and then marked
    /// hidden and destroyed, so a stale Draw call returns early. The texture and manager references
    /// are cleared before the instance goes back to the pool.
    /// </summary>
    public void Return()
    {
      GraphicsUtils.RemoveFromLayer(this, _layer);
      Visible = false;
      _destroyed = true;
      GraphicsUtils.ResetImage(this);

      _texture = null;
      _drawManager = null;
      Pool<XnaImageDrawable>.Return(this);
    }

    #endregion

    #region IWindowBackground members

    public IWindow CreateWindow(ITransformable contents)
    {
      // The GUI manager is taken from the global service registry. The window uses this image's
      // current position and size.
      GuiManager manager = Metis.Framework.MetisServices.Get<GuiManager>();
      return manager.AddImageWindow(contents, this, this.Position, this.Width, this.Height);
    }

    #endregion
  }
}
