/*
 * Wraps one transformable contents item in a padded box. Position, size and padding setters each
 * push matching geometry down to the contents: it sits at the box position plus the padding and
 * shrinks by twice the padding on each axis. Subclasses supply copying and the pool return. Return
 * handles the shared teardown of layer membership and contents before calling ResetAndReturn.
 */
using Metis.Graphics;
using Metis.System.Framework;
using Metis.System.Monads;
using Metis.Utilities.Misc;

namespace Metis.Gui
{
    internal abstract class ImageDecorator
        : ITransformable, IPoolable, IImageDecorator
    {
        private bool _destroyed;

        protected Maybe<ILayer> _layer;

        protected ITransformable _contents;

        private Vector2 _position;

        protected abstract void ResetAndReturn();

        public abstract object Copy();


        public ITransformable Contents
        {
            get { return _contents; }
            set { SetContents(value); }
        }

        public Vector2 Position
        {
            get { return _position; }
            set { SetPosition((int)value.X, (int)value.Y); }
        }

        private int _width;
        public int Width {
            get { return _width; }
            set
            {
                _width = value;
                SetWidth(value);
            }
        }

        private int _height;
        public int Height {
            get { return _height; }
            set
            {
                _height = value;
                SetHeight(value);
            }
        }

        public bool Visible { get; set; }

        private int _horizontalBorderPadding;

        public int HorizontalBorderPadding
        {
            get { return _horizontalBorderPadding; }
            set
            {
                _horizontalBorderPadding = value;
                SetBorderPadding();
            }
        }

        private int _verticalBorderPadding;

        public int VerticalBorderPadding
        {
            get { return _verticalBorderPadding; }
            set
            {
                _verticalBorderPadding = value;
                SetBorderPadding();
            }
        }

        /// <summary>
        /// Only the contents is drawn; subclasses can override to add more.
        /// </summary>
        public virtual void Draw()
        {
            if (!Visible) {
                return;
            }

            _contents.Draw();
        }

        public virtual void SetPosition(int x, int y)
        {
            _position = new Vector2(x, y);
            _contents.SetPosition(x + HorizontalBorderPadding, y + VerticalBorderPadding);
        }

        public virtual void SetContents(ITransformable drawable)
        {
            // A replaced contents item is destroyed, so the decorator owns its contents; passing
            // the current one again keeps it alive.
            if (_contents != null && _contents != drawable)
            {
                _contents.Destroy();
            }
            _contents = drawable;
            // A zero size falls back to the contents' size, and padding is then taken off it:
            // contents 50 wide with HorizontalBorderPadding 5 gives a box 50 wide and contents 40
            // wide.
            if (_width == 0) {
                _width = _contents.Width;
            }
            if (_height == 0) {
                _height = _contents.Height;
            }
            // Assigning every property again through its setter pushes the stored geometry onto
            // the new contents item.
            Position = _position;
            Width = _width;
            Height = _height;
            HorizontalBorderPadding = _horizontalBorderPadding;
            VerticalBorderPadding = _verticalBorderPadding;
        }

        protected virtual void SetWidth(int width)
        {
            // With width 100 and HorizontalBorderPadding 10, the contents becomes 80 wide.
            _contents.Width = width - HorizontalBorderPadding * 2;
        }

        protected virtual void SetHeight(int height)
        {
            _contents.Height = height - VerticalBorderPadding * 2;
        }

        protected virtual void SetBorderPadding()
        {
            _contents.Position = 
                new Vector2(Position.X + _horizontalBorderPadding,
                            Position.Y + _verticalBorderPadding);
            _contents.Width = Width - _horizontalBorderPadding * 2;
            _contents.Height = Height - _verticalBorderPadding * 2;
        }

        protected void Initialize(ITransformable drawable)
        {
            _destroyed = false;
            Visible = true;
            SetContents(drawable);
        }

        protected void Initialize(ITransformable drawable, Vector2 position, int width, int height)
        {
            // Fields are written directly so the setters don't reach a contents item that isn't
            // set yet; SetContents then applies them all.
            _width = width;
            _height = height;
            _position = position;
            _destroyed = false;

            Visible = true;
            SetContents(drawable);
        }

        public void Destroy()
        {
            Return();
        }

        public void Return()
        {
            // Teardown order matters: the decorator leaves the layer and destroys its contents,
            // the subclass resets and returns itself to its pool, and only then is the decorator
            // marked destroyed.
            GraphicsUtils.RemoveFromLayer(this, _layer);
            Visible = false;
            _layer = Maybe<ILayer>.Empty;
            _contents.Destroy();
            _contents = null;
            ResetAndReturn();
            _destroyed = true;
        }

        public bool IsDestroyed()
        {
            return _destroyed;
        }

        public void AdjustPosition(int deltaX, int deltaY)
        {
            SetPosition((int)Position.X + deltaX, (int)Position.Y + deltaY);
        }

        public void SetLayer(ILayer layer)
        {
            _layer = GraphicsUtils.SetLayer(this, _layer, layer);
        }
    }
}
