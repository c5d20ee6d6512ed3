/*
 * Computes where to draw an image on a canvas. The origin is pushed down by the height difference
 * so the image is bottom-aligned, and the image's horizontal centre goes at a quarter, half or
 * three-quarter point across canvasBounds.
 */
using Metis.System.Framework;

namespace Metis.Graphics
{
    public static class ScreenPositionExtensions
    {
        public static Vector2 Position(this ScreenPosition position, Vector2 origin, Rectangle canvasBounds, Rectangle imageBounds)
        {
            var pos = origin;

            pos.Y += (canvasBounds.Height - imageBounds.Height);

            switch (position) {
                case ScreenPosition.l:
                    // With a canvas 800 wide and an image 200 wide, X moves 800/4 - 200/2 = 100
                    // past the origin; a value outside the three cases leaves X at the origin.
                    pos.X += canvasBounds.Width / 4 - imageBounds.Width /2;
                    break;
                case ScreenPosition.c:
                    pos.X += canvasBounds.Width / 2 - imageBounds.Width / 2;
                    break;
                case ScreenPosition.r:
                    pos.X = canvasBounds.Right - canvasBounds.Width / 4 - imageBounds.Width / 2;
                    break;
            }

            return pos;
        }
    }
}
