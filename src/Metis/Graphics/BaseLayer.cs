using Metis.Utilities.Collections;

namespace Metis.Graphics
{
    /// <summary>
    /// Draws its drawables in the order they were added. Scripts add and remove from other threads while the UI thread draws.
    /// </summary>
    public class BaseLayer : DynamicList<IDrawable>, ILayer
    {
        public void Draw()
        {
            // Visibility is not checked here, so each drawable's Draw must skip itself.
            ForEach(drawable => drawable.Draw());
        }
    }
}
