/*
 * Supplies the dialog font that GuiLibrary measures with and passes to text drawables.
 */
using Metis.Graphics;

namespace Metis.Services
{
    public interface IFontManager
    {
        ITextRenderer DialogFont { get; }
    }
}
