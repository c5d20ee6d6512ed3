/*
 * Keeps a background image in step with the window: position and size changes go to both.
 * Destroying the window destroys the background before the window goes back to the pool. Copy
 * takes a pooled Window and fills it with copies of the contents and background at the same place
 * and size.
 */
using Metis.Graphics;
using Metis.System.Framework;
using Metis.Utilities.Misc;

namespace Metis.Gui
{
    /// <summary>
    /// An ImageDecorator that draws its background image behind its contents.
    /// </summary>
    internal class Window
        : ImageDecorator, IWindow
    {
        private IImageDrawable _background;

        public void Initialize(ITransformable contents, IImageDrawable background, Vector2 position, int width, int height)
        {
            // Stored before the base Initialize, so it is already set if that call reaches the
            // overridden setters below.
            _background = background;
            Initialize(contents, position, width, height);
        }

        public override void Draw()
        {
            if (!Visible) {
                return;
            }

            // Background first, then base.Draw, so the contents are drawn on top.
            _background.Draw();
            base.Draw();
        }

        public override void SetPosition(int x, int y)
        {
            base.SetPosition(x, y);
            // The background shares the window's corner.
            _background.SetPosition(x, y);
        }

        protected override void SetWidth(int width)
        {
            // The background takes the window's full width, set before the base resizes.
            _background.Width = width;
            base.SetWidth(width);
        }

        protected override void SetHeight(int height)
        {
            _background.Height = height;
            base.SetHeight(height);
        }

        /// <summary>
        /// Destroys the background, drops the reference and returns this window to the pool, where
        /// GuiManager.AddImageWindow or Copy can take it again.
        /// </summary>
        protected override void ResetAndReturn()
        {
            _background.Destroy();
            _background = null;
            Pool<Window>.Return(this);
        }

        public override object Copy()
        {
            var copy = Pool<Window>.Get();
            // The copy gets its own Copy of the contents and the background rather than sharing
            // them.
            copy.Initialize((ITransformable)_contents.Copy(), (IImageDrawable)_background.Copy(), Position, Width, Height);
            return copy;
        }
    }
}
