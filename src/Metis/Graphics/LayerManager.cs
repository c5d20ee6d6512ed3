/*
 * Holds the layers in order; AddToTopLayer hands a drawable the last one through the drawable's
 * own SetLayer, and with no layers ElementAt(-1) throws.
 */
using System.Linq;
using Metis.Utilities.Collections;

namespace Metis.Graphics
{
    public class LayerManager : DynamicList<ILayer>
    {
        public ILayer this[int index] {
            get { return this.ElementAt(index); }
        }

        public void AddToTopLayer(IDrawable drawable)
        {
            drawable.SetLayer(this[Count - 1]);
        }
    }
}
