/*
 * Anything with a position and size that can also be drawn, copied and destroyed.
 */
using Metis.System.Framework;

namespace Metis.Graphics
{
    public interface ITransformable : IDrawable, ICopyable, IGameObject
    {
        Vector2 Position { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        void SetPosition(int x, int y);
    }
}
