/*
 * Creates images and text drawables, optionally on a parent layer and at a position. GuiLibrary
 * uses the filename-and-position image overload and the parentless text overload, then places the
 * results itself.
 */
using Metis.System.Framework;

namespace Metis.Graphics
{
    public interface IImageFactory
    {
        IImageDrawable CreateImage(ILayer parent, string filename, Vector2 position);
        IImageDrawable CreateImage(string filename);
        IImageDrawable CreateImage(string filename, Vector2 position);
        IImageDrawable CreateImage(ILayer parent, string filename);
        ITextDrawable CreateText(ILayer parent, ITextRenderer font, string text, Vector2 position);
        ITextDrawable CreateText(ITextRenderer textRenderer, string text, Vector2 position);
    }
}
