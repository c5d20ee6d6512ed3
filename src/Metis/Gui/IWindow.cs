/*
 * A window is an image decorator; Window draws its background behind its contents.
 */
namespace Metis.Gui
{
    public interface IWindow : IImageDecorator
    {
    }
}
