/*
 * Maps a fixed virtual resolution onto the real viewport with one uniform scale, DefaultZoom, plus
 * ExtraOffset, which centres the scaled area and leaves bars on two opposite sides. The
 * constructor computes both values, and Update recomputes them once after
 * PhysicalResolutionChanged has been called. Draw and DrawString convert virtual rectangles and
 * points straight to screen pixels using only these two values. Draw also remembers the edges of
 * the last rectangle it drew, to close one-pixel seams between neighbours. Camera Position, Zoom
 * and Origin take effect only through the matrix built by GetViewMatrix.
 */
using Metis.Game;
using Metis.Graphics;
using Metis.System.Framework;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MetisXna.Services;

using Vector2 = Microsoft.Xna.Framework.Vector2;
using Matrix = Microsoft.Xna.Framework.Matrix;
using MGRectangle = Microsoft.Xna.Framework.Rectangle;
using Color = Microsoft.Xna.Framework.Color;
using IUpdateable = Metis.Game.IUpdateable;


namespace MetisXna.Graphics
{
  public class ScaleMatrixRenderer : IScreenRenderer, IUpdateable, ICoordinateTransformer
  {
    // Keep track of previous draw coordinates to resolve bad pixel gaps.

    private int _prevLeft = 0;
    private int _prevTop = 0;
    private int _prevRight = 0;
    private int _prevBottom = 0;

    #region IScreenRenderer Members

    public Vector2 Position
    {
      get;
      set;
    }

    public Vector2 Origin
    {
      get;
      set;
    }

    public float Zoom
    {
      get;
      set;
    }

    public float Rotation
    {
      get;
      set;
    }

    public float DefaultZoom
    {
      get;
      set;
    }

    public Vector2 ExtraOffset
    {
      get;
      set;
    }

    public int VirtualWidth
    {
      get;
      private set;
    }

    public int VirtualHeight
    {
      get;
      private set;
    }

    #endregion

    private readonly GraphicsDevice GraphicsDevice;
    private bool _areaIsDirty = true; // Have to calculate it in Update, because mono is stupid and crashes when it connects to SpriteBatch in the constructor.

    public ScaleMatrixRenderer(int virtualWidth, int virtualHeight, GraphicsDevice graphicsDevice)
    {
      VirtualWidth = virtualWidth;
      VirtualHeight = virtualHeight;
      this.GraphicsDevice = graphicsDevice;

      Vector2 virtualResolution = new Vector2(virtualWidth, virtualHeight);

      Origin = virtualResolution * 0.5f;
      Zoom = 1;

      // When the virtual area is wider than the viewport, the width is fitted and the top and
      // bottom are padded; otherwise the height is fitted and the sides are padded. For example,
      // 800x480 on 1024x768 gives 1.667 > 1.333, so DefaultZoom = 1024/800 = 1.28 and ExtraOffset
      // = (0, 0.5*(768 − 614.4)) = (0, 76.8).
      float virtualAspectRatio = virtualResolution.X / virtualResolution.Y;

      // Calc initial zoom
      if (virtualAspectRatio > GraphicsDevice.Viewport.AspectRatio)
      {
        DefaultZoom = GraphicsDevice.Viewport.Width / virtualResolution.X;
        ExtraOffset = new Vector2(0, 0.5f * (GraphicsDevice.Viewport.Height - DefaultZoom * virtualResolution.Y));
      }
      else
      {
        DefaultZoom = GraphicsDevice.Viewport.Height / virtualResolution.Y;
        ExtraOffset = new Vector2(0.5f * (GraphicsDevice.Viewport.Width - DefaultZoom * virtualResolution.X), 0);
      }
    }

    /// <summary>
    /// A parallax of one moves the layer fully with the camera Position.
    /// </summary>
    public Matrix GetViewMatrix()
    {
      return GetViewMatrix(Vector2.One);
    }

    /// <summary>
    /// Row-vector matrices apply left to right, so a point p ends up at (p −
    /// Position·parallax)·Zoom·DefaultZoom + ExtraOffset; parallax scales the camera position per
    /// axis.
    /// </summary>
    public Matrix GetViewMatrix(Vector2 parallax)
    {
      return Matrix.CreateTranslation(new Vector3(-Position * parallax, 0))
         * Matrix.CreateTranslation(new Vector3((-Origin + ExtraOffset) / (Zoom * DefaultZoom), 0))
         * Matrix.CreateScale(Zoom * DefaultZoom, Zoom * DefaultZoom, 1)
         * Matrix.CreateTranslation(new Vector3(Origin, 0));
    }

