/*
 * Straight-line motion: at half the duration, from plus half the change.
 */
namespace Metis.Tween
{
    public static class Linear
    {
        public static float EaseInOut(float elapsed, float from, float change, float duration)
        {
            return change * elapsed / duration + from;
        }
    }
}
