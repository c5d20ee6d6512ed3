/*
 * Maps elapsed time, start, change and duration to a position.
 */
namespace Metis.Tween
{
    public delegate float TweeningFunction(float elapsed, float from, float change, float duration);
}
