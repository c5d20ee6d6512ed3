/*
 * A pooled image with alpha, tint and optional shader; ResetImage sets them to 1, white and none.
 */
using Metis.System.Framework;
using Metis.System.Monads;
using Metis.Utilities.Misc;

namespace Metis.Graphics
{
    public interface IImageDrawable : ITransformable, IPoolable, IWindowBackground
    {
        float Alpha { get; set; }
        Color Color { get; set; }
        Maybe<IShader> Shader { get; set; }
    }
}
