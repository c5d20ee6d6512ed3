/*
 * A row of components whose cell widths can be set per index.
 */
using Metis.Graphics;

namespace Metis.Gui
{
    public interface IHorizontalLayout : ITransformable
    {
        void Add(ITransformable component);
        void SetCellWidth(int cell, int width);
    }
}