    public void Draw(SpriteBatch batch, Texture2D texture, MGRectangle destinationRectangle, MGRectangle sourceRectangle, Color color, float alpha)
    {
      Vector2 newPos = TransformVirtualToActual(new Vector2(destinationRectangle.X, destinationRectangle.Y));

      int newLeft = (int)(newPos.X);
      int newTop = (int)(newPos.Y);

      // Position and size are scaled and truncated separately, so rectangles that touch in virtual
      // space can land one pixel apart on screen.
      int newWidth = (int)(destinationRectangle.Width * DefaultZoom);
      int newHeight = (int)(destinationRectangle.Height * DefaultZoom);

      // For example, if the previous rectangle had left 0 and width 127, then _prevRight is 127; a
      // new left of 128 becomes 127 and the width grows by one to close the seam.
      if (newLeft == _prevRight + 1 || newLeft == _prevLeft + 1) // Gap on left
      {
        newLeft--;
        newWidth++;
      }

      if (newTop == _prevBottom + 1 || newTop == _prevTop + 1) // gap on top
      {
        newTop--;
        newHeight++;
      }

      // Only the single most recent Draw call is remembered, whichever batch it went to, so the
      // seam check depends on the order in which things are drawn.
      _prevLeft = newLeft;
      _prevTop = newTop;
      _prevRight = newLeft + newWidth;
      _prevBottom = newTop + newHeight;

      MGRectangle newRec = new MGRectangle(newLeft, newTop, newWidth, newHeight);

      // Multiplying the colour by alpha fades it as well as its alpha channel.
      batch.Draw(texture, newRec, sourceRectangle, color * alpha);
    }

    public void DrawString(SpriteBatch batch, string text, SpriteFont font, Vector2 position, Color color, float alpha)
    {
      Vector2 newPos = TransformVirtualToActual(position);

      // Text is scaled by DefaultZoom around its own top-left corner, and its position goes
      // through the same virtual-to-screen transform as rectangles.
      batch.DrawString(font, text, newPos, color * alpha, 0, Vector2.Zero, DefaultZoom, SpriteEffects.None, 0);
    }

    public void Update()
    {
      // The values are recalculated only once per PhysicalResolutionChanged, not every frame.
      if (!_areaIsDirty)
      {
        return;
      }
      _areaIsDirty = false;

      Vector2 virtualResolution = new Vector2(VirtualWidth, VirtualHeight);

      Origin = virtualResolution * 0.5f;
      // This resets Zoom and Origin, so any zoom a caller set is lost after a resolution change.
      Zoom = 1;

      float virtualAspectRatio = virtualResolution.X / virtualResolution.Y;

      // Calc initial zoom
      if (virtualAspectRatio > GraphicsDevice.Viewport.AspectRatio)
      {
        DefaultZoom = GraphicsDevice.Viewport.Width / virtualResolution.X;
        ExtraOffset = new Vector2(0, 0.5f * (GraphicsDevice.Viewport.Height - DefaultZoom * virtualResolution.Y));
      }
      else
      {
        DefaultZoom = GraphicsDevice.Viewport.Height / virtualResolution.Y;
        ExtraOffset = new Vector2(0.5f * (GraphicsDevice.Viewport.Width - DefaultZoom * virtualResolution.X), 0);
      }
    }

    public Vector2 TransformVirtualToActual(Vector2 input)
    {
      return new Vector2(input.X * DefaultZoom + ExtraOffset.X, input.Y * DefaultZoom + ExtraOffset.Y);
    }

    public Metis.System.Framework.Vector2 TransformActualToVirtual(Metis.System.Framework.Vector2 input)
    {
      // This is the inverse of TransformVirtualToActual. With a zoom of 1.28 and an offset of (0,
      // 76.8), screen point (640, 76.8) maps to virtual (500, 0).
      return new Metis.System.Framework.Vector2((input.X - ExtraOffset.X) / DefaultZoom, (input.Y - ExtraOffset.Y) / DefaultZoom);
    }

    public Metis.System.Framework.Vector2 TransformVirtualToActual(Metis.System.Framework.Vector2 input)
    {
      return new Metis.System.Framework.Vector2(input.X * DefaultZoom + ExtraOffset.X, input.Y * DefaultZoom + ExtraOffset.Y);
    }

    public void PhysicalResolutionChanged()
    {
      // Only marks the area dirty, so the old zoom and offset stay in use until the next Update.
      this._areaIsDirty = true;
    }
  }
}
