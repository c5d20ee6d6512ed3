/*
 * Something drawn around contents, with horizontal and vertical border padding.
 */
using Metis.Graphics;

namespace Metis.Gui
{
    public interface IImageDecorator : ITransformable
    {
        int HorizontalBorderPadding { get; set; }
        int VerticalBorderPadding { get; set; }
    }
}
