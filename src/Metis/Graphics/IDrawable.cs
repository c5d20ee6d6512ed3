/*
 * Something a layer draws; Layout implements SetLayer through GraphicsUtils.SetLayer.
 */
namespace Metis.Graphics
{
    public interface IDrawable
    {
        bool Visible { get; set; }
        void Draw();
        void SetLayer(ILayer layer);
    }
}
