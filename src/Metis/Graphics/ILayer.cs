/*
 * A container of drawables; BaseLayer draws its items in the order added.
 */
namespace Metis.Graphics
{
    public interface ILayer
    {
        void Add(IDrawable drawable);
        bool Remove(IDrawable drawable);
        void Draw();
    }
}
