/*
 * The virtual screen size that GuiLibrary lays dialogs out against.
 */
namespace Metis.Services
{
    public interface IDrawManager
    {
        int VirtualWidth { get; }
        int VirtualHeight { get; }
    }
}
