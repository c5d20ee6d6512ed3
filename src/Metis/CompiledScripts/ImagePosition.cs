/*
 * Defines three horizontal image placements with explicit integer values zero through two.
 */
namespace Metis.CompiledScripts
{
    internal enum ImagePosition
    {
        Left = 0,
        Center = 1,
        Right = 2,
    }
}
