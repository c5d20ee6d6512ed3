/*
 * A font; MeasureString returns text size, with X as width and Y as height.
 */
using Metis.System.Framework;

namespace Metis.Graphics
{
    public interface ITextRenderer
    {
        Vector2 MeasureString(string text);
        void DrawText(string text, Vector2 position, Color color, float alpha);
    }
}
