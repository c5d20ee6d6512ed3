/*
 * An enum of three screen positions, named l, c and r.
 */
namespace Metis.Graphics
{
    public enum ScreenPosition
    {
        l,
        c,
        r
    }
}
