using Metis.Framework;
using Metis.Graphics;
using Metis.Gui;
using Metis.Input;
using Metis.System.Framework;
using Metis.Utilities.Misc;

namespace Metis.Services
{
    /// <summary>
    /// Makes the GUI's windows, layouts and buttons; the buttons click on the confirm input.
    /// </summary>
    public class GuiManager : IService
    {
        private readonly IInputProxy _confirm;
        private readonly IInputProxy _cancel;

        public GuiManager(IInputProxy confirm, IInputProxy cancel)
        {
            _confirm = confirm;
            _cancel = cancel;
        }

        /// <summary>
        /// Makes a window that draws the background behind its contents, on the top layer.
        /// </summary>
        public IWindow AddImageWindow(ITransformable contents, IImageDrawable background, Vector2 position, int width, int height)
        {
            var window = Pool<Window>.Get();
            window.Initialize(contents, background, position, width, height);
            // Only windows are put on a layer here; the caller places layouts and buttons.
            MetisServices.Get<LayerManager>().AddToTopLayer(window);
            return window;
        }

        public IHorizontalLayout CreateHorizontalLayout(Alignment alignment, bool forceResize)
        {
            var layout = Pool<HorizontalLayout>.Get();
            layout.Initialize(alignment, forceResize);
            return layout;
        }

        public IButton CreateButton(ITransformable contents, IButtonBehavior behavior, Vector2 position, int width, int height)
        {
            var button = Pool<Button>.Get();
            // Every button made here clicks on this manager's confirm input.
            button.Initialize(contents, behavior, _confirm, position, width, height);
            return button;
        }
    }
}
