using Metis.System.Framework;
using Metis.System.Monads;

namespace Metis.Graphics
{
    public static class GraphicsUtils
    {
        /// <summary>
        /// Moves the drawable from its current layer (null or empty: none) to the given one, and returns the new one.
        /// </summary>
        public static Maybe<ILayer> SetLayer(IDrawable drawable, Maybe<ILayer> current, ILayer layer)
        {
            // Leaving the old layer first keeps the drawable in at most one layer. If both layers
            // are the same, it is removed and added again.
            RemoveFromLayer(drawable, current);
            layer.Add(drawable);
            return layer.ToMaybe();
        }

        public static void RemoveFromLayer(IDrawable drawable, Maybe<ILayer> current)
        {
            // A null Maybe is accepted and treated like an empty one.
            if (current != null && current.HasValue) {
                current.Value.Remove(drawable);
            }
        }

        /// <summary>
        /// Restores image defaults: no shader, full opacity, white tint.
        /// </summary>
        public static void ResetImage(IImageDrawable image)
        {
            image.Shader = Maybe<IShader>.Empty;
            image.Alpha = 1;
            image.Color = Color.White;
        }
    }
}
