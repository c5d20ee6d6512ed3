/*
 * Returns an untyped copy; callers such as Window.Copy cast the result.
 */
namespace Metis.Graphics
{
    public interface ICopyable
    {
        object Copy();
    }
}
