/*
 * A button is an image decorator; GuiManager.CreateButton makes pooled ones.
 */
namespace Metis.Gui
{
    public interface IButton : IImageDecorator
    {
    }
}
