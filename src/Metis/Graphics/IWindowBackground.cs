/*
 * CreateWindow wraps contents in a window; GuiLibrary calls it on its text-box image.
 */
using Metis.Gui;

namespace Metis.Graphics
{
    public interface IWindowBackground
    {
        IWindow CreateWindow(ITransformable contents);
    }
}
