/*
 * Tweens one float: the supplied function gives the in-between values, and the run lands on from
 * plus change.
 */
using System;

namespace Metis.Tween
{
    public class Tweener : BaseTweener<float>
    {
        public Tweener(float from, float to, float duration, TweeningFunction tweeningFunction) : base(from, to, duration, tweeningFunction)
        {
        }

        protected override void UpdatePosition(float elapsed, float from, float change, float duration)
        {
            Position = tweeningFunction(elapsed, from, change, duration);
        }

        protected override float CalculateChange(float to, float from)
        {
            return to - from;
        }

        protected override float CalculateEndPosition()
        {
            return from + change;
        }

        protected override float CalculateDurationFromSpeed(float speed)
        {
            // Change may be negative, so its size is used: from 1 to 0 at speed 2 takes 0.5
            // seconds.
            return Math.Abs(change) / speed;
        }
    }
}
