/*
 * An empty marker for shaders; IImageDrawable holds one as an optional value.
 */
namespace Metis.Graphics
{
    public interface IShader
    {
    }
}
