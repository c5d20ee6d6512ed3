/*
 * Text whose Update reveals it until FullyVisible; ShowAllText reveals it at once.
 */
using Metis.Game;
using Metis.System.Framework;

namespace Metis.Graphics
{
    public interface ITextDrawable : ITransformable, IUpdateable
    {
        Color Color { get; set; }
        bool FullyVisible { get; }
        void ShowAllText();
    }
}
